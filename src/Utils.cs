/*
 * Coroutine helper that types a string into a UI Text one character at a time and then pauses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

	public static class Utils
	{
		//Slow text for dialog system
		public static IEnumerator SlowText(Text uiText, float timePerChar, string locKey, float pauseAfterComplete)
		{
			// The locKey string itself is typed out, not looked up; it must not be null, because
			// its Length is read.
			string tempText = locKey;
			uiText.text = string.Empty;
			while(tempText.Length > 0)
			{
				uiText.text += tempText[0];
				tempText = tempText.Remove(0, 1);
				// Each character waits timePerChar seconds and then one more frame, as in
				// BriefingScreen.
				yield return new WaitForSeconds(timePerChar);
				yield return null;
			}
			// The caller's coroutine resumes pauseAfterComplete seconds after the last character
			// appears.
			yield return new WaitForSeconds(pauseAfterComplete);
			yield break;
		}
	}
