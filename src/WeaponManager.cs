/*
 * Holds the player's weapons and which one is out. Awake drops guns missing from the connect
 * menu's loadout and shows the first remaining gun. F, or G with grenades left, runs SwitchWeapons
 * to use the knife or a grenade once and then return. TouchSwitchWeapon uses the same coroutine to
 * change weapon by index. canSwitch and UsingKnifeOrNade block new switches while one runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    public static WeaponManager instance;

    // [0] the knife, [1] the grenade, then the guns; guns not in the loadout are dropped in Awake.
    public List<WeaponScript> allWeapons = new List<WeaponScript>();
    /// <summary>
    /// Position in allWeapons of the weapon that is out; SelectedWeapon reads it, so it must stay
    /// within the list.
    /// </summary>
    public int index;
    public bool UsingKnifeOrNade;
    public bool canSwitch = true;
    public float fireKnifeSpeed = 1;
    public float throwNadeSpeed = 1;

    public WeaponScript SelectedWeapon
    {
        get { return allWeapons[index]; }
    }

    void Awake()
    {
        instance = this;
        // Walks backward, so RemoveAt never shifts an entry not yet visited, and stops before 1,
        // so the knife and the grenade stay. Each gun is deactivated whether or not it is kept.
        for (int i = allWeapons.Count - 1; i > 1; i--)
        {
            allWeapons[i].gameObject.SetActive(false);
            if (!ConnectMenu.instance.Loadout.Exists(w => w.Name == allWeapons[i].weaponName))
                allWeapons.RemoveAt(i);
        }
        allWeapons[0].gameObject.SetActive(false);
        allWeapons[1].gameObject.SetActive(false);
        // A loadout keeping two guns leaves 4 entries and starts on index 2. A loadout keeping
        // none leaves 2 entries and starts on the knife.
        index = allWeapons.Count > 2 ? 2 : 0;
        SelectedWeapon.gameObject.SetActive(true);
    }

    void Update()
    {
        // F stabs with the knife, G throws a grenade.
        if (canSwitch && !UsingKnifeOrNade && SelectedWeapon.canFire && (CFInput.GetKeyDown(KeyCode.F) || CFInput.GetKeyDown(KeyCode.G) && allWeapons[1].grenadeLauncher.ammoCount != 0))
        {
            UsingKnifeOrNade = true;
            // F is checked first, so pressing F and G in the same frame uses the knife. G alone
            // also needs grenades left.
            StartCoroutine(SwitchWeapons(SelectedWeapon.gameObject, allWeapons[CFInput.GetKeyDown(KeyCode.F) ? 0 : 1].gameObject));
        }
    }

    public IEnumerator SwitchWeapons(GameObject from, GameObject to)
    {
        canSwitch = false;
        // The weapon that was out is remembered so that it can come back after the single use.
        int last = index;
        from.SetActive(false);
        to.SetActive(true);
        index = allWeapons.IndexOf(to.GetComponent<WeaponScript>());
        // Waits one frame after activation before anything is used.
        yield return null;
        // The knife stabs or the grenade is thrown once, then the last weapon comes back.
        if (index < 2)
        {
            WeaponScript w = SelectedWeapon;
            w.isStabbingOrThrowingNade = true;
            w.Shoot();
            // The weapon stays out for 1 / speed seconds. A fireKnifeSpeed of 2 gives 0.5 s; a
            // speed of 0 makes the wait infinite.
            yield return new WaitForSeconds(1 / (index == 0 ? fireKnifeSpeed : throwNadeSpeed));
            w.isStabbingOrThrowingNade = false;
            to.SetActive(false);
            from.SetActive(true);
            index = last;
            UsingKnifeOrNade = false;
        }
        canSwitch = true;
    }

    /// <summary>
    /// i indexes the list as trimmed in Awake. Choosing 0 or 1 here also gives a single use and
    /// then returns. Any other index simply stays selected.
    /// </summary>
    public void TouchSwitchWeapon(int i)
    {
        if (canSwitch && !UsingKnifeOrNade)
            StartCoroutine(SwitchWeapons(SelectedWeapon.gameObject, allWeapons[i].gameObject));
    }
}
