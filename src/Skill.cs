/*
 * Holds a skill's name and percent labels along with its integer value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skill : MonoBehaviour {

	public new Text name;
	public Text abilityPercent;
	public int skill;
}
