/*
 * Sells full health, a full ammo refill and a grenade refill for upgrade points through a buy menu
 * panel owned by RoomMultiplayerMenu. Each purchase method picks its data source by whether a
 * Photon room exists: in a room it reads and charges IngameInterface points and the networked
 * player's PlayerDamage, otherwise SinglePlayerGameManager points and the scene's
 * SinglePlayerDamage. A purchase first checks the price, then checks whether anything is missing,
 * and only then plays the buy sound, shows a popup, applies the refill and subtracts the cost.
 * ShowMenu and HideMenu switch the panel together with the selected weapon's firing and the cursor
 * lock.
 */
using DalvoMex.Utilities.Unity.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerBuyAmmoAndHp : MonoBehaviour
{
    /// <summary>
    /// Prices in upgrade points; Start writes them into the menu's price labels as "$" followed by
    /// the number.
    /// </summary>
    public int m_costOfHp;
    public int m_costOfAmmo;
    public int m_costOfNades;

    public AudioClip m_buySound;

    /// <summary>
    /// Set in Awake to the most recently awoken component, so other scripts can reach the buy menu
    /// without holding a reference.
    /// </summary>
    public static MultiplayerBuyAmmoAndHp Instance;
    [HideInInspector]
    public GameObject buyMenu;

    /// <summary>
    /// Found in Start by fixed child indices under buyMenu, while nadePriceText is assigned in the
    /// inspector.
    /// </summary>
    GameObject ammoPriceText;
    GameObject healthPriceText;
    public GameObject nadePriceText;

    /// <summary>
    /// Grenade count a purchase sets; it is also written to the HUD nade counter after any
    /// affordable purchase attempt.
    /// </summary>
    public int maxNades = 6;

    public void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    public void Start()
    {
        // Start runs after every Awake in the scene, so RoomMultiplayerMenu.instance is expected
        // to be set by then; the child paths below depend on the order of children in the buy
        // menu's hierarchy.
        buyMenu = RoomMultiplayerMenu.instance.buyMenu;
        healthPriceText = buyMenu.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject;
        ammoPriceText = buyMenu.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(1).gameObject;

        ammoPriceText.GetComponent<Text>().text = "$" + m_costOfAmmo;
        healthPriceText.GetComponent<Text>().text = "$" + m_costOfHp;

        nadePriceText.GetComponent<Text>().text = "$" + m_costOfNades;
    }

    // Update is called once per frame
    public void Update()
    {
        // Only outside a Photon room, Tab or Escape closes the menu unless the single-player game
        // is over. HideMenu runs on these keys even when the menu is already closed, so it also
        // re-enables firing and relocks the cursor then.
        if (PhotonNetwork.room == null)
        {
            if (CFInput.GetKeyDown(KeyCode.Tab) || CFInput.GetKeyDown(KeyCode.Escape))
            {
                if (SinglePlayerGameManager.Instance.gameOver) return;
                HideMenu();
            }
        }
    }

    public void ShowMenu()
    {
        buyMenu.SetActive(true);

        var wp = AmmoDisplay.instance.weaponManager;
        // Blocks firing while the cursor is free for the menu; this line needs AmmoDisplay, its
        // weaponManager and a selected weapon to exist.
        wp.SelectedWeapon.canFire = false;

        GameResources.instance.CursorLocked = false;
    }

    public void HideMenu()
    {
        // Each reference is checked before firing is restored, so the menu can be hidden after the
        // player or weapon is gone.
        if (AmmoDisplay.instance && AmmoDisplay.instance.weaponManager)
        {
            var wp = AmmoDisplay.instance.weaponManager;

            if (wp && wp.SelectedWeapon != null)
            {
                wp.SelectedWeapon.canFire = true;
            }
        }

        buyMenu.SetActive(false);
        GameResources.instance.CursorLocked = true;
    }

    public void BuyHp()
    {
        if (PhotonNetwork.room != null)
        {
            var playerDamage = RoomMultiplayerMenu.instance.Player.GetComponent<PlayerDamage>();

            // A purchase goes ahead when points minus cost is at least -0.1: with 50 points and a
            // cost of 50 the result is 0 and the buy continues; with 49 points it is -1 and the
            // popup asks for the full price.
            if (IngameInterface.instance.upgradePoints - m_costOfHp < -0.1f)
            {
                Feedback.ShowPopup(("You need $" + m_costOfHp) + " to buy full hp.", 3);
                return;
            }

            // Full health is taken as exactly 100; any other value, above or below, is set to 100
            // and charged.
            if (playerDamage.currentHp != 100)
            {
                Feedback.ShowPopup("You have brought full hp for $" + m_costOfHp, 2);
                playerDamage.currentHp = 100;
                IngameInterface.instance.upgradePoints -= m_costOfHp;
                Audio.instance.PlaySound(m_buySound, 1, transform.position);
            }
            else
            {
                Feedback.ShowPopup("You already have full hp", 2);
            }
        }
        else
        {
            // Single-player path: the damage component is found by type and points come from
            // SinglePlayerGameManager, while the checks mirror the room branch.
            var playerDamage = FindObjectOfType<SinglePlayerDamage>();

            if (SinglePlayerGameManager.Instance.upgradePoints - m_costOfHp < -0.1f)
            {
                Feedback.ShowPopup(("You need $" + m_costOfHp) + " to buy full hp.", 3);
                return;
            }

            if (playerDamage.hp != 100)
            {
                Feedback.ShowPopup("You have brought full hp for $" + m_costOfHp, 2);
                playerDamage.hp = 100;
                SinglePlayerGameManager.Instance.upgradePoints -= m_costOfHp;
                Audio.instance.PlaySound(m_buySound, 1, transform.position);
            }
            else
            {
                Feedback.ShowPopup("You already have full hp", 2);
            }
        }
    }

    public void BuyAmmo()
    {
        if (PhotonNetwork.room != null)
        {
            var weaponManager = AmmoDisplay.instance.weaponManager;

            if (IngameInterface.instance.upgradePoints - m_costOfAmmo < -0.1f)
            {
                Feedback.ShowPopup(("You need $" + m_costOfAmmo) + " to buy full ammo.", 3);
                return;
            }

            // full stays true only if each weapon in allWeapons has its default clip count and a
            // full magazine; grenade launchers count only when the object is named "Grenade", and
            // other gun types are ignored. For example, a shotgun at its default clips with one
            // bullet short of bulletsPerClip makes full false.
            bool full = true;

            foreach (WeaponScript w in weaponManager.allWeapons)
            {
                if (w.GunType == WeaponScript.gunType.MACHINE_GUN)
                {
                    if (w.machineGun.clips != w.machineGun.machineGunDefaultClips ||
                        w.machineGun.bulletsLeft != w.machineGun.bulletsPerClip)
                    {
                        full = false;
                    }
                }
                else if (w.GunType == WeaponScript.gunType.SHOTGUN)
                {
                    if (w.ShotGun.clips != w.defaultShotgunClips ||
                        w.ShotGun.bulletsLeft != w.ShotGun.bulletsPerClip)
                    {
                        full = false;
                    }
                }
                else if (w.GunType == WeaponScript.gunType.GRENADE_LAUNCHER)
                {
                    if (w.name == "Grenade")
                    {
                        if (w.grenadeLauncher.ammoCount != w.grenadeLauncherDefaultAmmo)
                        {
                            full = false;
                        }
                    }
                }
            }

            // The cost is charged once for the whole refill, however many weapons were short.
            if (!full)
            {
                Audio.instance.PlaySound(m_buySound, 1, transform.position);

                Feedback.ShowPopup("You have brought full ammo for $" + m_costOfAmmo, 2);

                // In a room the refill covers every WeaponScript under the weapon manager,
                // inactive ones included because of the true argument, while the single-player
                // branch below refills only allWeapons.
                foreach (var w in weaponManager.GetComponentsInChildren<WeaponScript>(true))
                {
                    w.RefillAmmo();
                }

                IngameInterface.instance.upgradePoints -= m_costOfAmmo;
            }
            else
            {
                Feedback.ShowPopup("Ammo full!", 2);
            }
        }
        else
        {
            var weaponManager = AmmoDisplay.instance.weaponManager;

            if (SinglePlayerGameManager.Instance.upgradePoints - m_costOfAmmo < -0.1f)
            {
                Feedback.ShowPopup(("You need $" + m_costOfAmmo) + " to buy full ammo.", 3);
                return;
            }

            bool full = true;

            foreach (WeaponScript w in weaponManager.allWeapons)
            {
                if (w.GunType == WeaponScript.gunType.MACHINE_GUN)
                {
                    if (w.machineGun.clips != w.machineGun.machineGunDefaultClips ||
                        w.machineGun.bulletsLeft != w.machineGun.bulletsPerClip)
                    {
                        full = false;
                    }
                }
                else if (w.GunType == WeaponScript.gunType.SHOTGUN)
                {
                    if (w.ShotGun.clips != w.defaultShotgunClips ||
                        w.ShotGun.bulletsLeft != w.ShotGun.bulletsPerClip)
                    {
                        full = false;
                    }
                }
                else if (w.GunType == WeaponScript.gunType.GRENADE_LAUNCHER)
                {
                    if (w.name == "Grenade")
                    {
                        if (w.grenadeLauncher.ammoCount != w.grenadeLauncherDefaultAmmo)
                        {
                            full = false;
                        }
                    }
                }
            }

            if (!full)
            {
                Audio.instance.PlaySound(m_buySound, 1, transform.position);

                Feedback.ShowPopup("You have brought full ammo for $" + m_costOfAmmo, 2);

                foreach (var w in weaponManager.allWeapons)
                {
                    w.RefillAmmo();
                }

                SinglePlayerGameManager.Instance.upgradePoints -= m_costOfAmmo;
            }
            else
            {
                Feedback.ShowPopup("Ammo full!", 2);
            }
        }
    }

    public void BuyNades()
    {
        if (PhotonNetwork.room != null)
        {
            var weaponManager = AmmoDisplay.instance.weaponManager;

            if (IngameInterface.instance.upgradePoints - m_costOfNades < -0.1f)
            {
                Feedback.ShowPopup("You need $" + m_costOfNades + " to buy " + maxNades + " nades.", 3);
                return;
            }

            // The grenade weapon is read from allWeapons at index 1. The purchase is refused only
            // when the count already equals maxNades and firedNadeOnce is set; with firedNadeOnce
            // false, a full count still buys and charges.
            if (weaponManager.allWeapons[1].grenadeLauncher.ammoCount == maxNades && weaponManager.allWeapons[1].firedNadeOnce)
            {
                Feedback.ShowPopup("You already have " + maxNades + " nades!", 2);
            }
            else
            {
                Audio.instance.PlaySound(m_buySound, 1, transform.position);

                Feedback.ShowPopup("You brought " + maxNades + " nades for $" + m_costOfNades, 2);

                weaponManager.allWeapons[1].grenadeLauncher.ammoCount = maxNades;
                // Setting the flag lets a later purchase at maxNades be refused as already full.
                weaponManager.allWeapons[1].firedNadeOnce = true;

                IngameInterface.instance.upgradePoints -= m_costOfNades;
            }

            // Runs after both the refused and the completed purchase, so the HUD shows maxNades
            // either way; the not-enough-points return above skips it.
            IngameInterface.instance.nadeCount.text = maxNades.ToString();
        }
        else
        {
            var weaponManager = AmmoDisplay.instance.weaponManager;

            if (SinglePlayerGameManager.Instance.upgradePoints - m_costOfNades < -0.1f)
            {
                Feedback.ShowPopup("You need $" + m_costOfNades + " to buy " + maxNades + " nades.", 3);
                return;
            }

            if (weaponManager.allWeapons[1].grenadeLauncher.ammoCount == maxNades && weaponManager.allWeapons[1].firedNadeOnce)
            {
                Feedback.ShowPopup("You already have " + maxNades + " nades!", 2);
            }
            else
            {
                Audio.instance.PlaySound(m_buySound, 1, transform.position);

                Feedback.ShowPopup("You brought " + maxNades + " nades for $" + m_costOfNades, 2);

                weaponManager.allWeapons[1].grenadeLauncher.ammoCount = maxNades;
                weaponManager.allWeapons[1].firedNadeOnce = true;

                SinglePlayerGameManager.Instance.upgradePoints -= m_costOfNades;
            }

            IngameInterface.instance.nadeCount.text = maxNades.ToString();
        }
    }
}
