/*
 * Drives the singleplayer setup screen: Awake restores the last enemy and game mode from
 * PlayerPrefs, marks which buttons start selected and locks modes not yet unlocked, while UI
 * buttons call SetEnemyType, SetGameMode and StartMatch. Choices are mirrored into
 * ConnectMenu.instance and saved back to PlayerPrefs, with the game-mode and unlock keys for any
 * enemy other than Zombies carrying an H prefix. Changing the enemy after Awake reloads the scene,
 * so Awake runs again against the other key set. StartMatch saves the player's loadout, swaps in a
 * default one and loads the map that a map slot stored in selectedMap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The create menu for singleplayer where you selct the options for the incoming game
/// You can add custom game modes and maps here
/// </summary>
public class SingleplayerCreateMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; map slots write selectedMap through this static field when clicked.
    /// </summary>
    public static SingleplayerCreateMenu Instance; //Hold an instance of this script
    /// <summary>
    /// Written by SingleplayerMapSlot when an unlocked slot is clicked and passed to
    /// Application.LoadLevel by StartMatch, so it must name a scene the build can load.
    /// </summary>
    public string selectedMap; // The current map the user has selected
    //Gameobject reffrences
    public GameObject ZombiesCheck;
    /// <summary>
    /// Each option has a Check object shown while it is the current choice and a Button carrying
    /// MenuButton and Button components; game modes also have a Config object shown with their
    /// Check, and Lock objects are hidden in Awake once an option is unlocked.
    /// </summary>
    public GameObject ZombiesButton;

    public GameObject HumansCheck;
    public GameObject HumansLock;
    public GameObject HumansButton;

    public GameObject FindObjectCheck;
    public GameObject FindObjectButton;
    public GameObject FindObjectConfig;

    public GameObject WaveCheck;
    public GameObject WaveLock;
    public GameObject WaveButton;
    public GameObject WaveConfig;

    public GameObject KillNumberCheck;
    public GameObject KillNumberLock;
    public GameObject KillNumberButton;
    public GameObject KillNumberConfig;

    public GameObject TimeNumberCheck;
    public GameObject TimeNumberLock;
    public GameObject TimeNumberButton;
    public GameObject TimeNumberConfig;

    private bool WaveUnlocked;

    /// <summary>
    /// Avalible single player game modes 
    /// </summary>
    public enum SingleplayerGameModes
    {
        /// <summary>
        /// Declaration order fixes the ids SetGameMode casts from (0 find object, 1 wave, 2 kills,
        /// 3 time), and the member names are the strings saved to PlayerPrefs and compared in
        /// Awake, so reordering or renaming changes what is restored.
        /// </summary>
        SpFindObject, SpWave, SpKills, SpTime
    }
    /// <summary>
    /// Avalible single player enemys
    /// </summary>
    public enum SingleplayerEnemys
    {
        /// <summary>
        /// 0 is Zombies and 1 is Humans; the names become ConnectMenu.instance.enemyType, which
        /// Awake and SetGameMode compare against the literal "Zombies".
        /// </summary>
        Zombies, Humans
    }

    /// <summary>
    /// Unlocks all single player game modes
    /// </summary>
    public void UnlockAllMode()
    {
        // Sets only the Zombies-side mode flags; for other enemies Awake reads HTimeUnlocked,
        // HKillsUnlocked and HWaveUnlocked instead, while HumansUnlocked is shared by both paths.
        PlayerPrefs.SetInt("HumansUnlocked", 1);
        PlayerPrefs.SetInt("TimeUnlocked", 1);
        PlayerPrefs.SetInt("KillsUnlocked", 1);
        PlayerPrefs.SetInt("WaveUnlocked", 1);
    }

    /// <summary>
    /// Set up the menu correctly
    /// </summary>
    void Awake()
    {
        // Published first so map slot clicks can reach selectedMap through the static field.
        Instance = this;
        // Uses the enemy type ConnectMenu held before this Awake; SetEnemyType further down may
        // replace it, but the game-mode key is chosen from this earlier value: Zombies reads
        // LastSingleplayerGameMode, any other value the H-prefixed key.
        if (ConnectMenu.instance.enemyType == "Zombies")
        {
            // Without a saved mode, find-object mode is applied and every SetSelectedOnStart flag
            // keeps its inspector value.
            if (PlayerPrefs.HasKey("LastSingleplayerGameMode"))
            {
                // Each branch marks exactly one MenuButton as selected on start, matching the mode
                // id passed to SetGameMode.
                if (PlayerPrefs.GetString("LastSingleplayerGameMode") == "SpFindObject")
                {
                    FindObjectButton.GetComponent<MenuButton>().SetSelectedOnStart = true;
                    WaveButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    KillNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    TimeNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    SetGameMode(0);
                }
                else if (PlayerPrefs.GetString("LastSingleplayerGameMode") == "SpKills")
                {
                    FindObjectButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    KillNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = true;
                    WaveButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    TimeNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    SetGameMode(2);
                }
                else if (PlayerPrefs.GetString("LastSingleplayerGameMode") == "SpTime")
                {
                    FindObjectButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    KillNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    WaveButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    TimeNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = true;
                    SetGameMode(3);
                }
                else
                {
                    // Any other stored string lands here as wave mode, including SpWave itself or
                    // a number text such as "7" saved when SetGameMode was given an out-of-range
                    // id.
                    FindObjectButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    KillNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    WaveButton.GetComponent<MenuButton>().SetSelectedOnStart = true;
                    TimeNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    SetGameMode(1);
                }
            }
            else
            {
                SetGameMode(0);
            }
        }
        else
        {
            // Same restore as above for non-Zombies enemies, read from the H-prefixed key.
            if (PlayerPrefs.HasKey("HLastSingleplayerGameMode"))
            {
                if (PlayerPrefs.GetString("HLastSingleplayerGameMode") == "SpFindObject")
                {
                    FindObjectButton.GetComponent<MenuButton>().SetSelectedOnStart = true;
                    WaveButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    KillNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    TimeNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    SetGameMode(0);
                }
                else if (PlayerPrefs.GetString("HLastSingleplayerGameMode") == "SpKills")
                {
                    FindObjectButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    KillNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = true;
                    WaveButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    TimeNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    SetGameMode(2);
                }
                else if (PlayerPrefs.GetString("HLastSingleplayerGameMode") == "SpTime")
                {
                    FindObjectButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    KillNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    WaveButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    TimeNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = true;
                    SetGameMode(3);
                }
                else
                {
                    FindObjectButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    KillNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    WaveButton.GetComponent<MenuButton>().SetSelectedOnStart = true;
                    TimeNumberButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                    SetGameMode(1);
                }
            }
            else
            {
                SetGameMode(0);
            }
        }

        // This SetEnemyType call is the first in the scene, so it only arms the reload flag and
        // never reloads; any saved value other than Zombies selects Humans.
        if (PlayerPrefs.HasKey("LastSingleplayerEnemy"))
        {
            if (PlayerPrefs.GetString("LastSingleplayerEnemy") == "Zombies")
            {
                ZombiesButton.GetComponent<MenuButton>().SetSelectedOnStart = true;
                HumansButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                SetEnemyType(0);
            }
            else
            {
                ZombiesButton.GetComponent<MenuButton>().SetSelectedOnStart = false;
                HumansButton.GetComponent<MenuButton>().SetSelectedOnStart = true;
                SetEnemyType(1);
            }
        }
        else
        {
            // No saved enemy: Zombies is applied but neither button's SetSelectedOnStart is
            // changed.
            SetEnemyType(0);
        }

        // Now reads the enemy just set by SetEnemyType, so the unlock flags match the restored
        // enemy; GetInt returns 0 for a missing key, so on a first run every listed option stays
        // locked.
        if (ConnectMenu.instance.enemyType == "Zombies")
        {
            // A locked option has its MenuButton disabled and its Button made non-interactable;
            // the unlocked branch only hides the Lock object and leaves those components as the
            // scene set them.
            if (PlayerPrefs.GetInt("HumansUnlocked") == 0)
            {
                HumansButton.GetComponent<MenuButton>().enabled = false;
                HumansLock.SetActive(true);
                HumansButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                HumansLock.SetActive(false);
            }
            // The time, kills and wave Lock objects are only hidden here, never shown, so while
            // locked their visibility is whatever the scene set.
            if (PlayerPrefs.GetInt("TimeUnlocked") == 0)
            {
                TimeNumberButton.GetComponent<MenuButton>().enabled = false;
                TimeNumberButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                TimeNumberLock.SetActive(false);
            }
            if (PlayerPrefs.GetInt("KillsUnlocked") == 0)
            {
                KillNumberButton.GetComponent<MenuButton>().enabled = false;
                KillNumberButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                KillNumberLock.SetActive(false);
            }
            if (PlayerPrefs.GetInt("WaveUnlocked") == 0)
            {
                WaveButton.GetComponent<MenuButton>().enabled = false;
                WaveButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                WaveLock.SetActive(false);
            }
        }
        else
        {
            // HumansUnlocked is read without the H prefix on both paths; only the three mode flags
            // switch to H-prefixed keys.
            if (PlayerPrefs.GetInt("HumansUnlocked") == 0)
            {
                HumansButton.GetComponent<MenuButton>().enabled = false;
                HumansLock.SetActive(true);
                HumansButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                HumansLock.SetActive(false);
            }
            if (PlayerPrefs.GetInt("HTimeUnlocked") == 0)
            {
                TimeNumberButton.GetComponent<MenuButton>().enabled = false;
                TimeNumberButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                TimeNumberLock.SetActive(false);
            }
            if (PlayerPrefs.GetInt("HKillsUnlocked") == 0)
            {
                KillNumberButton.GetComponent<MenuButton>().enabled = false;
                KillNumberButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                KillNumberLock.SetActive(false);
            }
            if (PlayerPrefs.GetInt("HWaveUnlocked") == 0)
            {
                WaveButton.GetComponent<MenuButton>().enabled = false;
                WaveButton.GetComponent<Button>().interactable = false;
            }
            else
            {
                WaveLock.SetActive(false);
            }
        }
    }

    //Boolean for first time reload detection
    bool once = false;

    /// <summary>
    /// Sets the single player enemy type
    /// </summary>
    /// <param name="id"></param>
    public void SetEnemyType(int id)
    {
        // The cast accepts any int: ids other than 0 and 1 skip the switch, and their number text,
        // e.g. "5", is still stored as the enemy type.
        SingleplayerEnemys type = (SingleplayerEnemys)id;

        switch (type)
        {
            case SingleplayerEnemys.Humans:
                ZombiesCheck.SetActive(false);
                HumansCheck.SetActive(true);
                break;
            case SingleplayerEnemys.Zombies:
                ZombiesCheck.SetActive(true);
                HumansCheck.SetActive(false);
                break;
            default:
                break;
        }

        // Stored both for the running menu and in PlayerPrefs so the reloaded scene's Awake picks
        // it up.
        ConnectMenu.instance.enemyType = type.ToString();
        PlayerPrefs.SetString("LastSingleplayerEnemy", type.ToString());
        // The first call in a scene is Awake's restore and only sets the flag; every later call,
        // such as a button press, reloads the active scene so Awake rebuilds the menu with the new
        // enemy's mode and unlock keys.
        if (once)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            once = true;
        }
    }

    /// <summary>
    /// Sets the game mode and enables config objects for the incoming game
    /// </summary>
    /// <param name="id"></param>
    public void SetGameMode(int id)
    {
        // Same unchecked cast: an out-of-range id leaves every Check and Config as it was but
        // still saves its number text as the mode.
        SingleplayerGameModes type = (SingleplayerGameModes)id;

        switch (type)
        {
            // Each case shows the chosen mode's Check and Config and hides the other three pairs,
            // so exactly one config panel is visible afterwards.
            case SingleplayerGameModes.SpFindObject:
                FindObjectCheck.SetActive(true);
                FindObjectConfig.SetActive(true);

                WaveCheck.SetActive(false);
                WaveConfig.SetActive(false);

                KillNumberCheck.SetActive(false);
                KillNumberConfig.SetActive(false);

                TimeNumberCheck.SetActive(false);
                TimeNumberConfig.SetActive(false);
                break;
            case SingleplayerGameModes.SpWave:
                FindObjectCheck.SetActive(false);
                FindObjectConfig.SetActive(false);

                WaveCheck.SetActive(true);
                WaveConfig.SetActive(true);

                KillNumberCheck.SetActive(false);
                KillNumberConfig.SetActive(false);

                TimeNumberCheck.SetActive(false);
                TimeNumberConfig.SetActive(false);
                break;
            case SingleplayerGameModes.SpKills:
                FindObjectCheck.SetActive(false);
                FindObjectConfig.SetActive(false);

                WaveCheck.SetActive(false);
                WaveConfig.SetActive(false);

                KillNumberCheck.SetActive(true);
                KillNumberConfig.SetActive(true);

                TimeNumberCheck.SetActive(false);
                TimeNumberConfig.SetActive(false);
                break;
            case SingleplayerGameModes.SpTime:
                FindObjectCheck.SetActive(false);
                FindObjectConfig.SetActive(false);

                WaveCheck.SetActive(false);
                WaveConfig.SetActive(false);

                KillNumberCheck.SetActive(false);
                KillNumberConfig.SetActive(false);

                TimeNumberCheck.SetActive(true);
                TimeNumberConfig.SetActive(true);
                break;
            default:
                break;
        }

        // The save key follows the enemy type current at this call; during Awake's restore that is
        // still the value read at the top of Awake, so the mode is written back under the key it
        // was read from.
        ConnectMenu.instance.gameMode = type.ToString();
                if (ConnectMenu.instance.enemyType == "Zombies")
                {
                    PlayerPrefs.SetString("LastSingleplayerGameMode", type.ToString());
                }
                else
                {
                    PlayerPrefs.SetString("HLastSingleplayerGameMode", type.ToString());
                }
    }
    

    /// <summary>
    /// Load the selected map and start game
    /// </summary>
    public void StartMatch()
    {
        //Show loading object/popup
        Feedback.instance.m_loadingObject.SetActive(true);
        Feedback.ShowPopup("Loading...", 1000.0f);

        //Save loadout
        List<Weapon> oldLoadout = new List<Weapon>();
        // Each weapon is fetched back from GameResources.instance.GameWeapons by its index there;
        // IndexOf returns -1 for a weapon missing from that list, and the indexer then throws
        // before the map loads.
        foreach (Weapon weapon in ConnectMenu.instance.Loadout)
        {
            oldLoadout.Add(GameResources.instance.GameWeapons[GameResources.instance.GameWeapons.IndexOf(weapon)]);
        }
        // The player's chosen loadout is kept in oldLoadout because the match below starts with
        // the default one.
        ConnectMenu.instance.oldLoadout = oldLoadout;

        //Load default loadout
        ConnectMenu.instance.Loadout.Clear();
        // The default loadout is the first three entries of GameWeapons, so that list needs at
        // least three weapons.
        ConnectMenu.instance.Loadout.Add(GameResources.instance.GameWeapons[0]);
        ConnectMenu.instance.Loadout.Add(GameResources.instance.GameWeapons[1]);
        ConnectMenu.instance.Loadout.Add(GameResources.instance.GameWeapons[2]);


        // Loads the scene whose name a map slot click stored in selectedMap.
        Application.LoadLevel(selectedMap);
    }
}
