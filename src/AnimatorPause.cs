/*
 * Stops this object's animation whenever the shared GameController reports a pause, a screen
 * transition or active dialogue, and resumes it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatorPause : MonoBehaviour
{
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (GameController.getInstance.paused
            || GameController.getInstance.isBetweenScreens || GameController.getInstance.dialogue.isDialogueActive)
        {
            animator.enabled = false;
        }
        else
        {
            animator.enabled = true;
        }
    }

}
