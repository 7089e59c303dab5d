/*
 * Runs a tug minigame on a UI element: every unpaused frame moves it left by decreasePower, and
 * each E press moves it right by playerClickPower.
 */
using UnityEngine;
using UnityEngine.UI;

public class SousageGame : MonoBehaviour
{

    public float playerClickPower;
    public float decreasePower;
    public RectTransform sousage;

    void Update()
    {
        if (GameController.getInstance.paused || GameController.getInstance.dialogue.isDialogueActive || GameController.getInstance.isBetweenScreens)
            return;

        // Crossing x 0 wins, unlocking an achievement and moving to Final through a
        // between-screens transition.
        if(sousage.anchoredPosition.x > 0f)
        {
            AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_mlg);
            GameController.getInstance.InvokeWithBetweenScreens("Final", string.Empty);
            return;
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            sousage.anchoredPosition += new Vector2(playerClickPower, 0f);
        }

        // The drain is applied per frame, not scaled by Time.deltaTime.
        sousage.anchoredPosition -= new Vector2(decreasePower, 0f);

        // Falling below -440 clamps the element, calls RIP and disables this component, so the
        // loss fires once.
        if(sousage.anchoredPosition.x < -440f)
        {
            sousage.anchoredPosition = new Vector2(-440f, 190f);
            GameController.getInstance.RIP(gameObject, "rip_sousage");
            this.enabled = false;
        }
    }
}
