/*
 * Turns a trigger area into an action point that names a method and delivers it with Unity's
 * SendMessage: to GameController when targetObject is empty, otherwise to targetObject. With
 * needToEnter off, it fires on the first Update and switches itself off. With needToPressE off, it
 * fires when the player enters. Otherwise the player must be inside and press E while no dialogue
 * is active. With withBetweenScreens set, GameController receives a BetweenScreensParams holding
 * methodWithBetweenScreen, the localized chapterName and a timeBetween of 2.
 */
using UnityEngine;

public struct BetweenScreensParams
{
    public string method;
    public string chapter;
    public float timeBetween;
}

public class ZoneEntering : MonoBehaviour
{
    public string methodToExecute;
    public GameObject targetObject;
    public bool needToPressE = true;
    public bool needToEnter = true;

    [Header("With Between screens")]
    public bool withBetweenScreens;
    public string methodWithBetweenScreen;   
    public string chapterName;

    private bool playerEntered;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag != "Player")
            return;
        // Zones with needToEnter off never track the player; Update handles them instead.
        if (!needToEnter)
            return;
        playerEntered = true;
		if (!needToPressE) 
        {
			if (withBetweenScreens)
			{
				BetweenScreensParams param = new BetweenScreensParams();
				param.method = methodWithBetweenScreen;
				param.chapter = GameController.getInstance.GetLocString(chapterName);
				param.timeBetween = 2;
                if(targetObject == null)
                {
					// SendMessage passes param as the single argument, so the receiving method
					// must accept a BetweenScreensParams.
					GameController.getInstance.SendMessage(methodToExecute, param);
                }
				
			}
			else
			{
                if (targetObject == null)
                {
                    GameController.getInstance.SendMessage(methodToExecute);
                }
                else
                {
                    targetObject.SendMessage(methodToExecute);
                }
			}
		}
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag != "Player")
            return;
        playerEntered = false;
    }

    void Update()
    {
        // Sends at most once, on the first Update, then disables this component so Update stops
        // running.
        if (!needToEnter)
        {
            if (targetObject == null)
            {
                GameController.getInstance.SendMessage(methodToExecute);
            }
            enabled = false;
                return;
        }
        if (GameController.getInstance.dialogue.isDialogueActive)
            return;
        if (playerEntered && Input.GetKeyDown(KeyCode.E) && needToPressE)
        {
            if (withBetweenScreens)
            {
				BetweenScreensParams param = new BetweenScreensParams();
				param.method = methodWithBetweenScreen;
				param.chapter = GameController.getInstance.GetLocString(chapterName);
				param.timeBetween = 2;
				if (targetObject == null)
				{
					GameController.getInstance.SendMessage(methodToExecute, param);
				}
            }
            else
            {
                if (targetObject == null)
                {
                    GameController.getInstance.SendMessage(methodToExecute);
                }
                else
                {
                    // Unlike the enter path, this uses SendMessageUpwards, so the method can also
                    // be found on targetObject's parents.
                    targetObject.SendMessageUpwards(methodToExecute);
                }
            }
			
		}
    }
}
