/*
 * On any hit, plays the death animation once, then after short waits plays a sound, unlocks an
 * achievement and starts the tutorial.
 */
using UnityEngine;
using System.Collections;

public class CockRoach : MonoBehaviour {

	public tk2dSpriteAnimator animator;

	public void ApplyDamage(int damage) {
		StartCoroutine(Death());
	}

	bool isDeath;
	IEnumerator Death () {
		// Stops repeated hits from restarting the sequence; the damage value is ignored.
		if (isDeath) {
			yield break;
		}

		isDeath = true;

		animator.Play();

		yield return new WaitForSeconds(0.2f);
		AudioControl.getInstance.PlaySound("roach_death");
		AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_mortal_combat);



		yield return new WaitForSeconds(0.4f);
		GameController.getInstance.tutorial.StartUsing();
		yield break;
	}
}
