/*
 * Steps the player through four rooms held in rooms, showing one at a time. StartRoom1 begins at
 * room 0, and Update advances to the next room whenever the player's x passes 7.5; from room 3 it
 * hands over to GameController's skolkovo final scene. Rooms 1 and 2 run endless coroutines that
 * cycle laser groups every second. In room 3, ButtonPress starts two lasers sweeping across, and
 * they stop once the dialogue's next action becomes skolkovo_room_complete. Pressing E near the
 * middle of room 3 opens a dialogue.
 */
using UnityEngine;
using System.Collections;

public class SkolkovoRooms : MonoBehaviour {

    /// <summary>
    /// Needs at least four entries, since Update reads rooms[3] and the Start methods activate
    /// indices 0 to 3.
    /// </summary>
    public GameObject[] rooms;
    /// <summary>
    /// Index of the room being shown; Update uses it to decide which room comes next.
    /// </summary>
    public int roomIndex;
    public tk2dSpriteAnimator[] lasers1Room2;
    public tk2dSpriteAnimator[] lasers2Room2;
    public tk2dSpriteAnimator[] lasers3Room2;
    public tk2dSpriteAnimator[] lasersRoom3;
    public tk2dSpriteAnimator leftLaser;
    public tk2dSpriteAnimator rightLaser;
    public GameObject buttonPressed;
    /// <summary>
    /// Set by Update from the dialogue state; ends the Room4 sweep on its next frame.
    /// </summary>
    public bool lasersStopped;

    void Start()
    {
    }

    public void StartRoom1()
    {
        GameController.getInstance.companion.gameObject.SetActive(false);
        ActivateRoom(0);
        GameController.getInstance.SetPlayer(transform, -7f);
        gameObject.SetActive(true);
    }

    public void StartRoom2()
    {
        ActivateRoom(1);
        StartCoroutine(Room2());
    }

    public void StartRoom3()
    {
        ActivateRoom(2);
        StartCoroutine(Room3());
    }

    public void StartRoom4()
    {
        ActivateRoom(3);
    }

    public void ButtonPress()
    {
        buttonPressed.SetActive(true);
        StartCoroutine(Room4());
    }

    void ActivateRoom(int index)
    {
        // Every room is hidden before one is shown, so exactly one stays active.
        for (int i = 0; i < rooms.Length; i++)
        {
            rooms[i].SetActive(false);
        }
        roomIndex = index;
        rooms[roomIndex].SetActive(true);
    }

    /// <summary>
    /// Freezes both sweeping lasers on a fixed sprite and switches off their colliders.
    /// </summary>
    public void DisableLasers()
    {
        leftLaser.Stop();
        leftLaser.Sprite.SetSprite("loc_skolkovo_chamber 3 laser 1");
        leftLaser.GetComponent<Collider2D>().enabled = false;
        rightLaser.Stop();
        rightLaser.Sprite.SetSprite("loc_skolkovo_chamber 3 laser 1");
        rightLaser.GetComponent<Collider2D>().enabled = false;
    }

    IEnumerator Room2()
    {
        // Three one-second phases repeat forever: group 3 alone, then group 1, then group 2. Each
        // loop indexes all three arrays by one array's length, so the groups must be equally long.
        while (true)
        {
            for (int i = 0; i < lasers1Room2.Length; i++)
            {
                lasers1Room2[i].gameObject.SetActive(false);
                lasers2Room2[i].gameObject.SetActive(false);
                lasers3Room2[i].gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(1f);

            for (int i = 0; i < lasers2Room2.Length; i++)
            {
                lasers1Room2[i].gameObject.SetActive(true);
                lasers2Room2[i].gameObject.SetActive(false);
                lasers3Room2[i].gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(1f);

            for (int i = 0; i < lasers3Room2.Length; i++)
            {
                lasers1Room2[i].gameObject.SetActive(false);
                lasers2Room2[i].gameObject.SetActive(true);
                lasers3Room2[i].gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(1f);
            yield return 0;
        }
    }

    IEnumerator Room3()
    {
        // Lights lasersRoom3[0], [1] and [2] in turn for one second each with all others off, so
        // at least three entries are needed.
        while (true)
        {
            for (int i = 0; i < lasersRoom3.Length; i++)
            {
                lasersRoom3[i].gameObject.SetActive(false);
            }
            lasersRoom3[0].gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);

            for (int i = 0; i < lasersRoom3.Length; i++)
            {
                lasersRoom3[i].gameObject.SetActive(false);
            }
            lasersRoom3[1].gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);

            for (int i = 0; i < lasersRoom3.Length; i++)
            {
                lasersRoom3[i].gameObject.SetActive(false);
            }
            lasersRoom3[2].gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            yield return 0;
        }
    }

    IEnumerator Room4()
    {
        leftLaser.gameObject.SetActive(true);
        rightLaser.gameObject.SetActive(true);

        leftLaser.Play("laser3");
        rightLaser.Play("laser3");
        leftLaser.GetComponent<Collider2D>().enabled = true;
        rightLaser.GetComponent<Collider2D>().enabled = true;
        float t = 0f;
        // Over 60 s both lasers cross the room from opposite sides at y 1.08; at t = 30 both are
        // at x 0. After 60 s they stay at the far ends.
        while(t < 60f)
        {
            // lasersStopped leaves the lasers wherever they are in the sweep.
            if (lasersStopped)
            {
                yield break;
            }

            leftLaser.transform.localPosition = Vector3.Lerp(new Vector3(-7.73f, 1.08f), new Vector3(7.73f, 1.08f), t / 60f);
            rightLaser.transform.localPosition = Vector3.Lerp(new Vector3(7.73f, 1.08f), new Vector3(-7.73f, 1.08f), t / 60f);
            t += Time.deltaTime;
            yield return 0;
        }
    }

    // Update is called once per frame
    void Update () {
        // Each room change places the player with SetPlayer at -7; from room 3, crossing 7.5 calls
        // StartSkolkovoFinal instead.
        if (GameController.getInstance.player.transform.position.x > 7.5f)
        {
            switch (roomIndex)
            {
                case 0:
                    StartRoom2();
                    GameController.getInstance.SetPlayer(transform, -7f);
                    break;

                case 1:
                    StartRoom3();
                    GameController.getInstance.SetPlayer(transform, -7f);
                    break;

                case 2:
                    StartRoom4();
                    GameController.getInstance.SetPlayer(transform, -7f);
                    break;

                case 3:
                    GameController.getInstance.skolkovo.StartSkolkovoFinal();
                    break;
            }
        }

        // In room 3 the E key works only while the player's x is strictly between -1 and 1.
        if(rooms[3].activeSelf)
        {
            if(GameController.getInstance.player.transform.position.x < 1f)
            {
                if(GameController.getInstance.player.transform.position.x > -1f)
                {
                    if(Input.GetKeyDown(KeyCode.E))
                    {
                        GameController.getInstance.dialogue.StartDialogue(278);
                    }
                }
            }
        }

        // Polled every frame, so the lasers stop as soon as the dialogue reaches this next action.
        if(GameController.getInstance.dialogue.npcSpeech.nextAction == SpeechAction.skolkovo_room_complete)
        {
            lasersStopped = true;
        }
	}
}
