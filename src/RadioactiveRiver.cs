/*
 * Moves the player through a row of screens and keeps only the current one active. Going forward,
 * crossing rightSide switches to the next screen and places the player through SetPlayer with
 * -8.5, while leftSide and the last screen's right edge act as walls. With goingBack set, the
 * direction reverses, and leaving the first screen to the left completes the river.
 */
using UnityEngine;

public class RadioactiveRiver : MonoBehaviour
{
    public tk2dSpriteAnimator pile;
    public GameObject[] screens;
    public float leftSide;
    public float rightSide;
    public bool goingBack;
    /// <summary>
    /// Not reset when goingBack changes, so the return trip starts from the screen reached.
    /// </summary>
    int screenIndex;

    public void Start()
    {
    }

    public void Update()
    {
        if (!goingBack)
        {
            if (GameController.getInstance.player.transform.position.x > rightSide)
            {
                if (screenIndex < screens.Length - 1)
                {
                    GameController.getInstance.SetPlayer(transform, -8.5f);
                    screens[screenIndex].SetActive(false);
                    screenIndex += 1;
                    screens[screenIndex].SetActive(true);
                }
                else
                {
                    GameController.getInstance.player.transform.position = new Vector2(rightSide, GameController.getInstance.player.transform.position.y);
                }
            }
            else if (GameController.getInstance.player.transform.position.x < leftSide)
            {
                GameController.getInstance.player.transform.position = new Vector2(leftSide, GameController.getInstance.player.transform.position.y);
            }
        }
        else
        {
            if (GameController.getInstance.player.transform.position.x < leftSide)
            {
                if (screenIndex > 0)
                {
                    GameController.getInstance.SetPlayer(transform, 8.5f);
                    screens[screenIndex].SetActive(false);
                    screenIndex -= 1;
                    screens[screenIndex].SetActive(true);
                }
                else if (screenIndex == 0)
                {
                    // Called every frame while the player stays left of leftSide on the first
                    // screen, because the position is not changed here.
                    GameController.getInstance.CompleteRadioactiveRiver();
                }
            }
            else if (GameController.getInstance.player.transform.position.x > rightSide)
            {
                GameController.getInstance.player.transform.position = new Vector2(rightSide, GameController.getInstance.player.transform.position.y);
            }
        }
    }
}
