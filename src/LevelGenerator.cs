using UnityEngine;

/// <summary>
/// The road between places: the road parts are laid from startX in the direction of travel, the thugs
/// spread along it, and the arrival runs once the player has walked length units. The level moves so
/// that the player stays at x 0, where bullets and punches work.
/// </summary>
public class LevelGenerator : MonoBehaviour {

	public RoadPart[] roadParts;
	public float roadPartLength = 10;
	public float startX;
	public Thug[] thugs;
	public int thugHealth = 3;
	public int pubExitLength = 10;
	public GameObject vault;

	// Arrival methods in GoingTo order; nothing passes toSanFran.
	static readonly string[] arrivals = { "CompleteRun", "StartMitino", "StartBarAfterMitino", "StartNNY", "StartBarAfterNNY", "StartSkolkovo", "", "OpenMap" };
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

		for (int i = 0; i < roadParts.Length; i++) {
			roadParts[i].transform.localPosition = new Vector3(startX + dir * (i - 1) * roadPartLength, 0, 0);
			roadParts[i].RandomizeRoad();
		}
		for (int i = 0; i < thugs.Length; i++) {
			// A dead thug is disabled; Reset brings it back.
			if (!thugs[i].enabled)
				thugs[i].Reset(thugHealth);
			thugs[i].transform.localPosition = new Vector3(startX + dir * length * (i + 1f) / (thugs.Length + 1), 0, 0);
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
		Transform player = GameController.getInstance.player.transform;
		transform.position -= new Vector3(player.position.x, 0, 0);
		if (arrived || dir * (player.localPosition.x - startX) < length)
			return;
		arrived = true;
		GameController.getInstance.SendMessage(arrivals[(int)goingTo]);
	}
}
