/*
 * Keeps the player's x between leftBorder and rightBorder, forcing z to -1, until the enemy is
 * deactivated; then the component disables itself.
 */
using UnityEngine;

public class ChallengeLevel : MonoBehaviour {

	public GameObject enemy;
	public float leftBorder;
	public float rightBorder;
	public PlayerController player;
	

	void Update () {
		if (!enemy.activeSelf) {
			// The clamp below still runs this frame; Update stops from the next frame.
			enabled = false;
		}

		if (player.transform.position.x < leftBorder) {
			player.transform.position = new Vector3(leftBorder, player.transform.position.y, -1);
		}

		if (player.transform.position.x > rightBorder) {
			player.transform.position = new Vector3(rightBorder, player.transform.position.y, -1);
		}
	}
}
