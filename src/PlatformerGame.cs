/*
 * Sends the player back to the left border each time they pass the right border, counting stages.
 * After the 50th crossing, the position is no longer reset.
 */
using UnityEngine;

public class PlatformerGame : MonoBehaviour
{
    public PlayerController player;
    public LevelGenerator level;
    public float rightBorder;
    public float leftBorder;

    private int stageIndex = 0;

    void Start()
    {
    }

    void Update()
    {
        if (player.transform.position.x > rightBorder)
        {
            // The index grows on every frame the player stays past the border; e.g. the 50th
            // crossing makes it 50 and skips the restart.
            stageIndex++;
            if (stageIndex < 50)
            {
                RestartLevel();
            }
        }
    }

    private void RestartLevel()
    {
        // Only x changes; the player keeps their current height and depth.
        player.transform.position = new Vector3(leftBorder, player.transform.position.y,
            player.transform.position.z);
    }
}
