using UnityEngine;

public class DamageZone : MonoBehaviour {

	public float damage = 1;

	/// <summary>
	/// Runs each physics step while the player overlaps, so damage repeats.
	/// </summary>
	void OnTriggerStay2D( Collider2D coll ) {
		if (coll.tag == "Player") {
			coll.SendMessageUpwards("DecreaseHealth", damage);
		}
	}
}
