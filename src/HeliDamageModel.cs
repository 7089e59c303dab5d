/*
 * Passes hits to the boss, which takes one point per hit whatever the damage.
 */
using UnityEngine;

public class HeliDamageModel : MonoBehaviour {

	public BossFightHelicopter boss;

	public void ApplyDamage(int damage)
	{
		boss.ApplyDamage();
	}
}
