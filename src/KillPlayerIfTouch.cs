/*
 * On any collision, logs the other object's name and, if that object or a parent has
 * PlayerNetworkController, deals 10000 damage through PlayerDamage.TotalDamage.
 */
using UnityEngine;

public class KillPlayerIfTouch : MonoBehaviour
{
    public void OnCollisionEnter(Collision c)
    {
        Debug.Log("Collision began with " + c.gameObject.name);
        if (c.gameObject.GetComponent<PlayerNetworkController>() != null)
        {
            c.gameObject.GetComponent<PlayerDamage>().TotalDamage(10000);
        }
        else if (c.gameObject.GetComponentInParent<PlayerNetworkController>() != null)
        {
            c.gameObject.GetComponentInParent<PlayerDamage>().TotalDamage(10000);
        }
    }
}
