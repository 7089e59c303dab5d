/*
 * Freezes this body's physics during dialogue, pause or screen transitions, and otherwise removes
 * all constraints, including rotation.
 */
using UnityEngine;

public class Shit : MonoBehaviour
{
    float gravity;
    Rigidbody2D rbody2D;

    void Start()
    {
        rbody2D = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (GameController.getInstance.dialogue.isDialogueActive || GameController.getInstance.paused || GameController.getInstance.isBetweenScreens)
        {
            rbody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        }
        else
        {
            rbody2D.constraints = RigidbodyConstraints2D.None;
        }
    }
}
