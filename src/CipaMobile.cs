/*
 * Passes any damage it receives straight to the skolkovo object's DestroyMobile call.
 */
using UnityEngine;

public class CipaMobile : MonoBehaviour
{
    public void DecreaseHealth(int damage)
    {
        GameController.getInstance.skolkovo.DestroyMobile(damage);
    }
}
