/*
 * Fills the attached Text with the localized value for key each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;


public class SetText : MonoBehaviour
{
	private Text text = null;
	public string key = string.Empty;

	private string result = string.Empty;

	void OnEnable()
	{
		// The Text component is looked up once and cached; if none is attached, nothing happens.
		if(text == null)
		{
			text = GetComponent<Text>();
		}
		
		if(text == null)
		{
			return;
		}

		// A missing key leaves result null, which is then assigned to the Text.
		GameController.getInstance.localization.TryGetValue(key, out result);
		text.text = result;
	}
}
