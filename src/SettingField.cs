/*
 * Copies the given label's text into selectedText.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingField : MonoBehaviour 
{
	public Text selectedText;
	
	public SettingField()
	{
	}
	
	public void SetText( Text text )
	{
		selectedText.text = text.text;
	}
}
