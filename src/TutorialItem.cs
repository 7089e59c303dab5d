using UnityEngine;

public class TutorialItem : MonoBehaviour 
{
    private bool playerEntered;

	/// <summary>
	/// Only the player arms the item; only the player leaving clears it.
	/// </summary>
	void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag != "Player")
            return;
        playerEntered = true;
    }

	void OnTriggerExit2D(Collider2D coll)
	{
		if (coll.tag != "Player")
			return;
		playerEntered = false;
	}

	void Update () 
	{

        // GetKeyDown fires once per press, so holding E counts as a single use.
        if(playerEntered )
        {
            if(Input.GetKeyDown(KeyCode.E))
            {
                GameController.getInstance.tutorial.DecreaseUseCount();
            }
           
        }

	}
}
