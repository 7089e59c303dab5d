/*
 * Plays the closing slideshow. Each step shows screens[textIndex], plays the music theme and
 * caption keyed by textCodes[textIndex], and types that code's localized text. textCodes and
 * screens are read at the same index, so screens needs at least as many entries as textCodes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;

public class Final : MonoBehaviour 
{
	
	public Image 	screen;
    public Text     messageText;
    public Text     captionText;
    public GameObject authors;
    public int textIndex;
    public float timePerChar;
    bool isTyping;

    public string[] textCodes;
    public Sprite[] screens;

	// Use this for initialization
	public void StartFinal() 
    {
        gameObject.SetActive(true);


        StartCoroutine(SlowText());
	}

    void Update()
    {
        // Input is ignored while typing. textIndex already points past the slide just shown, so
        // with 3 codes the press after slide 2 finds 3 and starts the credits with a restart.
        if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
        {
            if(!isTyping)
            {
                if(textIndex >= textCodes.Length)
                {
                    GameController.getInstance.credits.StartCredits(true);
                }
                else
                {
                    StartCoroutine(SlowText());
                }
            }
        }
    }


    IEnumerator SlowText()
    {
        AudioControl.getInstance.PlayMusicTheme(textCodes[textIndex]);
        screen.sprite       = screens[textIndex];
        messageText.text    = string.Empty;
        captionText.text    = GameController.getInstance.GetLocString(textCodes[textIndex] + "_label");

        isTyping            = true;

        string text         = GameController.getInstance.GetLocString(textCodes[textIndex]);

        while (text.Length > 0)
        {
            if(GameController.getInstance.paused)
            {
                yield return null;
            }
            else
            {
                // Each character costs timePerChar plus one frame; while paused only frames pass.
                messageText.text += text[0];
                text = text.Remove(0, 1);
                yield return new WaitForSeconds(timePerChar);
                yield return null;
            }
        }

        textIndex++;

        isTyping = false;


    }

}
