/*
 * Moves the object along its own right at speed and deactivates it once lifeTime seconds have
 * passed since Activate; both the timer and the motion halt during dialogue, pause or screen
 * changes.
 */
using UnityEngine;

public class LineMove : MonoBehaviour {

	public float speed;
	public float lifeTime;

	float timer;

	public void Activate() {
		timer = lifeTime;
	}

	void Update() {
		if (GameController.getInstance.dialogue.isDialogueActive ||
			GameController.getInstance.paused ||
			GameController.getInstance.isBetweenScreens)
			return;

		timer -= Time.deltaTime;
		if (timer <= 0)
			gameObject.SetActive(false);
		transform.position += transform.right * speed * Time.deltaTime;
	}
}
