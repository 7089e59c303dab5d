/*
 * Records in entered whether a collider tagged Player is touching this block, setting it when
 * contact begins and clearing it when contact ends.
 */
using UnityEngine;

public class BlueBlock : MonoBehaviour
{

    public GameObject block, nextBlock;
    bool active = true, entered;

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.collider.tag == "Player")
        {
            entered = true;
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.collider.tag == "Player")
        {
            entered = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
