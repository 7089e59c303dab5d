/*
 * Shows a death screen. Show increments GameController's death counter before calling Save, types
 * the localized text for the key, plays that key's music theme, and unlocks the bad-ending
 * achievement for any key except rip_usual. Once typing ends, Space, Return or a click reloads
 * scene 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class RIPScreen : MonoBehaviour {

    public Text         text;
    public Image        image;
    public ScrollRect   scroll;
    public string       key;
    public float        timePerChar         =0.02f;

    bool                complete;

	// Use this for initialization
	public void Show (string rip_key) 
    {

        GameController.getInstance.deaths++;
        SaveLoad.getInstance.Save();

        gameObject.SetActive(true);

        string locString                   = string.Empty;

        GameController.getInstance.localization.TryGetValue(rip_key, out locString);

        // Replaced immediately, since SlowText clears the text before its first yield.
        text.text                           = locString;


        StartCoroutine(SlowText(text, locString, 1f));
        AudioControl.getInstance.PlayMusicTheme(rip_key);

        if(rip_key != "rip_usual")
        {
            AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_bad_ending);
        }
	}


    IEnumerator SlowText(Text uiText, string text, float pauseAfterComplete)
    {

        string tempText = text;
        uiText.text = string.Empty;

        while (tempText.Length > 0)
        {

            uiText.text += tempText[0];
            tempText = tempText.Remove(0, 1);
            // This loop has no pause check and no extra frame; each character waits timePerChar,
            // 0.02 seconds by default.
            yield return new WaitForSeconds(timePerChar);
        }


        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0))
            {
                SceneManager.LoadScene(0);

            }

            yield return 0;
        }
    }
}
