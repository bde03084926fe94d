/*
 * When the current weapon can fire, no knife or grenade is in use and slot 1's launcher has ammo,
 * switches from the current weapon to slot 1.
 */
using UnityEngine;

public class CrossPlatformNadeButton : MonoBehaviour {

    public void Throw()
    {
        if (WeaponManager.instance.allWeapons[WeaponManager.instance.index].canFire == true && WeaponManager.instance.UsingKnifeOrNade == false && WeaponManager.instance.allWeapons[1].grenadeLauncher.ammoCount != 0)
        {
            // The flag is set before the switch starts, so repeated presses fail the check above.
            WeaponManager.instance.UsingKnifeOrNade = true;

            WeaponManager.instance.StartCoroutine(WeaponManager.instance.SwitchWeapons(
                        WeaponManager.instance.allWeapons[WeaponManager.instance.index].gameObject,
                        WeaponManager.instance.allWeapons[1].gameObject));
        }
    }
}
