/*
 * Fires pooled bullets in bursts: bulletsInARow shots spaced by fireRate, then a pause of
 * reloadRate. Start builds 25 inactive bullets under this object, and Update waits for that
 * through ready.
 */
using UnityEngine;

public class Shooting : MonoBehaviour
{
    public Transform bulletsSpawnPoint;
    public float fireRate;
    public float reloadRate;
    public int bulletsInARow;
    public GameObject bulletPrefab;
    private GameObject[] bulletsPool;
    float fireTimer;
    float reloadTimer;
    int bulletsShoted;
    bool ready;

    void Start()
    {
        bulletsPool = new GameObject[25];
        for (int n = 0; n < bulletsPool.Length; n++)
        {
            var obj = Instantiate(bulletPrefab);
            obj.transform.parent = transform;
            obj.SetActive(false);
            bulletsPool[n] = obj;
        }
        ready = true;
    }

    void Update()
    {
        if (!ready)
        {
            return;
        }
        if (fireTimer < Time.time && bulletsShoted < bulletsInARow && reloadTimer < Time.time)
        {
            Fire();
        }
    }

    void Fire()
    {
        // Takes the first inactive bullet and detaches it so it moves in world space; if all 25
        // are active, no bullet appears but the shot still counts.
        for (int n = 0; n < bulletsPool.Length; n++)
        {
            if (!bulletsPool[n].activeSelf)
            {
                bulletsPool[n].transform.parent = null;
                bulletsPool[n].transform.position = bulletsSpawnPoint.position;
                bulletsPool[n].transform.rotation = bulletsSpawnPoint.rotation;
                bulletsPool[n].transform.right = bulletsSpawnPoint.right;
                bulletsPool[n].GetComponent<LineMove>().Activate();
                bulletsPool[n].SetActive(true);
                print("FUCK");
                break;
            }
        }
        bulletsShoted += 1;
        // Example: with bulletsInARow 3, shots fall at t, t+fireRate and t+2·fireRate, then the
        // counter resets and the next burst waits reloadRate.
        if (bulletsShoted >= bulletsInARow)
        {
            reloadTimer = reloadRate + Time.time;
            bulletsShoted = 0;
        }
        else
        {
            fireTimer = fireRate + Time.time;
        }
    }
}
