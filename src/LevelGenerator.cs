using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The road between places: roadParts are tiled roadPartLength apart from startX in the direction
/// of travel (more are cloned from the first when needed), the thugs are spread along it, and the
/// arrival method runs once when the player has walked length units.
/// </summary>
public class LevelGenerator : MonoBehaviour {

	public List<GameObject> roadParts;
	public float roadPartLength = 10;
	public float startX;
	public Thug[] thugs;
	public int thugHealth = 3;
	public int pubExitLength = 10;
	public GameObject vault;

	int dir;
	int length;
	GoingTo goingTo;
	bool arrived = true;

	public void StartGeneratingToBar(MoveDirection direction, int length, GoingTo goingTo) {
		gameObject.SetActive(true);
		dir = direction == MoveDirection.toLeft ? -1 : 1;
		this.length = length;
		this.goingTo = goingTo;
		arrived = false;

		// One piece behind the start, the rest until past the end.
		int count = (int)(length / roadPartLength) + 3;
		for (int i = 0; i < count || i < roadParts.Count; i++) {
			if (i == roadParts.Count) {
				roadParts.Add(Instantiate(roadParts[0]));
				roadParts[i].transform.parent = transform;
			}
			roadParts[i].transform.localPosition = new Vector3(startX + dir * (i - 1) * roadPartLength, 0, 0);
			roadParts[i].SetActive(i < count);
		}

		for (int i = 0; i < thugs.Length; i++) {
			// A dead thug is disabled; Reset brings it back.
			if (!thugs[i].enabled)
				thugs[i].Reset(thugHealth);
			thugs[i].transform.position = transform.position + new Vector3(startX + dir * length * (i + 1f) / (thugs.Length + 1), 0, 0);
		}

		GameController.getInstance.SetPlayer(transform, startX);
		GameController.getInstance.player.SetFlip(dir);
		if (GameController.getInstance.companion.gameObject.activeSelf)
			GameController.getInstance.SetCompanion(transform, startX - dir * 0.5f);
	}

	public void StartGeneratingToMitino(int length) {
		StartGeneratingToBar(MoveDirection.toRight, length, GoingTo.toMitino);
	}

	public void StartGeneratingToNNY(int length) {
		StartGeneratingToBar(MoveDirection.toRight, length, GoingTo.toNNY);
	}

	public void StartGeneratingToSkolkovo(int length) {
		StartGeneratingToBar(MoveDirection.toRight, length, GoingTo.toSkolkovo);
	}

	public void GetOutPub() {
		StartGeneratingToBar(MoveDirection.toLeft, pubExitLength, GoingTo.toMap);
	}

	void Update() {
		if (GameController.getInstance.paused || arrived ||
			dir * (GameController.getInstance.player.transform.localPosition.x - startX) < length)
			return;

		arrived = true;
		switch (goingTo) {
		case GoingTo.toBarFromChallenge:
			GameController.getInstance.CompleteRun();
			break;
		case GoingTo.toMitino:
			GameController.getInstance.StartMitino();
			break;
		case GoingTo.toBarFromMitino:
			GameController.getInstance.StartBarAfterMitino();
			break;
		case GoingTo.toNNY:
			GameController.getInstance.StartNNY();
			break;
		case GoingTo.toBarFromNNY:
			GameController.getInstance.StartBarAfterNNY();
			break;
		case GoingTo.toSkolkovo:
			GameController.getInstance.StartSkolkovo();
			break;
		case GoingTo.toMap:
			GameController.getInstance.OpenMap();
			break;
		}
	}
}
