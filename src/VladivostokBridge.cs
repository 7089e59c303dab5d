/*
 * Builds a bridge block by block over a number of screens. StartBridge puts the player, companion
 * and todd at the left end and hides the blocks from index 4 on. Pressing E past the last shown
 * block runs Appearing, which shows the next block, waits a second, widens the floor collider and
 * advances blockIndex. Reaching index 15 ends a screen and restarts with one fewer.
 */
using UnityEngine;
using System.Collections;

public class VladivostokBridge : MonoBehaviour
{
    public GameObject[] blueBlocks;
    public ToddController todd;
    public BoxCollider2D coll;
	private int screenCount;
	private int blockIndex = 3;


	void Start () {
	}

    public void StartBridge(int screens)
    {
        
        // With no screens left nothing is reset. InvokeWithBetweenScreens is asked for
        // StartSanFran with the localized chapter_19 text.
        if(screens == 0)
        {
            GameController.getInstance.InvokeWithBetweenScreens("StartSanFran", GameController.getInstance.GetLocString("chapter_19"));
            return;
        }
		GameController.getInstance.player.gameObject.SetActive(false);
		GameController.getInstance.player.Reset();
		GameController.getInstance.player.transform.parent = transform;
		GameController.getInstance.player.transform.localPosition = new Vector3(-8.0f, 1.7f, -5);
		GameController.getInstance.player.gameObject.SetActive(true);
		GameController.getInstance.SetCompanion(transform, -8.5f);
		GameController.getInstance.companion.gameObject.SetActive(false);
		GameController.getInstance.companion.transform.parent = transform;
		GameController.getInstance.companion.transform.localPosition = new Vector3(-8.5f, 1.7f, -5);
		GameController.getInstance.companion.gameObject.SetActive(true);
		todd.gameObject.SetActive(false);
        todd.transform.localPosition = new Vector3(-8.5f, 1.7f, -5);
		todd.gameObject.SetActive(true);
        screenCount = screens;
        for (int i = 4; i < blueBlocks.Length; i++)
        {
            blueBlocks[i].gameObject.SetActive(false);
        }
        blockIndex = 4;
    }
    public void DisableBridge()
    {
        for (int i = 0; i < blueBlocks.Length; i++)
        {
            blueBlocks[i].gameObject.SetActive(false);
        }
    }
    

	void Update () 
    {
        if (GameController.getInstance.paused)
            return;
        // On the last screen (screenCount 1), index 13 starts dialogue 273. Disabling todd keeps
        // it from starting again.
        if (blockIndex == 13 && screenCount == 1 && todd.enabled)
        {
           
            GameController.getInstance.dialogue.StartDialogue(273);
            todd.enabled = false;
        }
        else if (blockIndex == 15 && screenCount > 0)
        {
            screenCount--;
            StartBridge(screenCount);
            return;
        }
		else if (GameController.getInstance.player.transform.position.x > blueBlocks[blockIndex - 1].transform.position.x && Input.GetKeyDown(KeyCode.E) && !blueBlocks[blockIndex].gameObject.activeSelf)
		{
			StartCoroutine(Appearing());
        }
        
	}
    IEnumerator Appearing()
    {
        blueBlocks[blockIndex].gameObject.SetActive(true);
        blueBlocks[blockIndex].GetComponent<tk2dSpriteAnimator>().Play("blue block");
        yield return new WaitForSeconds(1);
        
        // The left edge stays fixed while the width grows by 1.2 per block. At blockIndex 4,
        // offset -6.6 and size 6.0 give an edge of -9.6. At 5, offset -6.0 and size 7.2 also give
        // -9.6.
        coll.offset = new Vector2(-9 + blockIndex * 1.2f / 2, 0f);
        coll.size = new Vector2((blockIndex + 1) * 1.2f, 1.2f);
        blockIndex++;


    }

}
