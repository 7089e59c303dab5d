/*
 * Turns to face the assigned player each frame and spawns a projectile from the gun every fireRate
 * seconds, as a sibling of this enemy. The player transform must be set before Update runs, as
 * Platformer does when it restarts a level.
 */
using UnityEngine;

public class ShootingEnemy : MonoBehaviour
{
    public Transform player;
    public float fireRate;
    public Transform gun;
    public GameObject projectilePrefab;
    float timer;

    void Update()
    {
        if (transform.position.x < player.position.x)
        {
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
            transform.localEulerAngles = new Vector3(0, 180, 0);
        if (timer < Time.time)
        {
            timer = fireRate + Time.time;
            var projectile = Instantiate(projectilePrefab);
            projectile.transform.rotation = gun.rotation;
            projectile.transform.position = gun.position;
            projectile.transform.localScale = Vector3.one;
            projectile.transform.parent = transform.parent;
            projectile.SetActive(true);
        }
    }
}
