/*
 * Accepts ApplyDamage messages and ignores them, so hits do nothing.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

	public void ApplyDamage(int damage) {
	}
}
