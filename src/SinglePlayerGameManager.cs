/*
 * Runs a single-player match as a singleton that turns itself off in Awake when a Photon room
 * exists. Start loads upgrade points from Save when one is present, locks the cursor, hands
 * AiSpawner a mode name and parameters chosen by ConnectMenu.gameMode, and for the find-object
 * mode spawns collectibles. EndGame starts IeEndGame, which does its work once behind the gameOver
 * flag: it plays a sound, writes unlocked maps or modes and best times to PlayerPrefs, and fills
 * in the SingleplayerWinScreen. Update handles Tab for the tab menu unless a buy menu is open, and
 * refreshes the object counter every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalvoMex.Utilities.Unity.Singleton;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class SinglePlayerGameManager :
Singleton<SinglePlayerGameManager>
{
    public Text unlockedMessage;
    public string nextMap;
	public bool wonGame;
    public GameObject healthRegenCountdown;
    public GameObject floatingDamageTextPrefab;
    public GameObject canvas;
    public Camera roomCam;
    public AudioListener roomAL;
    public GameObject settingsMenu;
    public GameObject buyMenu;
    public GameObject buyGunMenu;
    public GameObject weaponsAvailableGrid;
    public Text interactionText;
    public Text hpText;
    public Text grenadeCountText;
    public Text ammoText;
    public int killstreak;
    public double timeLastKill;
    [HideInInspector]
    public bool headshot;
    public string firstMapName = "SpEmpire";


    public AudioClip winSound;
    public AudioClip looseSound;

    public Text killingSpreeText;
    public Text expForKillText;
    public Text upgradePointsText;
    public GameObject winScreen;

    public GameObject timeText;

    public List<GameObject> activeCollectibleObjects;
    public GameObject[] collectibleObjects;
    public int numberOfCollectibleObjectsToSpawn;
    public Transform[] collectibleObjectsSpawnPoints;
    public int collectibleObjectsCollected;

    public bool gameOver;

    /// <summary>
    /// Backing field for upgradePoints. Its inspector default is the starting value unless Start
    /// replaces it from Save. Writing it directly skips the UI text and the popup.
    /// </summary>
    public int _upgradePoints = 1000;

    public Image VehicleCrosshair;
    public Image ReloadingSprite;

    public void Awake()
    {
        // Disabling the component in Awake also keeps Unity from calling Start and Update, so a
        // networked room never runs single-player setup.
        if (PhotonNetwork.room != null)
        {
            enabled = false;
            return;
        }
    }

    public int upgradePoints
    {
        get
        {
            return _upgradePoints;
        }

        set
        {
            // Only a gain shows the popup. For example, 1000 going to 1150 shows "+$150". A loss,
            // such as spending points, or an equal value only updates the label.
            if (value > _upgradePoints)
            {
                if (headshot)
                {
                    expForKillText.text = "+$" + (value - _upgradePoints) + "<color=red> HEADSHOT !!!</color>";
                    headshot = false;
                }
                else
                    expForKillText.text = "+$" + (value - _upgradePoints);

                expForKillText.gameObject.SetActive(true);
                // The timer counts unscaled time, so the popup still hides while Time.timeScale is
                // 0.
                StartCoroutine(WaitForSecondsRealtime(2, HideExpForKillPopup));
            }
            upgradePointsText.text = "Upgrade points: " + value;
            // This is stored last because the popup amount above is computed against the old
            // value.
            _upgradePoints = value;
        }
    }

    /// <summary>
    /// The sprite is assigned before the image is enabled, so the old crosshair never shows for a
    /// frame.
    /// </summary>
    public void ShowCrosshair(Sprite crosshairSprite)
    {
        VehicleCrosshair.sprite = crosshairSprite;
        VehicleCrosshair.enabled = true;
    }

    public void HideCrosshair()
    {
        VehicleCrosshair.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        if (Save.Instance)
           _upgradePoints = Save.Instance.upgradePoints;

		GameResources.instance.CursorLocked = true;
        // Going through the setter writes the label. Because the value equals the field, no popup
        // appears.
        upgradePoints = _upgradePoints;

        // A gameMode string that matches no case leaves AiSpawner without a mode.
        switch (ConnectMenu.instance.gameMode)
        {
            case "SpFindObject":
                // The mode names AiSpawner receives differ from the gameMode keys; for example
                // "SpFindObject" becomes "SpFind Object".
                Singleton<AiSpawner>.Instance.SetGameMode("SpFind Object", new Dictionary<string, string> { { "MaxAi", ConnectMenu.instance.maxAi.ToString() }, { "EnemyType", ConnectMenu.instance.enemyType } });
                

               

                // With a Save present, progress resumes from it: collected is total minus
                // remaining. For example, a total of 5 with 3 remaining gives collected 2 and the
                // text "Object#: 2/5".
                if (Save.Instance)
                {
                    numberOfCollectibleObjectsToSpawn = Save.Instance.numberOfCollectibleObjectsToSpawn;
                    Singleton<AiSpawner>.Instance.findObjectModeUI.SetActive(true);
                    Singleton<AiSpawner>.Instance.findObjectModeUI.transform.GetChild(1).GetComponent<Text>().text = "Find " + Save.Instance.remainingObjects + " Objects Hidded In Map To Complete Mission.";
                    Singleton<AiSpawner>.Instance.objectsRemainingText.text = "Object#: " + (numberOfCollectibleObjectsToSpawn - Save.Instance.remainingObjects) + "/" + numberOfCollectibleObjectsToSpawn;
                    collectibleObjectsCollected = numberOfCollectibleObjectsToSpawn - Save.Instance.remainingObjects;
                }
                else
                {
                    numberOfCollectibleObjectsToSpawn = ConnectMenu.instance.objectsToFind;
                    Singleton<AiSpawner>.Instance.findObjectModeUI.SetActive(true);
                    Singleton<AiSpawner>.Instance.findObjectModeUI.transform.GetChild(1).GetComponent<Text>().text = "Find " + numberOfCollectibleObjectsToSpawn + " Objects Hidded In Map To Complete Mission.";
                    Singleton<AiSpawner>.Instance.objectsRemainingText.text = "Object#: 0" + "/" + numberOfCollectibleObjectsToSpawn;
                }
                // This has to run after the counts above are set, because the spawn count depends
                // on collectibleObjectsCollected.
                SpawnCollectibleObjects();
                break;

            case "SpKills":
                Singleton<AiSpawner>.Instance.SetGameMode("SpKill a number of zombies", new Dictionary<string, string> { { "MaxAi", ConnectMenu.instance.maxAi.ToString() }, { "EnemyType", ConnectMenu.instance.enemyType }, { "AiToKill", ConnectMenu.instance.zombiesToKill.ToString() } });
                break;

            case "SpTime":
                // The match time is multiplied by 60 before it is passed, so a MatchTime of 5 is
                // sent as "300".
                Singleton<AiSpawner>.Instance.SetGameMode("SpTime", new Dictionary<string, string> { { "MaxAi", ConnectMenu.instance.maxAi.ToString() }, { "EnemyType", ConnectMenu.instance.enemyType }, { "Match time", (ConnectMenu.instance.MatchTime * 60).ToString() } });
                break;

            case "SpWave":
                Singleton<AiSpawner>.Instance.SetGameMode("SpWave", new Dictionary<string, string> { { "MaxAi", ConnectMenu.instance.maxAi.ToString() }, { "EnemyType", ConnectMenu.instance.enemyType } });
                break;
        }
    }

    /// <summary>
    /// Only a last-map win starts this. It waits 10 scaled seconds, then calls DisConn on the win
    /// screen.
    /// </summary>
    IEnumerator LeaveGame ()
    {
        yield return new WaitForSeconds(10);
        Singleton<SingleplayerWinScreen>.Instance.DisConn();
    }

    /// <summary>
    /// wonGame and the weapons grid are changed before the gameOver check, so a repeated call still
    /// overwrites wonGame even though the rest of the body is skipped.
    /// </summary>
    IEnumerator IeEndGame(bool Won)
	{
		wonGame = Won;

		weaponsAvailableGrid.SetActive(false);

		// This guard makes the sounds, PlayerPrefs writes and win screen setup happen once per
		// match.
		if (!gameOver)
        {
            if (Won)
            {
				
                    

				Audio.instance.PlaySound(winSound, 1f, transform.position);
                // The empty catch swallows any exception from the vehicle lookup, so ending the
                // game continues even if it fails.
                try
                {
                    if (VehicleDetector.instance.CurrentVehicle)
                        VehicleDetector.instance.CurrentVehicle.SendMessage("ExitVehicle");
                }
                catch { }
                // Appends nextMap and a ';' to a semicolon-separated list keyed by enemyType +
                // gameMode + "UnlockedMaps". For example, with "Zombies" and "SpKills" the key is
                // "ZombiesSpKillsUnlockedMaps", and "A;" becomes "A;B;". Winning the same map
                // again appends it again.
                if (!string.IsNullOrEmpty(nextMap))
                    PlayerPrefs.SetString(ConnectMenu.instance.enemyType + ConnectMenu.instance.gameMode + "UnlockedMaps", PlayerPrefs.GetString(ConnectMenu.instance.enemyType + ConnectMenu.instance.gameMode + "UnlockedMaps") + nextMap + ";");

                else
                {
                    // No nextMap means the last map of the mode was won. The check reads the
                    // enemyType + "UnlockedGameModes" list, but the unlock is written as a
                    // separate int flag whose name depends on whether enemyType is "Zombies".
                    switch (ConnectMenu.instance.gameMode)
                    {
                        case "SpFindObject":

                            if (!PlayerPrefs.GetString(ConnectMenu.instance.enemyType + "UnlockedGameModes").Split(";".ToCharArray()).ToList().Contains("SpKill a number of zombies"))
                            {
                                if (ConnectMenu.instance.enemyType == "Zombies")
                                    PlayerPrefs.SetInt("KillsUnlocked", 1);
                                else
                                    PlayerPrefs.SetInt("HKillsUnlocked", 1);

                                unlockedMessage.gameObject.SetActive(true);
                                unlockedMessage.text = "Congratulations you have completed every map for find object mode and have unlocked the number survival mode!";
                            }
                            break;

                        case "SpKills":

                            if (!PlayerPrefs.GetString(ConnectMenu.instance.enemyType + "UnlockedGameModes").Split(";".ToCharArray()).ToList().Contains("SpTime"))
								{
                                if (ConnectMenu.instance.enemyType == "Zombies")
                                    PlayerPrefs.SetInt("TimeUnlocked", 1);
                                else
                                    PlayerPrefs.SetInt("HTimeUnlocked", 1);
                                
									unlockedMessage.gameObject.SetActive (true);
									unlockedMessage.text = "Congratulations you have completed every map for the number survival mode and have unlocked the time survival mode!";

                                }
                            
                            
                            break;

                        case "SpTime":

                            if (!PlayerPrefs.GetString(ConnectMenu.instance.enemyType + "UnlockedGameModes").Split(";".ToCharArray()).ToList().Contains("SpWave"))
                                {
                                if (ConnectMenu.instance.enemyType == "Zombies")
                                    PlayerPrefs.SetInt("WaveUnlocked", 1);
                                else
                                    PlayerPrefs.SetInt("HWaveUnlocked", 1);
                                
                                unlockedMessage.gameObject.SetActive(true);
                                unlockedMessage.text = "Congratulations you have completed every map for the time survival mode and have unlocked the wave survival mode!";

                                }
                            break;

                        case "SpWave":

                            // The wave case checks a single HumansUnlocked flag whatever the enemy
                            // type.
                            if (PlayerPrefs.GetInt("HumansUnlocked") == 0)
                                {
                                PlayerPrefs.SetInt("HumansUnlocked", 1);
                                unlockedMessage.gameObject.SetActive(true);
                                unlockedMessage.text = "Congratulations you have completed every map for every mode of the zombie vs human enemy type!";
                                }
                            break;
                    }
                    // Only last-map wins reach this call.
                    StartCoroutine(LeaveGame());
                }
            }

            else
                Audio.instance.PlaySound(looseSound, 1f, transform.position);


            gameOver = true;

            // A loss switches to the room camera, and a win destroys the live AI. Destroy is
            // deferred to the end of the frame, so aiAlive still holds them when kills are counted
            // below.
            if (!wonGame)
                roomCam.enabled = true;
            else
            {
                foreach (GameObject r in Singleton<AiSpawner>.Instance.aiAlive)
                {
                    Destroy(r);
                }
            }

            winScreen.SetActive(true);

            Singleton<tabmenusp>.Instance.gameObject.SetActive(false);


            // This stays 0 for SpTime and any other mode, which hides the best-time text further
            // down.
            int bestTime = 0;


            switch (ConnectMenu.instance.gameMode)
            {
                case "SpFindObject":
                    if (PlayerPrefs.HasKey("SpFind Object best time"))
                    {
                        // Elapsed time is the seconds from DateTime.MinValue to now minus refTime,
                        // so refTime must be kept on that same scale. The int cast truncates
                        // before CeilToInt, so 125.8 s becomes 125. The stored best is replaced
                        // only when it is strictly larger, so lower is better. This runs on losses
                        // as well as wins.
                        if (PlayerPrefs.GetInt("SpFind Object best time") > Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime)))
                        {
                            PlayerPrefs.SetInt("SpFind Object best time", Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime)));
                            bestTime = Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime));
                        }
                        else
                        {
                            bestTime = PlayerPrefs.GetInt("SpFind Object best time");
                        }
                    }
                    else
                    {
                        bestTime = Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime));
                        PlayerPrefs.SetInt("SpFind Object best time", Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime)));
                    }
                    break;
                case "SpKills":
                    // Same record logic as the find-object case, under this mode's own key.
                    if (PlayerPrefs.HasKey("SpKill a number of zombies best time"))
                    {
                        if (PlayerPrefs.GetInt("SpKill a number of zombies best time") > Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime)))
                        {
                            bestTime = Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime));
                            PlayerPrefs.SetInt("SpKill a number of zombies best time", Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime)));
                        }
                        else
                        {
                            bestTime = PlayerPrefs.GetInt("SpKill a number of zombies best time");
                        }
                    }
                    else
                    {
                        bestTime = Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime));
                        PlayerPrefs.SetInt("SpKill a number of zombies best time", Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime)));
                    }
                    break;
                case "SpWave":
                    // Same record logic again, under the wave key.
                    if (PlayerPrefs.HasKey("SpWave best time"))
                    {
                        if (PlayerPrefs.GetInt("SpWave best time") > Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime)))
                        {
                            bestTime = Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime));
                            PlayerPrefs.SetInt("SpWave best time", Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime)));
                        }
                        else
                        {
                            bestTime = PlayerPrefs.GetInt("SpWave best time");
                        }
                    }
                    else
                    {
                        bestTime = Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime));
                        PlayerPrefs.SetInt("SpWave best time", Mathf.CeilToInt((int)(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton<AiSpawner>.Instance.refTime)));
                    }
                    break;
            }

            if (bestTime == 0)
            {
                Singleton<SingleplayerWinScreen>.Instance.bestTimeText.SetActive(false);
            }
            else
            {

                // For example, 125 gives 2 minutes and 5 seconds, shown as "02:05". Minutes wrap
                // at 60, so 3725 also shows "02:05".
                int seconds = Mathf.FloorToInt(bestTime % 60);
                int minutes = Mathf.FloorToInt((bestTime / 60) % 60);

                Singleton<SingleplayerWinScreen>.Instance.bestTimeText.GetComponent<Text>().text = "Your best time: " + string.Format("{0:00}:{1:00}", minutes, seconds);
            }

            // Kills are taken as spawned minus still alive.
            Singleton<SingleplayerWinScreen>.Instance.killsText.GetComponent<Text>().text = "Kills: " + (Singleton<AiSpawner>.Instance.aiSpawned - Singleton<AiSpawner>.Instance.aiAlive.Count);

            // Disabling AiSpawner stops its Unity callbacks. The cursor is unlocked so the win
            // screen can be used.
            Singleton<AiSpawner>.Instance.enabled = false;

			GameResources.instance.CursorLocked = false;
            if (Won)
            {
                Singleton<SingleplayerWinScreen>.Instance.winIon.SetActive(true);
                Singleton<SingleplayerWinScreen>.Instance.looseIcon.SetActive(false);
            }
            else
            {
                Singleton<SingleplayerWinScreen>.Instance.winIon.SetActive(false);
                Singleton<SingleplayerWinScreen>.Instance.looseIcon.SetActive(true);
            }

            Singleton<SingleplayerWinScreen>.Instance.gameObject.SetActive(true);

            // A last-map win waits 10 seconds and then runs the tab menu's in-game disconnect.
            if (string.IsNullOrEmpty(nextMap) && Won)
            {
                yield return new WaitForSeconds(10f);
                StartCoroutine(Singleton<tabmenusp>.Instance._IngameDisconnect());


            }
            yield return new WaitForEndOfFrame();
        }
    }

	/// <summary>
	/// Gives callers a plain method to call. Each call starts a new coroutine, and the gameOver
	/// flag keeps repeats from redoing the work.
	/// </summary>
	public void EndGame(bool Won)
	{
		StartCoroutine (IeEndGame (Won));
	}
  
    public void Restart()
    {
        Feedback.ClosePopup();
        ConnectMenu.instance.isRoomRestarting = true;
        // The current wave is recorded in lastSpMatchDetail before the scene reloads.
        ConnectMenu.instance.lastSpMatchDetail.Add("CurrentWave", Singleton<AiSpawner>.Instance.currentWave.ToString());
        Feedback.ShowPopup("Loading...", 10f);
        // LoadScene finishes on a later frame, so resetting timeScale after the call still applies
        // to the reloaded scene.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Time.timeScale = 1f;


    }

    /// <summary>
    /// With a Save present, the collected count is subtracted for the loop so only the remaining
    /// objects spawn, then added back afterwards so the counter keeps the full total. For example,
    /// a total of 5 with 2 collected spawns 3 and restores 5.
    /// </summary>
    public void SpawnCollectibleObjects()
    {
        if(Save.Instance)
        {
            numberOfCollectibleObjectsToSpawn -= collectibleObjectsCollected;
        }

        // Each object needs its own point. An equal count is allowed, but more objects than points
        // could never find a free point, so it aborts.
        if (numberOfCollectibleObjectsToSpawn > collectibleObjectsSpawnPoints.Length)
        {
            Debug.LogError("There are less spawn points for collectible objects then the amount of collectible objects to spawn aborting...");
            return;
        }


        for (int i = 0; i < numberOfCollectibleObjectsToSpawn; i++)
        {
            // This first pick and check are overwritten, because the do-loop below always draws
            // again.
            var randomSpawnPoint = collectibleObjectsSpawnPoints[Random.Range(0, collectibleObjectsSpawnPoints.Length)];
            var shouldReRollTheRandomSpawnPoint = false;

            foreach (var activeCollectibleObject in activeCollectibleObjects)
            {
                if (activeCollectibleObject.transform.position == randomSpawnPoint.transform.position)
                {
                    shouldReRollTheRandomSpawnPoint = true;
                    break;
                }
            }

            // Draws until the point's position matches no active collectible. Vector3 == is an
            // approximate comparison. With an empty list the flag stays false from the check above
            // and the loop runs once.
            do
            {
                randomSpawnPoint = collectibleObjectsSpawnPoints[Random.Range(0, collectibleObjectsSpawnPoints.Length)];

                foreach (var activeCollectibleObject in activeCollectibleObjects)
                {
                    if (activeCollectibleObject.transform.position == randomSpawnPoint.transform.position)
                    {
                        shouldReRollTheRandomSpawnPoint = true;
                        break;
                    }
                    else
                        shouldReRollTheRandomSpawnPoint = false;
                }
            } while (shouldReRollTheRandomSpawnPoint);

            // A random prefab is placed with identity rotation. Adding it to the list makes later
            // iterations avoid its point.
            GameObject newCollectibleObject = Instantiate(collectibleObjects[Random.Range(0, collectibleObjects.Length)], randomSpawnPoint.position, Quaternion.identity);
            activeCollectibleObjects.Add(newCollectibleObject);
        }

        if (Save.Instance)
        {
            numberOfCollectibleObjectsToSpawn += collectibleObjectsCollected;
        }
    }

    /// <summary>
    /// Set at the end of each Update, so Tab handling uses the buy-menu state from the previous
    /// frame.
    /// </summary>
    private bool blockMe;

    // Update is called once per frame
    public void Update()
    {
        if (!blockMe)
        {
            // Tab opens the tab menu only while settings and the win screen are hidden and the
            // game is not over. The "ImZombie" type skips the buy-menu check.
            if (CFInput.GetKeyDown(KeyCode.Tab) && !settingsMenu.activeInHierarchy && !winScreen.activeInHierarchy && !Singleton<SinglePlayerGameManager>.Instance.gameOver)
            {
                if (ConnectMenu.instance.enemyType != "ImZombie")
                {
                    if (!MultiplayerBuyGunMenu.Instance.buyMenu.activeInHierarchy && !MultiplayerBuyAmmoAndHp.Instance.buyMenu.activeInHierarchy)
                    {
                        weaponsAvailableGrid.SetActive(false);
                        Singleton<tabmenusp>.Instance.Show();
                    }
                }
                else
                {
                    weaponsAvailableGrid.SetActive(false);
                    Singleton<tabmenusp>.Instance.Show();
                }

            }
            else if (CFInput.GetKeyDown(KeyCode.Tab) && settingsMenu.activeInHierarchy)
            {
                Singleton<tabmenusp>.Instance.gameObject.SetActive(true);
                settingsMenu.gameObject.SetActive(false);
            }
        }

        // This is rewritten every frame, so the counter tracks collectibleObjectsCollected as it
        // changes.
        Singleton<AiSpawner>.Instance.objectsRemainingText.text = "Object#: " + (collectibleObjectsCollected) + "/" + numberOfCollectibleObjectsToSpawn;

        // Null checks on each instance and menu keep this safe when a buy-menu singleton or its
        // menu is missing.
        if ((MultiplayerBuyGunMenu.Instance && MultiplayerBuyGunMenu.Instance.buyMenu && MultiplayerBuyGunMenu.Instance.buyMenu.activeInHierarchy) || (MultiplayerBuyAmmoAndHp.Instance && MultiplayerBuyAmmoAndHp.Instance.buyMenu && MultiplayerBuyAmmoAndHp.Instance.buyMenu.activeInHierarchy))
        {
            blockMe = true;
        }
        else
        {
            blockMe = false;
        }
    }

    void HideExpForKillPopup()
    {
        expForKillText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts whole real-time seconds, so 2.5 makes three one-second waits. Zero or a negative
    /// value runs the callback on the first step without waiting, and a null callback throws when
    /// invoked. It uses unscaled time and is static, so any MonoBehaviour can start it.
    /// </summary>
    public static IEnumerator WaitForSecondsRealtime(float seconds, System.Action callback)
    {

        int iTemp = 0;
        while (iTemp < seconds)
        {
            yield return new WaitForSecondsRealtime(1);
            iTemp++;
        }
        callback();
    }
}
