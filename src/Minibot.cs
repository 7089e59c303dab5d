/*
 * Slides the object left at speed, holding still during dialogue, pause or screen changes, and
 * deactivates it past leftBorder; Initialize only reactivates it and leaves its position as it
 * was.
 */
using UnityEngine;

public class Minibot : MonoBehaviour {

	public float speed;
	public float leftBorder;

	public void Initialize() {
		gameObject.SetActive(true);
	}

	void Update() {
		if (GameController.getInstance.dialogue.isDialogueActive ||
			GameController.getInstance.paused ||
			GameController.getInstance.isBetweenScreens)
			return;

		// Flies left in its parent's space, where RobotFight places it.
		transform.localPosition -= new Vector3(speed * Time.deltaTime, 0, 0);
		if (transform.localPosition.x < leftBorder)
			gameObject.SetActive(false);
	}
}
