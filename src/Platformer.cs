/*
 * Runs a small platformer mode that builds one level at a time from a prefab list, under this
 * object at the start point. RestartGame destroys the current level, builds the chosen one, finds
 * its player and points every sniper at it. Update shows that player's health and rebuilds the
 * same level when it reaches zero, and two on-screen buttons pick level 0 or 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Platformer : MonoBehaviour
{
    public GameObject[] platformerLevels;
    public GameObject player;
    public Text health;
    public Transform startPoint;
    public ShootingEnemy[] snipers;
    GameObject currLevel;
    PlayerController currPlayer;
    int lastLevel;

    void Start()
    {
        RestartGame(0);
    }

    void Update()
    {
        if (currPlayer != null)
        {
            health.text = "Health: " + currPlayer.health.ToString();
            if (currPlayer.health <= 0)
            {
                // Rebuilds the level started last, so a death replays the current level rather
                // than level 0.
                RestartGame(lastLevel);
            }
        }
    }

    public void RestartGame(int index)
    {
        if (currLevel != null)
        {
            Destroy(currLevel);
        }
        lastLevel = index;
        currLevel = Instantiate(platformerLevels[index]);
        currLevel.transform.parent = transform;
        currLevel.transform.position = startPoint.position;
        // Passing true also finds a PlayerController on an inactive child, which matters because
        // the level is only activated on the next line.
        currPlayer = currLevel.GetComponentInChildren<PlayerController>(true);
        currLevel.SetActive(true);
        for (int n = 0; n < snipers.Length; n++)
        {
            snipers[n].player = currPlayer.transform;
        }
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(new Vector3(Screen.width - 200, Screen.height - 50), new Vector2(100, 30)), "level 1"))
        {
            RestartGame(0);
        }
        else if (GUI.Button(new Rect(new Vector3(Screen.width - 200, Screen.height - 100), new Vector2(100, 30)), "level 2"))
        {
            RestartGame(1);
        }
    }
}
