/*
 * Runs one multiplayer room session on Photon. Awake reads the round length and game mode from the
 * room's custom properties and resets the local player's team, kills and deaths. The master client
 * also publishes a shared round start time ("RefTime") and both team scores. FixedUpdate turns
 * PhotonNetwork.time minus that start time into the round clock, decides the result when it runs
 * out, and starts Restart, which resets the properties and respawns the player. On the master
 * client, Update keeps bots topped up through SpawnBot, and every client publishes its ping
 * periodically. OnGUI draws the timer, scores and pause window, and leaving the room or
 * disconnecting fades the screen and loads the "Main" scene.
 */
using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class RoomMultiplayerMenu : Photon.MonoBehaviour
{
	public GameObject buyMenu;
	public GameObject buyGunMenu;

	public AudioClip waveMultiplayerLoseSound;
	

	/// <summary>
	/// Set first thing in Awake, even when no room exists, so other components and the RPC handler
	/// can reach this menu.
	/// </summary>
	public static RoomMultiplayerMenu instance;

	public GameObject rankUpText;
	public Text expText;

	public GUISkin guiSkin;

	public GameObject playerPrefab;

	public GameObject playerPrefabTwo;

	public Texture2D blackScreen;

	/// <summary>
	/// Starts true after Awake. Update keeps enableHelper active exactly while this is false, and
	/// OnGUI shows the pause window while it is true.
	/// </summary>
	[HideInInspector]
	public bool isPaused;

	/// <summary>
	/// Found by the "EnableHelper" tag in Awake, so the scene must contain an object with that tag.
	/// </summary>
	private GameObject enableHelper;
	public GameObject roomCamera;
	public GameObject Playerfind;

	public Text ammoText;
	public Text healthText;
	public GameObject weaponsAvailableGrid;

	/// <summary>
	/// Chooses the tab in the pause window: true shows the player list, false shows the controls.
	/// </summary>
	private bool playerList;
	private Resolution[] resolutions;
	private string[] QualityNames;
	private Vector2 scroll;
	private Vector2 scroll2;
	private Vector2 scroll3;
	private int once = 0;
	/// <summary>
	/// The local player's networked avatar. Null means the player has not spawned yet, or the
	/// avatar was destroyed in Restart.
	/// </summary>
	public GameObject Player;

	/// <summary>
	/// Refreshed from the current room name on every OnGUI pass that gets past the guiEnabled
	/// check.
	/// </summary>
	public static string roomName = "";

	/// <summary>
	/// Holds a team's display name, which Awake overwrites, and the spawn points used for that
	/// side.
	/// </summary>
	[System.Serializable]
	public class AllTeams
	{
		public string teamName;
		public List<Transform> spawnPoints;
	}

	/// <summary>
	/// LoadMap sets this to 1, which makes FadeScreen start drawing the black loading overlay.
	/// </summary>
	private int fadeDir;
	/// <summary>
	/// Alpha of the loading overlay, kept between 0 and 1.
	/// </summary>
	private float fadeValue;

	/// <summary>
	/// Seconds between "Ping" property publications in Update.
	/// </summary>
	private float updateRate = 5;
	private float nextUpdateTime = 0;

	/// <summary>
	/// Round length in minutes, read from the "RoundDuration" room property, which must hold an
	/// int.
	/// </summary>
	private int roundDuration;

	/// <summary>
	/// PhotonNetwork.time at the moment the current round started. The master client writes it to
	/// the "RefTime" room property so all clients count down from the same point.
	/// </summary>
	public float referenceTime;
	/// <summary>
	/// Seconds left in the round, or seconds elapsed in Survival, formatted by OnGUI.
	/// </summary>
	private float currentRoundTime;

	[HideInInspector]
	public string gameMode;

	public AllTeams team_1;
	public AllTeams team_2;

	[HideInInspector]
	public Color team_1_Color = Color.yellow;
	[HideInInspector]
	public Color team_2_Color = Color.red;

	/// <summary>
	/// Index into resolutions that the P key and the fullscreen resolution buttons apply. Awake
	/// resets it to the middle entry.
	/// </summary>
	private int resolutionIndex = 3;

	[HideInInspector]
    public bool roundEnded = false;

    private int SuperWeapons = 0;

    /// <summary>
    /// Copied from the "Team1Score" and "Team2Score" room properties on every FixedUpdate, so local
    /// writes are overwritten.
    /// </summary>
    public int team1Score = 0;
	public int team2Score = 0;
	
	
	/// <summary>
	/// Recounted each time the TDM player list is drawn. The join buttons use these counts to
	/// disable the larger team.
	/// </summary>
	public static int teamnumb1 = 0;
	public static int teamnumb2 = 0;

	public static string globalplayername;

	/// <summary>
	/// Rebuilt and sorted by kills in FixedUpdate. The player list and the leading-player display
	/// both read it.
	/// </summary>
	private List<PhotonPlayer> allPlayers = new List<PhotonPlayer>();
	private List<Transform> allSpawnPoints = new List<Transform>();

	/// <summary>
	/// Name of the first player in allPlayers after sorting, that is, the one with the most kills.
	/// </summary>
	[HideInInspector]
	public string leadingPlayer;

	/// <summary>
	/// Number of bots this client has placed. SpawnBot compares it with the cap to decide whether
	/// to wait before placing a bot.
	/// </summary>
	private int aiSpawned = 0;

	/// <summary>
	/// While false, OnGUI only updates the IngameInterface texts and returns before drawing any
	/// immediate-mode GUI.
	/// </summary>
	private bool guiEnabled;



	/// <summary>
	/// Bot prefabs, instantiated through PhotonNetwork by name, so each prefab must be loadable by
	/// that name.
	/// </summary>
	public List<GameObject> aiPool = new List<GameObject>();

	/// <summary>
	/// Bot spawn points for every mode except YouVsBots, which uses team_2's spawn points instead.
	/// </summary>
	public List<Transform> aiSpawnPoints = new List<Transform>();

	/// <summary>
	/// Player spawn points used in Survival, whichever team the player picks.
	/// </summary>
	public List<Transform> WaveZombiesSpawnPoints;

	/// <summary>
	/// Upper cap on bots in YouVsBots. The effective limit is the smaller of this and maxAi times
	/// the room's player count.
	/// </summary>
	public int limitAiInYouVsBots = 25;

	/// <summary>
	/// Mouse sensitivity shared through a static field. Start loads it from PlayerPrefs "sens", and
	/// the pause menu changes it in steps of 0.1.
	/// </summary>
	public static float sens = 2.8f;
	
	/// <summary>
	/// Room name with the [WEP01]..[WEP10] tags removed, rebuilt on each pause-window draw for the
	/// window title.
	/// </summary>
	public string servnamefix = string.Empty;
	
	/// <summary>
	/// Sends the sender's network time along so each receiver can tell how long ago the game over
	/// happened. The RPC is buffered, so players who join later also receive it.
	/// </summary>
	public void GameOver()
	{
		
		photonView.RPC("GameOverRMM", PhotonTargets.AllBufferedViaServer, PhotonNetwork.time);
	}
	[PunRPC]
	public void GameOverRMM(double time)
	{
		if (PhotonNetwork.time <= time + 10)
		{
			instance.roomCamera.SetActive(true);
			if (!roundEnded)
			{
				if (PhotonNetwork.isMasterClient)
				{

					// Only the master client destroys the networked zombie players, so each one is
					// destroyed once for everyone.
					foreach (GameObject zombie in WaveZombieSpectatorManager.instance.players)
					{
						PhotonNetwork.Destroy(zombie);
					}
				}
				// Ragdolls with a PhotonView are networked, so only the master removes them.
				// Ragdolls without one exist only locally, so every client destroys its own
				// copies.
				foreach (RagdollController ragdoll in FindObjectsOfType<RagdollController>())
				{
					if (ragdoll.gameObject.GetPhotonView())
					{
						if (PhotonNetwork.isMasterClient)
						{
							PhotonNetwork.Destroy(ragdoll.transform.root.gameObject);
						}
					}
					else
					{
						Destroy(ragdoll.transform.root.gameObject);
					}
				}
				GetComponent<AudioSource>().Stop();
				roundEnded = true;
				WaveZombieSpectatorManager.instance.players.Clear();
				MultiplayerWaveManager.instance.aiAlive.Clear();
				IngameInterface.instance.deathUIText.gameObject.SetActive(false);
				WaveHumanSpectatorManager.instance.happendAtleastOnce = false;
				IngameInterface.instance.restartTimer.time = 10- (int)(PhotonNetwork.time-time );
				StartCoroutine (Restart (10-(int)(PhotonNetwork.time-time )));
				Audio.instance.PlaySound(waveMultiplayerLoseSound,1,transform.position);
				if (MultiplayerBuyAmmoAndHp.Instance)
				{
					MultiplayerBuyAmmoAndHp.Instance.HideMenu ();
				} 
				if (MultiplayerBuyGunMenu.Instance)
				{
					MultiplayerBuyGunMenu.Instance.HideMenu ();
				} 
				GameResources.instance.CursorLocked = false;
				IngameInterface.instance.SetScreen(4);
				// Each client that processes this game over counts it as a loss for its own
				// account.
				Authentication.instance.MyAccount.gamesLost++;

			}
		}

	}

	/// <summary>
	/// Returns true when the named team already has more players than the other, for example 3
	/// against 2 when asking about team 1. Equal counts return false. Players on neither team, such
	/// as Spectators, count toward neither side. YouVsBots always returns false, so that mode never
	/// reports an imbalance.
	/// </summary>
	public bool IsDisbalanced(string teamName)
	{
		int team1count = 0;
		int team2count = 0;
		int AllPlayerCount = 0;
		for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
		{
			if ((string)PhotonNetwork.playerList[i].customProperties["TeamName"] == team_1.teamName)
			{
				team1count++;
			}
			else if ((string)PhotonNetwork.playerList[i].customProperties["TeamName"] == team_2.teamName)
			{
				team2count++;
			}
			AllPlayerCount++;
		}
		if (PhotonNetwork.room.customProperties["GameMode"].ToString() == "YouVsBots") return false;
		if (teamName == team_1.teamName)
		{
			if (team1count > team2count)
				return true;
			else return false;
		}
		else
		{
			if (team2count > team1count)
				return true;
			else return false;
		}
	}

	/// <summary>
	/// Comparer for List.Sort that puts higher kill counts first. For example, A with 5 kills and B
	/// with 8 gives 3, so B sorts ahead. If either player has no "Kills" property yet, the two are
	/// treated as equal.
	/// </summary>
	private static int SortPlayers(PhotonPlayer A, PhotonPlayer B)
	{
		if (B.customProperties["Kills"] != null && A.customProperties["Kills"] != null)
		{
			return (int)B.customProperties["Kills"] - (int)A.customProperties["Kills"];
		}

		return 0;
	}

	/// <summary>
	/// Runs after Awake, and only when Awake left the component enabled. It picks which HUD score
	/// panel to show for the mode, lets the master make the room visible again, and counts the
	/// match in the stored games-played total.
	/// </summary>
	void Start()
	{
		if (PlayerPrefs.HasKey("sens"))
		{
			sens = PlayerPrefs.GetFloat("sens");
		}
		ConnectMenu.playedGameOnce = 1;
		if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
		{
			IngameInterface.instance.Scores.SetActive(true);
		}
		else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM" || (string)PhotonNetwork.room.customProperties["GameMode"] == "Survival" || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
		{
			IngameInterface.instance.ScoresDM.SetActive(true);
		}
		IngameInterface.instance.ScoreBoard.TeamAName.text = team_1.teamName;
		IngameInterface.instance.ScoreBoard.TeamBName.text = team_2.teamName;
		if (PhotonNetwork.isMasterClient)
		{
			PhotonNetwork.room.visible = true;
		}
		Authentication.instance.MyAccount._gamesPlayed++;
		PlayerPrefs.SetInt("GamesPlayed", Authentication.instance.MyAccount._gamesPlayed);
	}

	void Awake()
	{
		instance = this;

		// Outside a room there are no room properties to read, so the component disables itself.
		// Unity then never calls its Start, Update, FixedUpdate or OnGUI.
		if (PhotonNetwork.room == null)
		{
			enabled = false;
			return;
		}

		// Resumes Photon message dispatch, which LoadMap pauses during scene switches.
		PhotonNetwork.isMessageQueueRunning = true;

		isPaused = true;

		resolutions = Screen.resolutions;
		resolutionIndex = (resolutions.Length - 1) / 2;
		QualityNames = QualitySettings.names;

		playerList = true;

		enableHelper = GameObject.FindWithTag("EnableHelper").gameObject;
		
		team_1.teamName = "SWAT";
		team_2.teamName = "Mercenary";

		team_1_Color = Color.yellow;
		team_2_Color = Color.red;

		// The casts require "RoundDuration" to be an int and "GameMode" to be a string in the room
		// properties.
		roundDuration = (int)PhotonNetwork.room.customProperties["RoundDuration"];
		gameMode = (string)PhotonNetwork.room.customProperties["GameMode"];

		// Every player enters as a spectator with zero kills and deaths. The player list and menu
		// buttons cast these values, so they must exist before anything draws.
		PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "TeamName", "Spectators" } });
		PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "Kills", 0 } });
		PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "Deaths", 0 } });

		// The master defines the round start. Other clients adopt the published "RefTime", which
		// must be stored as a float for the cast to work.
		if (PhotonNetwork.isMasterClient)
		{
			referenceTime = (float)PhotonNetwork.time;
			PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "RefTime", referenceTime } });
			PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "Team1Score", 0 } });
			PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "Team2Score", 0 } });
		}
		else
		{
			referenceTime = (float)PhotonNetwork.room.customProperties["RefTime"];
		}

        // Merges both teams' spawn points, team_1 first. Modes other than TDM, YouVsBots and
        // Survival spawn from this combined list.
        allSpawnPoints.Clear();

        foreach (Transform spawnPoint in team_1.spawnPoints)
		{
            allSpawnPoints.Add(spawnPoint);
        }

		foreach (Transform spawnPoint in team_2.spawnPoints)
		{
            allSpawnPoints.Add(spawnPoint);
        }
		
		StartCoroutine(WaitBeforeCheck());
	}

	private bool delayAction = true;

	/// <summary>
	/// Keeps FixedUpdate from evaluating the round clock during the first 0.3 seconds after Awake.
	/// </summary>
	IEnumerator WaitBeforeCheck()
	{
		delayAction = true;
		yield return new WaitForSeconds(0.3f);
		delayAction = false;
	}

	/// <summary>
	/// Instantiates a random bot prefab over the network at y = -1000 and deactivates it. It adds
	/// the bot to aiAlive before the first yield, so the count Update checks rises during the same
	/// frame. In YouVsBots the cap is min(limitAiInYouVsBots, maxAi × players). For example, maxAi
	/// 10 with 2 players gives 20, which is below 25, so the cap is 20; with 4 players it would be
	/// 40, so the cap is 25. Once aiSpawned reaches the cap, each new bot waits timeBetweenAiSpawns
	/// seconds before it is placed.
	/// </summary>
	private IEnumerator SpawnBot()
	{
		// A System.Random seeded with the current millisecond (0–999) picks the prefab index,
		// which stays within 0 to aiPool.Count − 1.
		int aiToSpawn = new System.Random(System.DateTime.Now.Millisecond).Next(0, aiPool.Count);
		GameObject go = PhotonNetwork.Instantiate(aiPool[aiToSpawn].name, new Vector3(0, -1000, 0), Quaternion.identity, 0);
		go.SetActive(false);
		MultiplayerWaveManager.instance.aiAlive.Add(go);
		if (PhotonNetwork.room.customProperties["GameMode"].ToString() == "YouVsBots")
		{
			int sp = UnityEngine.Random.Range(0, instance.team_2.spawnPoints.Count);

			int limit;
			if (limitAiInYouVsBots >= ConnectMenu.instance.maxAi * PhotonNetwork.room.playerCount)
			{
				limit = ConnectMenu.instance.maxAi * PhotonNetwork.room.playerCount;
			}
			else limit = limitAiInYouVsBots;

			

			if (aiSpawned >= limit)
			{
				yield return new WaitForSeconds(timeBetweenAiSpawns);
			}
			go.transform.position = instance.team_2.spawnPoints[sp].position;
        }
		else
		{
			int sp = UnityEngine.Random.Range(0, aiSpawnPoints.Count);

			if (aiSpawned >= ConnectMenu.instance.maxAi)
			{
				yield return new WaitForSeconds(timeBetweenAiSpawns);
			}
			go.transform.position = aiSpawnPoints[sp].position;
        }
        // The bot becomes visible and active only after it has been moved onto its spawn point.
        go.SetActive(true);
		
		aiSpawned++;
		// A buffered RPC, so clients that join later also receive the new bot's view ID.
		gameObject.GetPhotonView().RPC("AiSpawned",PhotonTargets.AllBuffered,go.GetPhotonView().viewID);
		
	}

	public int timeBetweenAiSpawns = 5;

	void Update()
	{
		// Only the master spawns bots, never in Survival, and not after the round has ended.
		if ((PhotonNetwork.isMasterClient
		     && PhotonNetwork.room.customProperties["GameMode"].ToString() != "Survival")
		    && !roundEnded)
		{
			// YouVsBots tops up only while fewer bots are alive than the cap. Other modes top up
			// whenever the alive count differs from maxAi. Each frame adds at most one bot,
			// because SpawnBot adds its bot to aiAlive synchronously.
			if (PhotonNetwork.room.customProperties["GameMode"].ToString() == "YouVsBots")
			{
				int limit;
				if (limitAiInYouVsBots >= ConnectMenu.instance.maxAi * PhotonNetwork.room.playerCount)
				{
					limit = ConnectMenu.instance.maxAi * PhotonNetwork.room.playerCount;
				}
				else limit = limitAiInYouVsBots;

				

				if (MultiplayerWaveManager.instance.aiAlive.Count != limit)
				{
					if (MultiplayerWaveManager.instance.aiAlive.Count < limit)
					{
						StartCoroutine(SpawnBot());
					}
				}
			}
			else
			{
				if (MultiplayerWaveManager.instance.aiAlive.Count != ConnectMenu.instance.maxAi)
				{
					StartCoroutine(SpawnBot());
				}
			}
		}

		// Sets SuperWeapons to 1 only when the page URL (Application.absoluteURL) contains this
		// text, and otherwise to 0.
		if (Application.absoluteURL.IndexOf("examplehost") > -1)
		{
			SuperWeapons = 1;
		}
		else
		{
			SuperWeapons = 0;
		}

		if (Input.GetKeyDown(KeyCode.P))
		{
			Screen.fullScreen = !Screen.fullScreen;

			if (!Screen.fullScreen)
			{
				Screen.SetResolution(resolutions[resolutionIndex].width, resolutions[resolutionIndex].height, true);
			}
		}

		// Compares activeSelf first so SetActive is called only when the state actually changes,
		// not on every frame.
		if (isPaused)
		{
			if (enableHelper.activeSelf)
			{
				enableHelper.SetActive(false);
			}
		}
		else
		{
			if (!enableHelper.activeSelf)
			{
				enableHelper.SetActive(true);
			}
		}

		// If the schedule has fallen more than updateRate behind, for example after a stall, it is
		// reset to just before now. The loop below then sends one ping instead of many. For
		// example, at Time.time 20 with nextUpdateTime 10, the gap 20 − 5 = 15 is greater than 10,
		// so nextUpdateTime becomes about 19.98. The loop sends once and moves it to about 24.98.
		if (Time.time - updateRate > nextUpdateTime)
		{
			nextUpdateTime = Time.time - Time.deltaTime;
		}

		while (nextUpdateTime < Time.time)
		{
			PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "Ping", PhotonNetwork.GetPing() } });
			nextUpdateTime += updateRate;
		}

	}

	void FixedUpdate()
	{
		// The sorted list is rebuilt while paused or in the free-for-all modes. In TDM it is
		// therefore only current while the pause window, which draws it, is open.
		if (isPaused || gameMode == "DM" || gameMode == "Survival" || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
		{
			allPlayers.Clear();

			//allPlayers sorting
			foreach (PhotonPlayer player in PhotonNetwork.playerList)
			{
				allPlayers.Add(player);
			}

			if (allPlayers != null)
			{
				allPlayers.Sort(SortPlayers);
				leadingPlayer = allPlayers[0].name;
			}
		}

		if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM" || (string)PhotonNetwork.room.customProperties["GameMode"] == "Survival" || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
		{
			IngameInterface.instance.BestPlayerScore.text = leadingPlayer;
			if (allPlayers[0] != null && allPlayers[0].customProperties["Kills"] != null)
			{
				IngameInterface.instance.leadingPlayerScore.text = "Kills: " + allPlayers[0].customProperties["Kills"];
			}
			else
			{
				IngameInterface.instance.leadingPlayerScore.text = "Kills: 0";
			}
		}

		// Waits for the startup delay and for Photon to report a network time before it evaluates
		// the round clock.
		if (!delayAction && PhotonNetwork.time != 0)
		{
			float t = 0;

			// Survival counts up the seconds since the round started, so t stays positive and this
			// method does not end a Survival round.
			if ((string)PhotonNetwork.room.customProperties["GameMode"] == "Survival")
			{
				t = (float)PhotonNetwork.time - referenceTime;
			}
			else
			{
				// Wraps the elapsed time into the current round. For example, with roundDuration 5
				// (300 s) and 730 s elapsed, d is 2.43, rounded is 600 and trueTime is 130, so the
				// clock shows 170 s left. During the final second (trueTime at or above 299), t
				// becomes 0 and the round ends.
				double d = (PhotonNetwork.time - referenceTime) / (roundDuration * 60);
				
				double rounded = roundDuration * 60 * System.Math.Floor(d);
                
				double trueTime = PhotonNetwork.time - referenceTime - rounded;

				if (!roundEnded)
				{
					if (trueTime < roundDuration * 60 - 1)
					{
						t = roundDuration * 60 - (float)trueTime;
					}
					else t = 0;
				}
			}

			if (t > 0)
			{
				currentRoundTime = t;
			}
			else
			{
  				currentRoundTime = 0;
                // roundEnded makes the result logic below run once per round, even though t stays
                // 0 on later FixedUpdates.
                if (!roundEnded)
				{
					IngameInterface.instance.SetScreen(4);
					// Team modes decide the result by comparing team scores with the local
					// player's team. DM and Survival decide it by whether the local player's name
					// is the leading player's name. Only a win adds to gamesWon.
					if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM" || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
					{
						IngameInterface.instance.BestPlayerScore.text = leadingPlayer;
						if (team1Score > team2Score)
						{
							if ((string)PhotonNetwork.player.customProperties["TeamName"] == team_1.teamName)
							{
								Audio.instance.PlaySound(IngameInterface.instance.WinSound, 1, Vector3.zero);
	
								Authentication.instance.MyAccount.gamesWon += 1;
							}
							else
							{
								Audio.instance.PlaySound(IngameInterface.instance.LoseSound, 1, Vector3.zero);
	
							}
						}
						else if (team1Score < team2Score)
						{
							if ((string)PhotonNetwork.player.customProperties["TeamName"] == team_2.teamName)
							{
								Audio.instance.PlaySound(IngameInterface.instance.WinSound, 1, Vector3.zero);
	
								Authentication.instance.MyAccount.gamesWon += 1;
							}
							else
							{
								Audio.instance.PlaySound(IngameInterface.instance.LoseSound, 1, Vector3.zero);
	
							}
						}
						else
						{
							Audio.instance.PlaySound(IngameInterface.instance.DrawSound, 1, Vector3.zero);
						}
						
					}
					else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM" || (string)PhotonNetwork.room.customProperties["GameMode"] == "Survival")
					{
						if (PhotonNetwork.player.name == leadingPlayer)
						{
							Audio.instance.PlaySound(IngameInterface.instance.WinSound, 1, Vector3.zero);

							Authentication.instance.MyAccount.gamesWon += 1;
						}
						else
						{
							Audio.instance.PlaySound(IngameInterface.instance.LoseSound, 1, Vector3.zero);

						}
					}
				    weaponsAvailableGrid.SetActive(false);
					// Progress is pushed before roundEnded is set and Restart starts its fixed
					// 10-second wait.
					Authentication.instance.PushProgress();
					isPaused = false;
					roundEnded = true;
				    StartCoroutine(Restart(10));
				}

			}
		}

		if (PhotonNetwork.room != null)
		{
			// The casts require the master to have set both score properties as ints, which Awake
			// does for the master client.
			team1Score = (int)PhotonNetwork.room.customProperties["Team1Score"];
			team2Score = (int)PhotonNetwork.room.customProperties["Team2Score"];
		} 
	}

	/// <summary>
	/// Builds the banner text that OnGUI shows while roundEnded is set. TDM reports the team with
	/// more points, or TIMEOUT on a draw. Other modes name the leading player. After 5 seconds it
	/// starts a 10-second Restart.
	/// </summary>
	IEnumerator RoundEnded()
	{
		gameMode = (string)PhotonNetwork.room.customProperties["GameMode"];
		if (gameMode == "TDM")
		{
			if (team1Score == team2Score)
			{
				finalText = "TIMEOUT.. Restarting";
			}
			if (team1Score > team2Score)
			{
				finalText = team_1.teamName + " Won... Restarting";
			}
			if (team1Score < team2Score)
			{
				finalText = team_2.teamName + " Won... Restarting";
			}
		}
		else
		{
			finalText = leadingPlayer + " is Winner... Restarting";
		}
		yield return new WaitForSeconds(5);
		StartCoroutine(Restart(10));
	}

	private string finalText = "......";

	/// <summary>
	/// Ends the current round and starts the next one. In TDM and DM the avatar is destroyed right
	/// away. After the delay, kills and deaths are reset. The master publishes a new "RefTime" and
	/// zero scores, while other clients wait for that new "RefTime" through UpdateTime. The player
	/// is then respawned on their team, unless they are a spectator.
	/// </summary>
	public IEnumerator Restart(int time = 10)
	{
		if (gameMode == "TDM" || gameMode == "DM")
		{
			if (Player)
			{
				PhotonNetwork.Destroy(Player);
			}
		}

		WaveHumanSpectatorManager.instance.players.Clear();

		yield return new WaitForSeconds(time);

		GameResources.instance.CursorLocked = false;
		PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "Kills", 0 } });
		PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "Deaths", 0 } });

		if (PhotonNetwork.isMasterClient)
		{
			referenceTime = (float)PhotonNetwork.time;

			PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "RefTime", referenceTime } });

			PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "Team1Score", 0 } });
			PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "Team2Score", 0 } });
		}
		else
		{
			// Non-master clients cannot create the new start time themselves, so they wait until
			// the master's new value arrives.
			StartCoroutine(UpdateTime());
		}
		
		MultiplayerWaveManager.instance.Reset();

		// Respawns on the team stored in the player's properties, so a player who had joined a
		// team goes straight back into play.
		if ((string)PhotonNetwork.player.customProperties["TeamName"] != "Spectators")
		{
			SpawnPlayer((string)PhotonNetwork.player.customProperties["TeamName"]);
		}

		roundEnded = false;
		Authentication.instance.MyAccount._gamesPlayed++;
		PlayerPrefs.SetInt("GamesPlayed", Authentication.instance.MyAccount._gamesPlayed);
		IngameInterface.instance.WinMatch.SetActive(false);
		IngameInterface.instance.LoseMatch.SetActive(false);
	}

	/// <summary>
	/// Polls once per frame until the room's "RefTime" differs from the cached value, then adopts
	/// the new value. Comparing the float for equality works because both sides hold the same
	/// stored value.
	/// </summary>
	IEnumerator UpdateTime()
	{
		while (referenceTime == (float)PhotonNetwork.room.customProperties["RefTime"])
		{
			yield return null;
		}

		referenceTime = (float)PhotonNetwork.room.customProperties["RefTime"];
	}

	/// <summary>
	/// Counts players whose "TeamName" property matches team_1's name. Players without the property
	/// are skipped.
	/// </summary>
	public int Team1Count()
	{
		int count = 0;
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			if (player.customProperties["TeamName"] != null)
			{
				if (player.customProperties["TeamName"].ToString() == instance.team_1.teamName)
				{
					count++;
				}
			}
		}
		return count;
	}



	/// <summary>
	/// Same as Team1Count, for team_2's name.
	/// </summary>
	public int Team2Count()
	{
		int count = 0;
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			if (player.customProperties["TeamName"] != null)
			{
				if (player.customProperties["TeamName"].ToString() == instance.team_2.teamName)
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// The HUD texts are updated on every GUI event before the guiEnabled check, so they stay
	/// current even when no immediate-mode GUI is drawn.
	/// </summary>
	void OnGUI()
	{
		// Rounds up to whole seconds before splitting into minutes and seconds. For example, 170.2
		// s becomes 171, which displays as 02:51. Minutes wrap at 60.
		float t = Mathf.CeilToInt(currentRoundTime);
		int seconds = Mathf.FloorToInt(t % 60);
		int minutes = Mathf.FloorToInt((t / 60) % 60);

		string formatedTime = string.Format("{0:00}:{1:00}", minutes, seconds);

		IngameInterface.instance.Time.text = formatedTime;
		IngameInterface.instance.TimeDM.text = formatedTime;
		IngameInterface.instance.TeamAScore.text = team_1.teamName + ": " + team1Score;
		IngameInterface.instance.TeamBScore.text = team_2.teamName + ": " + team2Score;

		

		if (!guiEnabled) return;

		GUI.skin = guiSkin;

		GUI.color = Color.black;
		
		GUI.Label(new Rect(Screen.width - 160, Screen.height - 80, 190, 20),
			" [Tab - MENU]");
		GUI.Label(new Rect(Screen.width - 160, Screen.height - 100, 190, 20),
			" [P -FullScreen on/off]");

		GUI.color = new Color(1, 1, 1, 0.7f);
		if (isPaused)
		{

			GUI.color = new Color(1, 1, 1, 0.7f);

			// The title strips the weapon tags and then drops the last 16 characters, so the
			// stripped room name must be at least 16 characters long.
			servnamefix = PhotonNetwork.room.name;
			servnamefix = servnamefix.Replace("[WEP01]", string.Empty);
			servnamefix = servnamefix.Replace("[WEP02]", string.Empty);
			servnamefix = servnamefix.Replace("[WEP03]", string.Empty);
			servnamefix = servnamefix.Replace("[WEP04]", string.Empty);
			servnamefix = servnamefix.Replace("[WEP05]", string.Empty);
			servnamefix = servnamefix.Replace("[WEP06]", string.Empty);
			servnamefix = servnamefix.Replace("[WEP07]", string.Empty);
			servnamefix = servnamefix.Replace("[WEP08]", string.Empty);
			servnamefix = servnamefix.Replace("[WEP09]", string.Empty);
			servnamefix = servnamefix.Replace("[WEP10]", string.Empty);
			
			// Window ID 0 with MainMenu as its draw callback, centred in a 750 × 470 rectangle.
			GUI.Window(0, new Rect(Screen.width / 2 - 370, Screen.height / 2 - 237, 750, 470), MainMenu,
				"Room: " + servnamefix.Remove(servnamefix.Length - 16));
		}
		
		roomName = PhotonNetwork.room.name;
		
		GUI.Box(new Rect(Screen.width / 2 - 50, 45, 100, 30), formatedTime);
		
		
		if (gameMode == "TDM")
		{
			GUILayout.BeginArea(new Rect(15, 40, 200, 30));
			GUILayout.BeginHorizontal("box", GUILayout.Width(200), GUILayout.Height(30));
			GUI.color = team_1_Color;
			GUILayout.Label(team_1.teamName + ": ");
			GUILayout.Space(5);
			GUI.color = Color.white;
			GUILayout.Label(team1Score.ToString());
			GUILayout.EndHorizontal();
			GUILayout.EndArea();

			GUILayout.BeginArea(new Rect(15, 80, 200, 30));
			GUILayout.BeginHorizontal("box", GUILayout.Width(0), GUILayout.Height(0));
			GUI.color = team_2_Color;
			GUILayout.Label(team_2.teamName + ":");
			GUILayout.Space(5);
			GUI.color = Color.white;
			GUILayout.Label(team2Score.ToString());
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}

		GUI.color = Color.white;
		
		
		
		if (roundEnded)
		{
			GUI.Box(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 100, 400, 30), finalText);
		}

		// Drawn last so the loading overlay covers everything else on screen.
		FadeScreen();
	}

	void MainMenu(int windowID)
	{
		// Focusing the window every frame keeps it in front and keeps it receiving input.
		GUI.FocusWindow(windowID);

		GUILayout.Space(10);

		GUILayout.BeginHorizontal();
		Resolutions();
		QualityWindow();

		GUI.color = Color.white;

		GUILayout.Space(15);

		GUILayout.BeginVertical();
		if (gameMode == "TDM")
		{
			// Joining a team is disabled when the player is already on it, when it has more
			// players than the other team, when the player has no avatar but is not a spectator,
			// or after the round has ended. The team counts come from the previous draw of the
			// player list.
			if ((string)PhotonNetwork.player.customProperties["TeamName"] == team_1.teamName
			    || (teamnumb1 > teamnumb2) || (Player == null && (string)PhotonNetwork.player.customProperties["TeamName"] != "Spectators") || roundEnded)
			{
				GUI.enabled = false;
			}
			else
			{
				GUI.enabled = true;
			}

			// Spawns the player if they have no avatar yet, otherwise switches the existing
			// avatar's team. Either way it unpauses and sends PlayerJoinedTeam to this object's
			// components without requiring a receiver.
			if (GUILayout.Button(string.Empty + team_1.teamName + " " + teamnumb1))
			{
				if (Player == null)
				{ 
					SpawnPlayer(team_1.teamName);
				}
				else
				{
					SwapTeams(team_1.teamName);
				}
				isPaused = false;
				
				gameObject.SendMessage("PlayerJoinedTeam", team_1.teamName, SendMessageOptions.DontRequireReceiver);
			}

			if ((string)PhotonNetwork.player.customProperties["TeamName"] == team_2.teamName
			    || (teamnumb2 > teamnumb1) || (Player == null && (string)PhotonNetwork.player.customProperties["TeamName"] != "Spectators") || roundEnded)
			{
				GUI.enabled = false;
			}
			else
			{
				GUI.enabled = true;
			}

			if (GUILayout.Button(string.Empty + team_2.teamName + " " + teamnumb2))
			{
				if (Player == null)
				{
					SpawnPlayer(team_2.teamName);
				}
				else
				{
					SwapTeams(team_2.teamName);
				}
				isPaused = false;
				gameObject.SendMessage("PlayerJoinedTeam", team_2.teamName, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			// In modes other than TDM, Join is enabled only for a spectator who has no avatar.
			// Joining always uses team_1's name, which SpawnPlayer maps to the mode's spawn
			// points.
			if (Player != null || (string)PhotonNetwork.player.customProperties["TeamName"] != "Spectators")
			{
				GUI.enabled = false;
			}
			else
			{
				GUI.enabled = true;
			}
			if (GUILayout.Button("Join"))
			{
				if (Player == null)
				{
					SpawnPlayer(team_1.teamName);
				}
				else
				{
					SwapTeams(team_1.teamName);
				}
				isPaused = false;
				gameObject.SendMessage("PlayerJoinedTeam", "battle", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		GUI.enabled = true;
		
		if (Player != null)
		{
			if (GUILayout.Button("Resume"))
			{
				isPaused = false;
			}
		}
		
		if (GUILayout.Button("Leave Room"))
		{
			LeaveRoom();
		}

		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
		
		
		GUILayout.Space(3);
		
		GUILayout.BeginHorizontal();
		

		// Formats sens to one decimal and maps it to a percentage label. Comparing formatted
		// strings absorbs float drift from the repeated ±0.1 steps. For example, 2.6999998 formats
		// as "2.7" and maps to "52". A value outside 0.1–5.1 keeps the previous label.
		if (sens.ToString("0.0") == (0.1f).ToString("0.0"))
		{
			sensfix = "02";
		}
		
		if (sens.ToString("0.0") == (0.2f).ToString("0.0"))
		{
			sensfix = "04";
		}
		
		if (sens.ToString("0.0") == (0.3f).ToString("0.0"))
		{
			sensfix = "06";
		}
		
		if (sens.ToString("0.0") == (0.4f).ToString("0.0"))
		{
			sensfix = "08";
		}
		
		if (sens.ToString("0.0") == (0.5f).ToString("0.0"))
		{
			sensfix = "10";
		}
		
		if (sens.ToString("0.0") == (0.6f).ToString("0.0"))
		{
			sensfix = "12";
		}
		
		if (sens.ToString("0.0") == (0.7f).ToString("0.0"))
		{
			sensfix = "14";
		}
		
		if (sens.ToString("0.0") == (0.8f).ToString("0.0"))
		{
			sensfix = "16";
		}
		
		if (sens.ToString("0.0") == (0.9f).ToString("0.0"))
		{
			sensfix = "18";
		}
		
		if (sens.ToString("0.0") == (1f).ToString("0.0"))
		{
			sensfix = "20";
		}
		
		if (sens.ToString("0.0") == (1.1f).ToString("0.0"))
		{
			sensfix = "22";
		}
		
		if (sens.ToString("0.0") == (1.2f).ToString("0.0"))
		{
			sensfix = "24";
		}
		
		if (sens.ToString("0.0") == (1.3f).ToString("0.0"))
		{
			sensfix = "25";
		}
		
		if (sens.ToString("0.0") == (1.4f).ToString("0.0"))
		{
			sensfix = "26";
		}
		
		if (sens.ToString("0.0") == (1.5f).ToString("0.0"))
		{
			sensfix = "28";
		}
		
		if (sens.ToString("0.0") == (1.6f).ToString("0.0"))
		{
			sensfix = "30";
		}
		
		if (sens.ToString("0.0") == (1.7f).ToString("0.0"))
		{
			sensfix = "32";
		}
		
		if (sens.ToString("0.0") == (1.8f).ToString("0.0"))
		{
			sensfix = "34";
		}
		
		if (sens.ToString("0.0") == (1.9f).ToString("0.0"))
		{
			sensfix = "36";
		}
		
		if (sens.ToString("0.0") == (2f).ToString("0.0"))
		{
			sensfix = "38";
		}
		
		if (sens.ToString("0.0") == (2.1f).ToString("0.0"))
		{
			sensfix = "40";
		}
		
		if (sens.ToString("0.0") == (2.2f).ToString("0.0"))
		{
			sensfix = "42";
		}
		
		if (sens.ToString("0.0") == (2.3f).ToString("0.0"))
		{
			sensfix = "44";
		}
		
		if (sens.ToString("0.0") == (2.4f).ToString("0.0"))
		{
			sensfix = "46";
		}
		
		if (sens.ToString("0.0") == (2.5f).ToString("0.0"))
		{
			sensfix = "48";
		}
		
		if (sens.ToString("0.0") == (2.6f).ToString("0.0"))
		{
			sensfix = "50";
		}
		
		if (sens.ToString("0.0") == (2.7f).ToString("0.0"))
		{
			sensfix = "52";
		}
		
		if (sens.ToString("0.0") == (2.8f).ToString("0.0"))
		{
			sensfix = "54";
		}
		
		if (sens.ToString("0.0") == (2.9f).ToString("0.0"))
		{
			sensfix = "56";
		}
		
		if (sens.ToString("0.0") == (3.0f).ToString("0.0"))
		{
			sensfix = "58";
		}
		
		if (sens.ToString("0.0") == (3.1f).ToString("0.0"))
		{
			sensfix = "60";
		}
		
		if (sens.ToString("0.0") == (3.2f).ToString("0.0"))
		{
			sensfix = "62";
		}
		
		if (sens.ToString("0.0") == (3.3f).ToString("0.0"))
		{
			sensfix = "64";
		}
		
		if (sens.ToString("0.0") == (3.4f).ToString("0.0"))
		{
			sensfix = "66";
		}
		
		if (sens.ToString("0.0") == (3.5f).ToString("0.0"))
		{
			sensfix = "68";
		}
		
		if (sens.ToString("0.0") == (3.6f).ToString("0.0"))
		{
			sensfix = "70";
		}
		
		if (sens.ToString("0.0") == (3.7f).ToString("0.0"))
		{
			sensfix = "72";
		}
		
		if (sens.ToString("0.0") == (3.8f).ToString("0.0"))
		{
			sensfix = "74";
		}
		
		if (sens.ToString("0.0") == (3.9f).ToString("0.0"))
		{
			sensfix = "76";
		}
		
		if (sens.ToString("0.0") == (4.0f).ToString("0.0"))
		{
			sensfix = "78";
		}
		
		if (sens.ToString("0.0") == (4.1f).ToString("0.0"))
		{
			sensfix = "80";
		}
		
		if (sens.ToString("0.0") == (4.2f).ToString("0.0"))
		{
			sensfix = "82";
		}
		
		if (sens.ToString("0.0") == (4.3f).ToString("0.0"))
		{
			sensfix = "84";
		}
		
		if (sens.ToString("0.0") == (4.4f).ToString("0.0"))
		{
			sensfix = "86";
		}
		
		if (sens.ToString("0.0") == (4.5f).ToString("0.0"))
		{
			sensfix = "88";
		}
		
		if (sens.ToString("0.0") == (4.6f).ToString("0.0"))
		{
			sensfix = "90";
		}
		
		if (sens.ToString("0.0") == (4.7f).ToString("0.0"))
		{
			sensfix = "92";
		}
		
		if (sens.ToString("0.0") == (4.8f).ToString("0.0"))
		{
			sensfix = "94";
		}
		
		if (sens.ToString("0.0") == (4.9f).ToString("0.0"))
		{
			sensfix = "96";
		}
		
		if (sens.ToString("0.0") == (5.0f).ToString("0.0"))
		{
			sensfix = "98";
		}
		
		if (sens.ToString("0.0") == (5.1f).ToString("0.0"))
		{
			sensfix = "100";
		}
		
		GUILayout.Label("Mouse Sensitivity:" + sensfix + "%");
		// Each step changes sens by 0.1, stops near the 0.1 and 5.0 bounds, and saves the new
		// value to PlayerPrefs immediately.
		if (GUILayout.Button("<", GUILayout.Width(40), GUILayout.Height(40)))
		{
			if (sens > 0.1f)
			{
				sens -= 0.1f;
				PlayerPrefs.SetFloat("sens", sens);
			}
		}
		if (GUILayout.Button(">", GUILayout.Width(40), GUILayout.Height(40)))
		{
			if (sens < 5f)
			{
				sens += 0.1f;
				PlayerPrefs.SetFloat("sens", sens);
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(3);
		
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();

		if (playerList) GUI.color = new Color(0, 20, 0, 0.6f);
		else GUI.color = Color.white;
		if (GUILayout.Button("Player List", GUILayout.Width(150), GUILayout.Height(25))) playerList = true;

		if (!playerList) GUI.color = new Color(0, 20, 0, 0.6f);
		else GUI.color = Color.white;
		if (GUILayout.Button("Controls", GUILayout.Width(150), GUILayout.Height(25))) playerList = false;
		GUILayout.EndHorizontal();
		GUILayout.Space(5);

		GUI.color = Color.white;

		scroll3 = GUILayout.BeginScrollView(scroll3, GUILayout.Width(680), GUILayout.Height(300));

		if (!playerList)
		{
			GUI.color = new Color(20, 20, 0, 0.6f);
			GUILayout.Label("Tab - Pause Menu");
			GUILayout.Label("P - Fullscreen");
			GUILayout.Label("T - Chat / Enter - send");
			GUILayout.Label("C - crouch");
			GUILayout.Label("Left Ctrl - prone");
			GUILayout.Label("LMB - fire");
			GUILayout.Label("RMB - aim");
			GUILayout.Label("R - reload");
			GUILayout.Label("Left Shift - run");
			GUILayout.Label("Space - jump");
			GUILayout.Label("Buttons 1,2,3,4,5,6,7,8 - weapon change");
		}
		else
		{
			GUI.color = new Color(1, 1, 1, 0.8f);
			if (gameMode == "TDM")
			{
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUI.color = team_1_Color;
				GUILayout.Label(team_1.teamName);
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				// Reset and then incremented while rows are drawn, which makes this list the
				// source of the team counts used by the join buttons.
				teamnumb1 = 0;
				foreach (PhotonPlayer t in allPlayers)
				{
					if ((string)t.customProperties["TeamName"] == team_1.teamName)
					{
						if (PhotonNetwork.player.name == t.name) GUI.color = Color.green;
						else GUI.color = Color.white;

						GUILayout.BeginHorizontal("box");
						teamnumb1++;
						GUILayout.Label(t.name, GUILayout.Width(150));
						// The casts assume every listed team member already has int "Kills" and
						// "Deaths" properties, which Awake sets for each player. Ping is shown
						// only after it has been published at least once.
						GUILayout.Label("Kills: " + ((int)t.customProperties["Kills"]).ToString(), GUILayout.Width(80));
						GUILayout.Label("Deaths: " + ((int)t.customProperties["Deaths"]).ToString(), GUILayout.Width(80));
						
						GUILayout.FlexibleSpace();
						if ( t.customProperties["Ping"] != null)
						{
						GUILayout.Label("Ping: " + ((int)t.customProperties["Ping"]).ToString());
						}

						GUILayout.EndHorizontal();
					}
				}
				
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUI.color = team_2_Color;
				GUILayout.Label(team_2.teamName);
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				teamnumb2 = 0;
				foreach (PhotonPlayer t in allPlayers)
				{
					if ((string)t.customProperties["TeamName"] == team_2.teamName)
					{
						if (PhotonNetwork.player.name == t.name) GUI.color = Color.green;
						else GUI.color = Color.white;


						GUILayout.BeginHorizontal("box");
						teamnumb2++;
						GUILayout.Label(t.name, GUILayout.Width(150));
						GUILayout.Label("Kills: " + ((int)t.customProperties["Kills"]).ToString(), GUILayout.Width(80));
						GUILayout.Label("Deaths: " + ((int)t.customProperties["Deaths"]).ToString(), GUILayout.Width(80));
						
						GUILayout.FlexibleSpace();
						if (t.customProperties["Ping"] != null)
						{
						GUILayout.Label("Ping: " + ((int)t.customProperties["Ping"]).ToString());
						}

						GUILayout.EndHorizontal();
					}
				}
			}
			else
			{
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUI.color = Color.green;
				GUILayout.Label("All Players");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();

				foreach (PhotonPlayer t in allPlayers)
				{
					// Outside TDM, every player who is not a spectator appears in one combined
					// list.
					if ((string)t.customProperties["TeamName"] != "Spectators")
					{
						if (PhotonNetwork.player.name == t.name) GUI.color = Color.green;
						else GUI.color = Color.white;

						GUILayout.BeginHorizontal("box");
						
						GUILayout.Label(t.name, GUILayout.Width(150));
						GUILayout.Label("Kills: " + ((int)t.customProperties["Kills"]).ToString(), GUILayout.Width(80));
						GUILayout.Label("Deaths: " + ((int)t.customProperties["Deaths"]).ToString(), GUILayout.Width(80));
						
						GUILayout.FlexibleSpace();
						if (t.customProperties["Ping"] != null)
						{
						GUILayout.Label("Ping: " + ((int)t.customProperties["Ping"]).ToString());
						}

						GUILayout.EndHorizontal();
					}
				}
			}
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUI.color = Color.green;
			
			GUILayout.Label("- Spectators -");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			// Spectators are listed in every mode, showing only name and ping.
			foreach (PhotonPlayer t in allPlayers)
			{
				if ((string)t.customProperties["TeamName"] == "Spectators")
				{
					if (PhotonNetwork.player.name == t.name) GUI.color = Color.green;
					else GUI.color = Color.white;

					GUILayout.BeginHorizontal("box");
					
					GUILayout.Label(t.name);

					GUILayout.FlexibleSpace();
					if (t.customProperties["Ping"] != null)
					{
					GUILayout.Label("Ping: " + ((int)t.customProperties["Ping"]).ToString());
					}

					GUILayout.EndHorizontal();
				}
			}
		}

		GUILayout.EndScrollView();
	}

	/// <summary>
	/// Highlights the entry that matches the current screen size. Clicking an entry stores its
	/// index and applies it immediately only in fullscreen. Otherwise the index waits to be used by
	/// the P key.
	/// </summary>
	void Resolutions()
	{
		GUILayout.BeginVertical();
		GUILayout.Label("Resolution");

		scroll = GUILayout.BeginScrollView(scroll, GUILayout.Width(240), GUILayout.Height(170));

		GUILayout.BeginVertical();
		for (int i = 0; i < resolutions.Length; i++)
		{
			if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height) GUI.color = new Color(0, 20, 20, 0.6f);
			else GUI.color = new Color(20, 20, 20, 0.6f);

			if (GUILayout.Button(resolutions[i].width + " x " + resolutions[i].height))
			{
				resolutionIndex = i;

				if (Screen.fullScreen)
				{
					Screen.SetResolution(resolutions[resolutionIndex].width, resolutions[resolutionIndex].height, true);
				}
			}
		}
		GUILayout.EndVertical();

		GUILayout.EndScrollView();
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Highlights the level whose name matches the current quality level's name. Clicking applies
	/// the level with applyExpensiveChanges set to true.
	/// </summary>
	void QualityWindow()
	{
		GUILayout.BeginVertical();
		GUI.color = Color.white;
		GUILayout.Label("Quality");

		scroll2 = GUILayout.BeginScrollView(scroll2, GUILayout.Width(240), GUILayout.Height(170));

		GUILayout.BeginVertical();
		for (int i = 0; i < QualityNames.Length; i++)
		{
			if (QualityNames[i] == QualityNames[QualitySettings.GetQualityLevel()])
				GUI.color = new Color(0, 20, 20, 0.6f);
			else GUI.color = new Color(20, 20, 20, 0.6f);

			if (GUILayout.Button(QualityNames[i]))
			{
				QualitySettings.SetQualityLevel(i, true);
			}
		}
		GUILayout.EndVertical();

		GUILayout.EndScrollView();
		GUILayout.EndVertical();
	}



	/// <summary>
	/// While fadeDir is 1, the overlay's alpha rises by 15 per second, clamped to 1, so the screen
	/// is fully black within about 0.07 seconds. The "Loading..." label is drawn on top.
	/// </summary>
	void FadeScreen()
	{
		if (fadeDir == 1)
		{
			fadeValue += fadeDir * 15 * Time.deltaTime;
			fadeValue = Mathf.Clamp01(fadeValue);

			GUI.color = new Color(1, 1, 1, fadeValue);

			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackScreen);

			GUI.color = Color.white;

			GUI.Label(new Rect(Screen.width / 2 - 75, Screen.height / 2 - 15, 150, 30), "Loading...");
		}
	}

	//When player spawns

	public void SpawnPlayer(string teamName)
	{
		
		
		// Hides the interface screens and locks the cursor before the avatar is created.
		IngameInterface.instance.SetScreen(-1);
		GameResources.instance.CursorLocked = true;
		
		// Destroys any previous avatar first, so the player never owns two networked avatars.
		if (Player != null)
		{
			PhotonNetwork.Destroy(Player);
		}
		// Local object enable/disble
		enableHelper.SetActive(true);
		//player custom properties sending to all
		PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "TeamName", teamName }, { "level", Authentication.instance.MyAccount.level } });
		int rand;
		// For team_1, TDM and YouVsBots use team_1's points, Survival uses the wave points, and
		// other modes use the combined list, all with playerPrefab. Any other team name uses
		// playerPrefabTwo, with wave points in Survival and team_2's points otherwise. The chosen
		// spawn list must not be empty, or the index lookup fails. The avatar is renamed to the
		// player's name.
		if (teamName == team_1.teamName)
		{
			if (gameMode == "TDM" || gameMode == "YouVsBots")
			{
				rand = Random.Range(0, team_1.spawnPoints.Count);
				Player = PhotonNetwork.Instantiate(playerPrefab.name,team_1.spawnPoints[rand].position,team_1.spawnPoints[rand].rotation,0);
				Player.name = PhotonNetwork.player.name;
			}
			else if (gameMode == "Survival")
			{
				rand = Random.Range(0, WaveZombiesSpawnPoints.Count);
				Player = PhotonNetwork.Instantiate(playerPrefab.name, WaveZombiesSpawnPoints[rand].position, WaveZombiesSpawnPoints[rand].rotation, 0);
				Player.name = PhotonNetwork.player.name;
			}
			else
			{
				rand = Random.Range(0, allSpawnPoints.Count);
				Player = PhotonNetwork.Instantiate(playerPrefab.name, allSpawnPoints[rand].position, allSpawnPoints[rand].rotation, 0);
				Player.name = PhotonNetwork.player.name;
			}
		}
		else
		{
			if (gameMode == "Survival")
			{
				rand = Random.Range(0, WaveZombiesSpawnPoints.Count);
				Player = PhotonNetwork.Instantiate(playerPrefabTwo.name, WaveZombiesSpawnPoints[rand].position, WaveZombiesSpawnPoints[rand].rotation, 0);
				Player.name = PhotonNetwork.player.name;
			}
			else
			{	
				rand = Random.Range(0, team_2.spawnPoints.Count);
				Player = PhotonNetwork.Instantiate(playerPrefabTwo.name,team_2.spawnPoints[rand].position,team_2.spawnPoints[rand].rotation,0);
				Player.name = PhotonNetwork.player.name;
			}
		}
		
		// The room camera is switched off once the avatar exists. GameOverRMM and OnLeftRoom
		// switch it back on.
		roomCamera.SetActive(false);

		isPaused = false;
	}

	/// <summary>
	/// A mirror of SpawnPlayer keyed on team_2. It leaves the interface screen, cursor, "level"
	/// property and pause state unchanged. Team_2 uses its own points only in TDM, and every other
	/// team name spawns on team_1's points.
	/// </summary>
	public void SpawnPlayerTwo(string teamName)
	{
		if (Player != null)
		{
			PhotonNetwork.Destroy(Player);
		}
		enableHelper.SetActive(true);
		PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "TeamName", teamName } });

		int rand;
		
		if (teamName == team_2.teamName)
		{
			if (gameMode == "TDM")
			{
				rand = Random.Range(0, team_2.spawnPoints.Count);
				Player = PhotonNetwork.Instantiate(playerPrefabTwo.name,team_2.spawnPoints[rand].position,team_2.spawnPoints[rand].rotation,0);
				Player.name = PhotonNetwork.player.name;
			}
			else
			{
				rand = Random.Range(0, allSpawnPoints.Count);
				Player = PhotonNetwork.Instantiate(playerPrefabTwo.name,allSpawnPoints[rand].position,allSpawnPoints[rand].rotation,0);
				Player.name = PhotonNetwork.player.name;
			}
		}
		else
		{
			rand = Random.Range(0, team_1.spawnPoints.Count);
			Player = PhotonNetwork.Instantiate(playerPrefab.name,team_1.spawnPoints[rand].position,team_1.spawnPoints[rand].rotation,0);
			Player.name = PhotonNetwork.player.name;
		}

		roomCamera.SetActive(false);
	}

	/// <summary>
	/// Requires Player to be non-null, which the menu callers check. Once the property is updated,
	/// the existing avatar receives a SwapTeams message, which needs a receiver on that object.
	/// Components on this object are then notified and the scoreboard is refreshed.
	/// </summary>
	public void SwapTeams(string teamName)
	{
		PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable() { { "TeamName", teamName } });

		Player.SendMessage("SwapTeams");

		gameObject.SendMessage("PlayerJoinedTeam", teamName, SendMessageOptions.DontRequireReceiver);

		IngameInterface.instance.FeedScoreboard();
	}

	/// <summary>
	/// Asks Photon to leave only while connected. The scene change happens later, in the OnLeftRoom
	/// callback.
	/// </summary>
	void LeaveRoom()
	{
		if (PhotonNetwork.connected)
		{
			PhotonNetwork.LeaveRoom(true);
		}
	}

	/// <summary>
	/// Pauses Photon message dispatch so no network messages are handled while the scene switches.
	/// The screen fades for one second, then the scene loads asynchronously with high background
	/// loading priority.
	/// </summary>
	IEnumerator LoadMap(string sceneName)
	{
		PhotonNetwork.isMessageQueueRunning = false;

		fadeDir = 1;

		yield return new WaitForSeconds(1);

		Application.backgroundLoadingPriority = ThreadPriority.High;
		yield return SceneManager.LoadSceneAsync(sceneName);
	}

	/// <summary>
	/// Photon callback. Losing the connection also returns to the "Main" scene.
	/// </summary>
	void OnDisconnectedFromPhoton()
	{
		isPaused = false;

		StartCoroutine(LoadMap("Main"));
	}

	/// <summary>
	/// Photon callback after leaving the room. The room camera is turned back on before the fade
	/// and the load of the "Main" scene.
	/// </summary>
	void OnLeftRoom()
	{
		isPaused = false;

		roomCamera.SetActive(true);
		
		StartCoroutine(LoadMap("Main"));
	}

	/// <summary>
	/// Percentage text for the sensitivity label. It keeps its last value between frames, so a sens
	/// value with no match still shows the previous percentage.
	/// </summary>
	public string sensfix = string.Empty;
}
