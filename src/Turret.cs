/*
 * Turns each frame so its right axis points directly away from target.
 */
using UnityEngine;

public class Turret : MonoBehaviour 
{
    public Transform target;

    void Update()
    {
        if (transform.gameObject.activeSelf)
        {
            transform.right = -(target.position - transform.position);
        }
    }
}
