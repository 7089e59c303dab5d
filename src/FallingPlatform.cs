/*
 * Carries anything that touches it by parenting it to the platform and sets the animator's onBoard
 * flag; leaving unparents it and clears the flag.
 */
using UnityEngine;

public class FallingPlatform : MonoBehaviour {

	public float recoveryTime;
	private bool touched;
	private bool exited;
	private float timer;
	public Animator animator;

	private Vector3 startPos;
	private Vector3 finPos;

	void OnCollisionEnter2D(Collision2D coll) {
		coll.transform.parent = transform;
		animator.SetBool("onBoard", true);
	}

	void OnCollisionExit2D(Collision2D coll) {
		coll.transform.parent = null;
		animator.SetBool("onBoard", false);
	}

	void Update () {
	}
}
