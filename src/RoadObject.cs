/*
 * Once the object passes x 0, it detaches its target sprite, makes it opaque white and pins it at
 * x 13 for 0.2 seconds, then reattaches it and disables itself.
 */
using UnityEngine;
using System.Collections;

public class RoadObject : MonoBehaviour
{
    public tk2dSprite target;
    public bool activated;

    void Update()
    {
        if (transform.position.x < 0 && !activated)
        {
            activated = true;
            StartCoroutine(Blinking());
        }
        if (activated)
        {
            target.transform.position = new Vector3(13, target.transform.position.y, -0.5f);
        }
    }

    IEnumerator Blinking()
    {
        target.transform.parent = null;
        target.color = new Color32(255, 255, 255, 255);
        yield return new WaitForSeconds(0.2f);
        target.transform.parent = transform;
        enabled = false;
    }
}
