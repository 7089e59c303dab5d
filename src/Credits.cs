/*
 * Plays the credits overlay. StartCredits fades in the 15 localized lines devs_0 to devs_14 one
 * after another and, in parallel, lets the player skip by holding Space.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour 
{
	public Text         text;

	// Use this for initialization
	public void StartCredits (bool withRestart) 
    {

        if(withRestart)
        {
            AudioControl.getInstance.PlayMusicTheme("Telrador - Mad 1");
        }

        // Starts fully transparent so the first line fades in from nothing.
        text.color = new Color32(255,255,255,0);
        gameObject.SetActive(true);


        StartCoroutine(Skipping(withRestart));
        StartCoroutine(CreditsListing());

    }

    IEnumerator Skipping(bool withRestart)
    {
        float timer = 0;

        while(true)
        {
            if (Input.GetKey(KeyCode.Space))
            {
                timer += Time.deltaTime;
            }
            else if (Input.GetKeyUp(KeyCode.Space))
            {
                timer = 0;
            }

            // Space must be held for over 3 seconds in a row, because releasing it resets the
            // timer; then scene 0 is reloaded when withRestart is set, otherwise the overlay is
            // hidden.
            if (timer > 3f)
            {
                    
                if(withRestart)
                {
                    SceneManager.LoadScene(0);
                }
                else
                {
                    gameObject.SetActive(false);
                }

            }

            yield return 0;
        }
    }

    IEnumerator CreditsListing()
    {
        float dissapearTime = 5f;
        float currentTime = 0f;

        Color32 transparent = new Color32(255, 255, 255, 0);

        for (int i = 0; i < 15; i++)
        {

            currentTime     = 0;

            text.text       = GameController.getInstance.GetLocString("devs_" + i);

            while(currentTime < dissapearTime)
            {
                // Dividing by dissapearTime - 3 = 2 fades each line in over 2 seconds; Lerp clamps
                // t, so the line stays white for the remaining 3 of its 5 seconds.
                text.color  = Color.Lerp(transparent, Color.white, currentTime / (dissapearTime-3));

                currentTime += Time.deltaTime;

                yield return 0;
            }

        }

    }
}
