/*
 * Forwards every 2D trigger entry, from any collider, to tutorial.DecreaseSides.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour 
{
    public Tutorial tutorial;

    void OnTriggerEnter2D(Collider2D coll)
    {
        tutorial.DecreaseSides();
    }
}
