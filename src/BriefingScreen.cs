/*
 * Types out the localized briefing text one character at a time under a localized speaker name,
 * then tells GameController the briefing is over. Both strings come from GameController's
 * localization table.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BriefingScreen : MonoBehaviour
{
    public Text briefingText;

    public float timePerChar;

    private string text = string.Empty;

    void Start()
    {
        // If the key is missing, text becomes null and the loop in Briefing prints nothing.
        GameController.getInstance.localization.TryGetValue("briefing_text", out text);
        StartBriefing();
    }

    public void StartBriefing()
    {
        StartCoroutine(Briefing());
    }

    IEnumerator Briefing()
    {
        string briefName = string.Empty;
        GameController.getInstance.localization.TryGetValue("briefing_name", out briefName);
        briefingText.text = briefName + ":" + "\n";

        while (text != null && text.Length > 0)
        {
            // Each step moves the first character of text into the UI and removes it, so text is
            // empty once the loop ends.
            briefingText.text += text[0];
            text = text.Remove(0, 1);
            // Each character waits timePerChar seconds and then one more frame.
            yield return new WaitForSeconds(timePerChar);
            yield return null;
        }

        yield return new WaitForSeconds(2f);
        // Called two seconds after the last character appears.
        GameController.getInstance.CompleteBriefing();

        yield break;
    }

}
