/*
 * Keeps the on-screen weapon slots and ammo counter in step with the player's WeaponManager. Awake
 * publishes the static instance and finds the WeaponManager under the same root, so it is ready
 * when Start borrows the grid and text from RoomMultiplayerMenu and builds the slots with SetGuns.
 * Each frame Update rewrites the ammo text for the equipped weapon, and FixedUpdate (or an outside
 * call to SetGunColor) marks which of the first two slots is selected. All slot and text work is
 * done only in instant mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoDisplay : MonoBehaviour
{
    GameObject weaponsAvailableGrid;
    public GameObject weaponSlotPrefab;

    public Text ammoText;
    /// <summary>
    /// Set in Awake, so the last AmmoDisplay to wake replaces any earlier one.
    /// </summary>
    public static AmmoDisplay instance;
    public AmmoDisplayMode mode;

    public GameObject CurrentVehicle;

    public GUISkin guiStyle;
    int bulletsLeft;
    float clips;

    WeaponScript weaponscript;

    public WeaponManager weaponManager;

    WeaponScript currentWeapon;

    float color;

    public Sprite weaponSelectedSprite;
    public Sprite weaponNotSelectedSprite;

    public enum AmmoDisplayMode
    {
        instant,//no clip like a knife
        clipLessramaining, //sniper
        clipRemainingGui, //ak47
        heatBar, //lasergun
    }

    bool once;

    public bool display = true;
    void Start()
    {
        weaponsAvailableGrid = RoomMultiplayerMenu.instance.weaponsAvailableGrid;
        ammoText = RoomMultiplayerMenu.instance.ammoText;
         
        SetGuns();
    }

    public void SetGuns()
    {
        if (mode == AmmoDisplayMode.instant)
        {


            // Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay
            // stable while this loop runs.
            for (int i = 0; i < weaponsAvailableGrid.transform.childCount; i++)
            {
                Destroy(weaponsAvailableGrid.transform.GetChild(i).gameObject);
            }

            foreach (var item in weaponManager.allWeapons)
            {
                // The first two entries of allWeapons get no slot, so grid slot k stands for
                // allWeapons[k + 2]; FixedUpdate relies on this when it subtracts 2 from the
                // weapon index.
                if (item == weaponManager.allWeapons[0] || item == weaponManager.allWeapons[1])
                {
                    continue;
                }

                GameObject g = Instantiate(weaponSlotPrefab, weaponsAvailableGrid.transform);

                // The icon comes from the GameResources entry whose Name equals the weapon's name;
                // with no match the prefab's sprites stay, and with several matches the last one
                // wins.
                foreach (var gameWeapon in GameResources.instance.GameWeapons)
                {
                    if (item.weaponName == gameWeapon.Name)
                    {
                        //if this weapon is equipped in the weaponManager,
                        // mark it's slot
                        if (item == weaponManager.allWeapons[weaponManager.index])
                        {
                            // this is the equipped wepon
                            g.transform.GetChild(1).gameObject.GetComponent<Image>().sprite = weaponSelectedSprite;

                        }

                        // Child 0 of a slot holds the icon and child 1 the selection marker, the
                        // layout SetGunColor and FixedUpdate write to.
                        g.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = gameWeapon.Icon;
                    }
                }
            }
        }
    }

    void Awake()
    {
        instance = this;
        weaponManager = gameObject.transform.root.GetComponentInChildren<WeaponManager>();
    }

    /// <summary>
    /// Selects slot 0 for i == 0 or slot 1 for i == 1 and gives the other slot the unselected
    /// sprite; any other value changes nothing, and both slots get the same tint.
    /// </summary>
    public void SetGunColor(int i)
    {
        if (mode == AmmoDisplayMode.instant)
        {
            if (i == 0)
            {
                weaponsAvailableGrid.transform.GetChild(0).GetComponent<Image>().color = new Color32(17, 17, 17, 101);
                weaponsAvailableGrid.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = weaponSelectedSprite;

                // A grid with a single slot has no child 1, so the second slot is touched only
                // when it exists.
                if (weaponsAvailableGrid.transform.childCount > 1)
                {
                    weaponsAvailableGrid.transform.GetChild(1).GetComponent<Image>().color = new Color32(17, 17, 17, 101);
                    weaponsAvailableGrid.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = weaponNotSelectedSprite;
                }


            }
            else if (i == 1)
            {
                weaponsAvailableGrid.transform.GetChild(0).GetComponent<Image>().color = new Color32(17, 17, 17, 101);
                weaponsAvailableGrid.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = weaponNotSelectedSprite;

                if (weaponsAvailableGrid.transform.childCount > 1)
                {
                    weaponsAvailableGrid.transform.GetChild(1).GetComponent<Image>().color = new Color32(17, 17, 17, 101);
                    weaponsAvailableGrid.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = weaponSelectedSprite;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (mode == AmmoDisplayMode.instant)
        {
            // Fetched again when the cached weapon is gone or inactive in the hierarchy, so the
            // counter follows a switch that deactivates the old weapon.
            if (!weaponscript || weaponscript.gameObject.activeInHierarchy == false)
            {
                weaponscript = weaponManager.allWeapons[weaponManager.index];
            }

            // A knife shows an infinity sign, a grenade launcher its ammo count, and machine guns
            // and shotguns "bullets left | clips", such as "24 | 3"; other gun types keep the
            // previous text.
            switch (weaponscript.GunType)
            {
                case WeaponScript.gunType.KNIFE:
                    ammoText.text = "∞";
                    break;
                case WeaponScript.gunType.GRENADE_LAUNCHER:
                    ammoText.text = weaponscript.grenadeLauncher.ammoCount.ToString();
                    break;
                case WeaponScript.gunType.MACHINE_GUN:
                    ammoText.text = weaponscript.machineGun.bulletsLeft + " | " + weaponscript.machineGun.clips;
                    break;
                case WeaponScript.gunType.SHOTGUN:
                    ammoText.text = weaponscript.ShotGun.bulletsLeft + " | " + weaponscript.ShotGun.clips;
                    break;
            }
        }
    }

    /// <summary>
    /// Runs only while the RoomMultiplayerMenu is not active and enabled.
    /// </summary>
    private void FixedUpdate()
    {
        if (!RoomMultiplayerMenu.instance.isActiveAndEnabled)
        {
            if (mode == AmmoDisplayMode.instant)
            {
                // Shifted by the two weapons SetGuns leaves out: index 2 gives 0 and selects the
                // first slot, index 3 gives 1 and selects the second, and index 0 or 1 gives a
                // negative value that changes no slot.
                int i = weaponManager.index - 2;
                if (i == 0)
                {
                    weaponsAvailableGrid.transform.GetChild(0).GetComponent<Image>().color = new Color32(17, 17, 17, 101);
                    weaponsAvailableGrid.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = weaponSelectedSprite;

                    if (weaponsAvailableGrid.transform.childCount > 1)
                    {
                        weaponsAvailableGrid.transform.GetChild(1).GetComponent<Image>().color = new Color32(17, 17, 17, 101);
                        weaponsAvailableGrid.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = weaponNotSelectedSprite;
                    }
                }
                else if (i == 1)
                {
                    weaponsAvailableGrid.transform.GetChild(0).GetComponent<Image>().color = new Color32(17, 17, 17, 101);
                    weaponsAvailableGrid.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = weaponNotSelectedSprite;

                    weaponsAvailableGrid.transform.GetChild(1).GetComponent<Image>().color = new Color32(17, 17, 17, 101);
                    weaponsAvailableGrid.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = weaponSelectedSprite;
                }
            }
        }
    }
}
