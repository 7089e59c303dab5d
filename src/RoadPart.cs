/*
 * Randomly shows or hides the roadside props each time RandomizeRoad is called.
 */
using UnityEngine;

public class RoadPart : MonoBehaviour
{
    public tk2dSprite[] offRoadObjects;
    public tk2dSprite[] treesObjects;

    public void RandomizeRoad()
    {
        float rand = 0;
        for (int n = 0; n < treesObjects.Length; n++)
        {
            // Integer Range gives 0 to 99, so each tree shows with a 30% chance and each off-road
            // object with 50%.
            rand = Random.Range(0, 100);
            if (rand < 30)
            {
                treesObjects[n].gameObject.SetActive(true);
            }
            else
                treesObjects[n].gameObject.SetActive(false);
        }
        for (int n = 0; n < offRoadObjects.Length; n++)
        {
            rand = Random.Range(0, 100);
            if (rand < 50)
            {
                offRoadObjects[n].gameObject.SetActive(true);
            }
            else
                offRoadObjects[n].gameObject.SetActive(false);
        }
    }
}
