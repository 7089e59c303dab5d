/*
 * Drives a chain of scenes and a scrolling road section. The public Start methods switch between
 * the street and rooms cameras and toggle the road, boss fight, rooms and final objects.
 * StartSkolkovoRoad builds a pool of five road parts and 150 obstacles under roadPartsParent.
 * After that, Update scrolls the parent left each frame, recycles parts that have passed the left
 * edge, and moves the player with W, A, S, D and Space for a jump. DestroyMobile starts a
 * three-second wind-down that ends in GameController.RIP, and pausing or being between screens
 * freezes both scrolling and the player animation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Skolkovo : MonoBehaviour
{
    public float speed;
    public float turnSpeed;
    public float roadSpeed;
    public Camera streetCamera, roomsCamera;
    public Transform player;
    public tk2dSpriteAnimator playerAnimation;

    public GameObject roadPartPrefab;
    public GameObject roadObjectPrefab;
    public tk2dSprite blinkingSprite;
    public Transform roadPartsParent;
    public RobotFight bossFight;
    public GameObject skolkovo;
    public SkolkovoRooms skolkovoRooms;
    public GameObject skolkovoFinal;
    public Collider2D skolkovoRoadComplete;
    public Collider2D rightBorder;

    /// <summary>
    /// Five reused road tiles, moved ahead rather than recreated as they scroll off.
    /// </summary>
    List<RoadPart> roadPartsPool = new List<RoadPart>();

    float startY = 0.7f;
    float finY = 0.7f;

    /// <summary>
    /// Local x inside roadPartsParent for the next recycled tile; grows by 19.1 with each recycle.
    /// </summary>
    float nextPartPos;
    float turnStartTimer;
    int objectIndex;
    float timer;
    bool jump;
    /// <summary>
    /// Set by DestroyMobile; makes Update run the wind-down instead of reading input, and makes
    /// Jump stop.
    /// </summary>
    public bool destroyed;
    /// <summary>
    /// Time.time at which the wind-down ends, three seconds after the hit.
    /// </summary>
    float destroyTimer = 0f;
    public List<GameObject> roadObjects = new List<GameObject>();
    float winPoint;

    public void StartSkolkovo()
    {
        gameObject.SetActive(true);
        roadPartsParent.gameObject.SetActive(false);
        Application.targetFrameRate = 40;
        streetCamera.gameObject.SetActive(true);
        roomsCamera.gameObject.SetActive(false);
    }

    public void StartBossFight()
    {
        bossFight.StartFight();
        AudioControl.getInstance.PlayMusicTheme("SKOLKOVO");
    }

    public void StartSkolkovoRooms()
    {
        streetCamera.gameObject.SetActive(false);
        roomsCamera.gameObject.SetActive(true);
        skolkovo.gameObject.SetActive(false);
        bossFight.gameObject.SetActive(false);
        skolkovoRooms.StartRoom1();
    }

    public void StartSkolkovoFinal()
    {
        streetCamera.gameObject.SetActive(true);
        roomsCamera.gameObject.SetActive(false);
        skolkovoRooms.gameObject.SetActive(false);
        skolkovoFinal.SetActive(true);
        GameController.getInstance.SetPlayer(transform, -8f);
        GameController.getInstance.SetCompanion(transform, -8.5f);
        AchievmentsController.getInstance.UnlockAchievement(Achievement.ach_laser_show);

    }	

    public void StartSkolkovoRoad()
    {
        streetCamera.gameObject.SetActive(true);
        roomsCamera.gameObject.SetActive(false);
        this.enabled = true;
        roadPartsParent.gameObject.SetActive(true);
        player.gameObject.SetActive(true);
        skolkovo.gameObject.SetActive(false);
        bossFight.gameObject.SetActive(false);
        skolkovoFinal.gameObject.SetActive(false);
        skolkovoRooms.gameObject.SetActive(false);

        InstantiateRoadPartsPool();
        InstantiateRoadObjects();
    }

    void InstantiateRoadPartsPool()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject part = Instantiate(roadPartPrefab);
            // Parts start at world x -20, so once the parent has moved left at all they fall below
            // -20, and ReplaceParts chains them at local x 0, 19.1, 38.2, 57.3 and 76.4.
            part.transform.position = new Vector3(-20f, 0f, 0f);
            part.transform.parent = roadPartsParent;
            part.SetActive(true);
            roadPartsPool.Add(part.GetComponent<RoadPart>());
        }
    }

    void InstantiateRoadObjects()
    {
        float x = 0f;
        for (int i = 0; i < 150; i++)
        {
            GameObject roadObject = Instantiate(roadObjectPrefab);
            // Integer Random.Range(1, 6) gives 1 to 5: 1 picks the tall barrier, and 2 to 5 pick
            // the sprite with that number.
            int rnd = Random.Range(1, 6);
            if (rnd == 1)
            {
                roadObject.GetComponent<RoadObject>().target.SetSprite("loc_road_barrier_01");
                // The tall barrier gets a 3.5 by 10 collider dealing 1 damage and 15 units of
                // space after it, while the others get 7. Example: rolls of 1 then 3 put objects
                // at x 0 and 15, and the next one at 22.
                roadObject.transform.position = new Vector3(x, 0.92f, 0f);
                roadObject.GetComponent<RoadObject>().target.GetComponent<BoxCollider2D>().size = new Vector2(3.5f, 10f);
                roadObject.GetComponent<RoadObject>().target.GetComponent<DamageZone>().damage = 1f;
                x += 15f;
            }
            else
            {
                roadObject.GetComponent<RoadObject>().target.SetSprite("loc_road_barrier_0" + rnd);
                // The other barriers sit at y 0 or 1.8 with equal chance.
                rnd = Random.Range(1, 3);
                if (rnd == 1)
                    roadObject.transform.position = new Vector3(x, 0f, 0f);
                else
                    roadObject.transform.position = new Vector3(x, 1.8f, 0f);
                x += 7f;
            }
            roadObject.transform.parent = roadPartsParent;
            roadObject.SetActive(true);
            roadObjects.Add(roadObject);
        }

        // The completion trigger sits 20 units past the spot reserved after the last obstacle.
        skolkovoRoadComplete.transform.position = new Vector3(x + 20f, 0f, 0f);
    }

    void Update()
    {
        if (GameController.getInstance.isBetweenScreens || GameController.getInstance.paused)
        {
            playerAnimation.Paused = true;
            return;
        }

        playerAnimation.Paused = false;
        // Moving the parent scrolls every part and obstacle at once.
        roadPartsParent.transform.position -= new Vector3(roadSpeed * Time.deltaTime, 0f, 0f);
        ReplaceParts();

        if (destroyed)
        {
            if (destroyTimer < Time.time)
            {
                GameController.getInstance.RIP(this.gameObject, "rip_usual");
                this.enabled = false;
            }
            else
            {
                // The remaining time runs from 3 down to 0, so roadSpeed drops linearly from 9 to
                // 0; with 1.5 s left it is 4.5.
                roadSpeed = Mathf.Lerp(0f, 9f, (destroyTimer - Time.time) / 3f);
                // Vector3.Lerp clamps t, so during the first second the sprite sinks from zero to
                // y -0.85, and it stays there for the last two.
                playerAnimation.transform.localPosition = Vector3.Lerp(new Vector3(0f, -0.85f, 0f), Vector3.zero, destroyTimer - 2f - Time.time);
            }
            return;
        }

        // W wins over S and A over D when both are held; each limit is checked before the step, so
        // the player can end slightly past 2.6, 1, -8.2 or 8.2, and z is always reset to -2.
        if (Input.GetKey(KeyCode.W) && player.transform.position.y < 2.6f)
        {
            player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + speed * Time.deltaTime, -2f);
        }
        else
        if (Input.GetKey(KeyCode.S))
        {
            if (player.transform.position.y > 1f)
            {
                player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y - speed * Time.deltaTime, -2f);
            }
        }

        if (Input.GetKey(KeyCode.A) && player.transform.position.x > -8.2f)
        {
            player.transform.position = new Vector3(player.transform.position.x - speed * Time.deltaTime, player.transform.position.y, -2f);
        }
        else
        if (Input.GetKey(KeyCode.D))
        {
            if (player.transform.position.x < 8.2f)
            {
                player.transform.position = new Vector3(player.transform.position.x + speed * Time.deltaTime, player.transform.position.y, -2f);
            }
        }

        // GetKeyDown together with the jump flag allows only one jump at a time.
        if (Input.GetKeyDown(KeyCode.Space) && !jump)
            StartCoroutine(Jump());
    }

    void ReplaceParts()
    {
        for (int i = 0; i < roadPartsPool.Count; i++)
        {
            // A part is recycled once its world x passes -20: it moves to the end of the chain and
            // gets a fresh RandomizeRoad layout.
            if (roadPartsPool[i].transform.position.x < -20f)
            {
                roadPartsPool[i].transform.localPosition = new Vector3(nextPartPos, 0f, 0f);
                roadPartsPool[i].RandomizeRoad();
                nextPartPos += 19.1f;
            }
        }
    }

    /// <summary>
    /// Records the current height as the start, a target 1.8 units per step of dir away from it,
    /// and the start time.
    /// </summary>
    void MovePlayer(int dir)
    {
        startY = player.transform.position.y;
        finY = player.transform.position.y + 1.8f * dir;
        turnStartTimer = Time.time;
    }

    IEnumerator Jump()
    {
        jump = true;
        // A local timer that hides the field of the same name; it counts up for 0.2 s and then
        // back down, and timer * 5 turns that into a Lerp factor of 0 to 1 for a 0.5 rise and an
        // equal fall.
        float timer = 0f;
        playerAnimation.Play("mobile jump");

        while (timer <= 0.2f)
        {
            // While paused the timer is held, so the jump resumes where it stopped.
            if(GameController.getInstance.paused)
            {
                yield return 0;
                continue;
            }

            // A hit during the jump ends it without clearing the jump flag; Update stops reading
            // input once destroyed, so no new jump can start.
            if (destroyed)
                yield break;
            playerAnimation.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(0f, 0.5f, -1f), timer * 5f);
            timer += Time.deltaTime;
            yield return 0;
        }

        while (timer >= 0f)
        {
            if (GameController.getInstance.paused)
            {
                yield return 0;
                continue;
            }

            if (destroyed)
                yield break;
            playerAnimation.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(0f, 0.5f, -1f), timer * 5f);
            timer -= Time.deltaTime;
            yield return 0;
        }

        jump = false;
        playerAnimation.Play("mobile run");
    }

    public void DestroyMobile(int index)
    {
        if (destroyed) return;
        // Hazards with index 1 are skipped while in the air, so they can be jumped over; any other
        // index destroys the mobile regardless, and calls after destruction are ignored.
        if (index == 1)
        {
            if (jump)
                return;
        }
        playerAnimation.Play("mobile death");
        destroyed = true;
        destroyTimer = Time.time + 3f;
    }
}
