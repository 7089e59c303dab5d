/*
 * Reactivates the object and places the player at policeStationX within it.
 */
using UnityEngine;

public class Mitino : MonoBehaviour {

	public float policeStationX;

	public void StartGoingBack() {
		gameObject.SetActive(true);
		GameController.getInstance.SetPlayer(transform, policeStationX);
	}
}
