/*
 * Stages the San Francisco level. On Start it shows the companion cutscene with the helicopter
 * hidden, waits five seconds plus any dialogue, pause or transition, then starts the boss fight
 * and its music. After the boss's health reaches 0, pressing E with the player between x -8 and
 * -6, once the destroy animation object is inactive, starts the companion dialogue and disables
 * this component.
 */
using UnityEngine;
using System.Collections;

public class SanFran : MonoBehaviour
{
    public Animator cutsceneAnimator;
    public BossFightHelicopter bossfight;

    void Start()
    {
        StartCompanionCutscene();
    }

    public void StartCompanionCutscene()
    {
        gameObject.SetActive(true);
        cutsceneAnimator.gameObject.SetActive(true);
        bossfight.helicopter.transform.parent.gameObject.SetActive(false);
        StartCoroutine(CompanionCurscene());
    }

    public void StartBossFight()
    {
        bossfight.gameObject.SetActive(true);
        bossfight.enabled = true;
        bossfight.helicopter.transform.parent.gameObject.SetActive(true);
        bossfight.StartBossFight();
        AudioControl.getInstance.PlayMusicTheme("SAN FRANCISCO");
    }

    IEnumerator CompanionCurscene()
    {
        yield return new WaitForSeconds(5);
        while (GameController.getInstance.dialogue.isDialogueActive || GameController.getInstance.paused || GameController.getInstance.isBetweenScreens)
        {
            // Yielding 0 resumes on the next frame, so the wait checks the state once per frame.
            yield return 0;
        }
        StartBossFight();
    }

    void Update()
    {

        if (bossfight.health <= 0)
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.E))
            {
                if (GameController.getInstance.player.transform.position.x > -8.0f)
                {
                    if (GameController.getInstance.player.transform.position.x < -6.0f && !bossfight.bossDestroyAnimator.gameObject.activeSelf)
                    {
                        GameController.getInstance.StartCompanionDialogue();
                        AudioControl.getInstance.PlayMusicTheme("sad_piano");
                        this.enabled = false;
                    }
                }
            }
        }
    }
}
