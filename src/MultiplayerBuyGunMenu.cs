/*
 * Opens and closes the gun buy panel that RoomMultiplayerMenu owns, stopping the selected weapon
 * from firing and unlocking the cursor while it is open; Start fetches the panel after Awake has
 * set the static Instance. Outside a Photon room, Tab or Escape hides it unless the single-player
 * game is over.
 */
using UnityEngine;

public class MultiplayerBuyGunMenu : MonoBehaviour
{
    public static MultiplayerBuyGunMenu Instance;

    [HideInInspector]
    public GameObject buyMenu;

    public AudioClip m_buySound;

    public void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    public void Start()
    {
        buyMenu = RoomMultiplayerMenu.instance.buyGunMenu;
    }

    public void ShowMenu()
    {
        // Located by a scene search, whereas HideMenu goes through AmmoDisplay's weaponManager.
        var wp = FindObjectOfType<WeaponManager>();
        wp.SelectedWeapon.canFire = false;

        buyMenu.SetActive(true);
        GameResources.instance.CursorLocked = false;
    }

    public void HideMenu()
    {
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

    // Update is called once per frame
    public void Update()
    {
        if (PhotonNetwork.room == null)
        {
            if (CFInput.GetKeyDown(KeyCode.Tab) || CFInput.GetKeyDown(KeyCode.Escape))
            {
                if (SinglePlayerGameManager.Instance.gameOver) return;
                HideMenu();
            }
        }
    }
}
