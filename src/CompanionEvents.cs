/*
 * Plays the idle, walk or death clip for the companion whose prefix GameController holds.
 */
using UnityEngine;

public class CompanionEvents : MonoBehaviour {
	
	public tk2dSpriteAnimator animator;

	public void SetIdle () {
		animator.Play(GameController.getInstance.companionPrefix + " idle");
	}

	public void SetWalk () {
		animator.Play(GameController.getInstance.companionPrefix + " walk");
	}

	public void SetDeath () {
		animator.Play(GameController.getInstance.companionPrefix + " death");
	}
}
