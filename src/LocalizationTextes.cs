/*
 * Reapplies the text of every listed setter, then refreshes the character generator's skill names.
 */
using UnityEngine;

public class LocalizationTextes : MonoBehaviour {

	public TextSetter[] setters;
	public CharacterGenerator characterGenerator;

	public void RefreshSetters() {
		for (int i = 0; i < setters.Length; i++)
			setters[i].SetText();
		characterGenerator.RefreshSkillsNames();
	}
}
