/*
 * Spawns a bullet at firePoint. MultiplayerAi calls it with false, and every bullet from here is
 * marked firedByAi, with the root object as shooter.
 */
using UnityEngine;

public class WeaponSync : MonoBehaviour
{
    public Transform firePoint;
    public GameObject bullet;

    public void Fire(bool doDamage)
    {
        Bullet b = Instantiate(bullet, firePoint.position, firePoint.rotation).GetComponent<Bullet>();
        b.doDamage = doDamage;
        b.firedByAi = true;
        b.shooter = transform.root.gameObject;
    }
}
