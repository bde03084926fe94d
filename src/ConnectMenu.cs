/*
 * Keeps one persistent lobby controller alive across scenes and drives Photon room creation,
 * joining and map loading. Start builds the weapon loadout from saved slots or default weapons,
 * fills the player-count and duration option lists, and reads saved stats. CreateRoom checks the
 * loadout and room name, then publishes map, duration, mode, password and version as room
 * properties. In Survival it parks the chosen loadout in oldLoadout and swaps in three fixed
 * weapons; the join and create failure callbacks and OnLevelWasLoaded on menu scenes put it back.
 * Joining a room starts LoadMap, which pauses Photon messages and loads the scene named by the
 * room's MapName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class ConnectMenu : Photon.MonoBehaviour {
	public bool isRoomRestarting;
	public int MatchTime;
	public int zombiesToKill;
	public string enemyType;
	public int objectsToFind;
	public int maxAi;
	public static ConnectMenu instance;
	public float timer;
	public float redtimer;
	public GUISkin guiSKin;
	public Texture blackScreen;
	public Texture top;
	public Texture lockicon;
	public Texture btnTexture2;
	public Texture btnTexture3;
	public Texture fadeTexture0;
	public Texture tex;
	public string regionConnected;
	public string WEAPONSALLOW;
	public List<AllMaps> allMaps;
	private int Kills;
	private int Deaths;
	private int GamePlays;
	public string newRoomName;
	private string playerName;
	public string SearchRoom;
	/// <summary>
	/// Index into maxPlayersOptions, not a player count.
	/// </summary>
	public int maxPlayers;
	private int once;
	private int once2;
	/// <summary>
	/// Index into timeOptions, not a length of time.
	/// </summary>
	public int roundDuration;
	public int selectedMap;
	public static int playedGameOnce;
	public string gameMode;
	private string servnamefix;
	private int playersinpaco;
	private Vector2 scroll;
	private Vector2 mapScroll;
	private int Players;
	public static string globalplayername;
	private float fadeValue;
	private int fadeDir;
	private int rooms;
	private int onetimecode;
	/// <summary>
	/// Cached room list, refreshed in Update only when the room count changes.
	/// </summary>
	public RoomInfo[] allRooms;
	private bool createRoom;
	private bool connectingToRoom;
	public static bool chooseserve;
	public GameObject Serverchoose;
	/// <summary>
	/// Holds the player's own loadout while Survival replaces it. A non-empty list means a restore
	/// is still pending.
	/// </summary>
	public List<Weapon> oldLoadout;
	public Dictionary<string, string> lastSpMatchDetail = new Dictionary<string, string>();
	public List<Weapon> Loadout = new List<Weapon>();
	public string Clan = string.Empty;
	public List<int> maxPlayersOptions = new List<int>();
	public List<int> timeOptions = new List<int>();
	private string roomexist = string.Empty;
	public string GameVersion = "1.0";

	public static string Password = string.Empty;
	public static string Password2 = string.Empty;

	[System.Serializable]
	public class AllMaps {
		public string mapName;
		public Texture2D mapPreview;
	}

	/// <summary>
	/// Shows the popup and starts an async load without waiting for it to finish.
	/// </summary>
	public static void LoadScene(string sceneName) {
		Feedback.ShowPopup("Loading...", 100f);
		SceneManager.LoadSceneAsync(sceneName);
	}

	void Awake() {
		instance = this;
		// The object outlives scene changes, so Loadout and oldLoadout carry from lobby into match
		// and back.
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		bool hasSavedLoadout = false;
		int maxLoadoutSize = 4;
		for (int i = 0; i < GameResources.instance.GameWeapons.Count; i++) {
			// Weapon i is chosen when the key "loadoutslot_i" is saved with a value other than -1,
			// up to four weapons. With slots saved for weapons 0, 3, 5, 7 and 9, weapons 0, 3, 5
			// and 7 are kept.
			if (Loadout.Count < maxLoadoutSize && PlayerPrefs.GetInt("loadoutslot_" + i, -1) != -1) {
				Loadout.Add(GameResources.instance.GameWeapons[i]);
				hasSavedLoadout = true;
			}
		}
		// With no saved slots, every weapon flagged AddOnStart is added, with no size cap.
		if (!hasSavedLoadout) {
			for (int i = 0; i < GameResources.instance.GameWeapons.Count; i++) {
				if (GameResources.instance.GameWeapons[i].AddOnStart) {
					Loadout.Add(GameResources.instance.GameWeapons[i]);
				}
			}
		}
		if (playedGameOnce == 0) {
			GamePlays = PlayerPrefs.GetInt("GamePlays");
		}
		// With playedGameOnce at 0 and a stored count of 7, this writes 8, and the later reload
		// leaves GamePlays at 8.
		PlayerPrefs.SetInt("GamePlays", GamePlays + 1);
		// Resumes message dispatch, which LoadMap pauses during a scene change.
		PhotonNetwork.isMessageQueueRunning = true;
		allRooms = PhotonNetwork.GetRoomList();
		newRoomName = "Room " + Random.Range(111, 9999);
		playerName = "Player " + Random.Range(111, 9999);
		maxPlayersOptions.Add(2);
		maxPlayersOptions.Add(4);
		maxPlayersOptions.Add(6);
		maxPlayersOptions.Add(8);
		maxPlayersOptions.Add(10);
		// The option values are distinct, so this yields index 3, a default of 8 players.
		maxPlayers = maxPlayersOptions.IndexOf(maxPlayersOptions[3]);
		selectedMap = 0;
		timeOptions.Add(1);
		timeOptions.Add(5);
		timeOptions.Add(10);
		timeOptions.Add(15);
		timeOptions.Add(20);
		timeOptions.Add(40);
		timeOptions.Add(60);
		// Yields index 3, a default round duration option of 15.
		roundDuration = timeOptions.IndexOf(timeOptions[3]);
		selectedMap = 0;
		gameMode = "TDM";
		if (PlayerPrefs.HasKey("PlayerName")) {
			playerName = PlayerPrefs.GetString("PlayerName");
		}
		// The account username replaces any name loaded from PlayerPrefs.
		playerName = Authentication.instance.MyAccount.username;
		if (PlayerPrefs.HasKey("Kills")) {
			Kills = PlayerPrefs.GetInt("Kills");
		}
		if (PlayerPrefs.HasKey("Deaths")) {
			Deaths = PlayerPrefs.GetInt("Deaths");
		}
		GamePlays = PlayerPrefs.GetInt("GamePlays");
		if (PlayerPrefs.HasKey("Clan")) {
			Clan = PlayerPrefs.GetString("Clan");
		}
	}

	void Update() {
		// Compares counts only, so a list with the same number of different rooms is not
		// refreshed.
		if (PhotonNetwork.connected && allRooms.Length != PhotonNetwork.GetRoomList().Length) {
			allRooms = PhotonNetwork.GetRoomList();
		}
	}

	bool CheckRoomName(string roomName) {
		foreach (RoomInfo room in PhotonNetwork.GetRoomList()) {
			// Matches the full "<name>: <mode>" form that CreateRoom uses, so "Room 500" is taken
			// in TDM only when "Room 500: TDM" exists, and is still free in another mode.
			if (room.name == roomName + ": " + gameMode) {
				Feedback.ClosePopup();
				Feedback.ShowPopup("Room name in use please choose another :(", 4f);
				return false;
			}
		}
		return true;
	}

	public void CreateRoom() {
		if (Loadout.Count == 0) {
			Feedback.ClosePopup();
			Feedback.ShowPopup("Select at least one weapon on your loadout before creating a match!", 6f);
			return;
		}
		if (!CheckRoomName(newRoomName)) {
			return;
		}
		// Normalizes the player, clan and room names before the room name is used below.
		CheckPlayerNameAndRoom();
		ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
		roomProperties["MapName"] = allMaps[selectedMap].mapName;
		roomProperties["RoundDuration"] = timeOptions[roundDuration];
		roomProperties["GameMode"] = gameMode;
		roomProperties["Password"] = LobbyInterface.instance.MatchPassword.text;
		roomProperties["Version"] = VersionChecker.instance.currentVersion;
		// These keys are listed for the lobby, so clients can read them from room listings without
		// joining.
		string[] lobbyProperties = new string[5];
		lobbyProperties[0] = "MapName";
		lobbyProperties[1] = "RoundDuration";
		lobbyProperties[2] = "GameMode";
		lobbyProperties[3] = "Password";
		lobbyProperties[4] = "Version";
		RoomOptions roomOptions = new RoomOptions();
		// Converts the selected option to a count, so index 3 gives 8 slots.
		roomOptions.maxPlayers = (byte)maxPlayersOptions[maxPlayers];
		roomOptions.isOpen = true;
		roomOptions.isVisible = true;
		roomOptions.customRoomProperties = roomProperties;
		roomOptions.customRoomPropertiesForLobby = lobbyProperties;
		// Survival keeps its own weapons: the player's loadout is copied to oldLoadout and
		// replaced by the first three game weapons.
		if (gameMode == "Survival") {
			List<Weapon> savedLoadout = new List<Weapon>();
			foreach (Weapon weapon in instance.Loadout) {
				savedLoadout.Add(GameResources.instance.GameWeapons[GameResources.instance.GameWeapons.IndexOf(weapon)]);
			}
			instance.oldLoadout = savedLoadout;
			instance.Loadout.Clear();
			instance.Loadout.Add(GameResources.instance.GameWeapons[0]);
			instance.Loadout.Add(GameResources.instance.GameWeapons[1]);
			instance.Loadout.Add(GameResources.instance.GameWeapons[2]);
		}
		// This room name format is the one CheckRoomName tests against.
		PhotonNetwork.CreateRoom(newRoomName + ": " + gameMode, roomOptions, null);
		Feedback.ShowPopup("LOADING", 1000f);
	}

	public void SetGameMode(string mode) {
		gameMode = mode;
	}

	void FadeScreen() {
		if (connectingToRoom) {
			fadeDir = 1;
			// Alpha rises by 15 per second and is clamped to 1, so the screen goes fully black in
			// about a fifteenth of a second.
			fadeValue += fadeDir * 15 * Time.deltaTime;
			fadeValue = Mathf.Clamp01(fadeValue);
			GUI.color = new Color(1f, 1f, 1f, fadeValue);
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), blackScreen);
			GUI.color = Color.white;
		}
	}

	/// <summary>
	/// Marks the client as connecting, pauses Photon message dispatch, waits one second, then loads
	/// the map at high background priority.
	/// </summary>
	IEnumerator LoadMap(string sceneName) {
		connectingToRoom = true;
		PhotonNetwork.isMessageQueueRunning = false;
		fadeDir = 1;
		yield return new WaitForSeconds(1f);
		Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.High;
		yield return SceneManager.LoadSceneAsync(sceneName);
	}

	void CheckPlayerNameAndRoom() {
		if (Authentication.instance.MyAccount.IsGuest) {
			playerName = Authentication.instance.MyAccount.username;
		} else {
			playerName = Authentication.instance.MyAccount.username.Split('@')[0];
		}
		string trimmedPlayerName = playerName.Replace(" ", string.Empty);
		// A name made only of spaces is replaced with a random "PlayerNNN".
		if (trimmedPlayerName == string.Empty) {
			playerName = "Player" + Random.Range(111, 999);
		}
		string trimmedClan = Clan.Replace(" ", string.Empty);
		if (trimmedClan == string.Empty) {
			Clan = string.Empty;
		}
		string trimmedRoomName = newRoomName.Replace(" ", string.Empty);
		if (trimmedRoomName == string.Empty) {
			newRoomName = "Room Name " + Random.Range(111, 999);
		}
	}

	void OnJoinedRoom() {
		Feedback.ShowPopup("LOADING", 10f);
		connectingToRoom = true;
		// The scene loaded is whatever string CreateRoom stored under MapName, so map names must
		// match scene names.
		StartCoroutine(LoadMap((string)PhotonNetwork.room.customProperties["MapName"]));
	}

	void OnJoinedLobby() {
		PhotonNetwork.player.name = Authentication.instance.MyAccount.username;
	}

	void OnLeftRoom() {
	}

	/// <summary>
	/// Restores the loadout that Survival swapped out, because no match will start.
	/// </summary>
	void OnPhotonJoinRoomFailed() {
		print("Failed on connecting to room");
		connectingToRoom = false;
		if (oldLoadout.Count != 0) {
			Loadout = new List<Weapon>(oldLoadout);
			oldLoadout.Clear();
		}
	}

	/// <summary>
	/// Same restore as a failed join, for a room that could not be created.
	/// </summary>
	void OnPhotonCreateRoomFailed() {
		print("Failed on creating room");
		connectingToRoom = false;
		if (oldLoadout.Count != 0) {
			Loadout = new List<Weapon>(oldLoadout);
			oldLoadout.Clear();
		}
	}

	void OnPhotonPlayerConnected() {
		print("Player connected");
	}

	void OnConnectedToPhoton() {
		if (PhotonNetwork.room != null) {
			// Leaves any current room before returning to the Main scene.
			PhotonNetwork.LeaveRoom(true);
		}
		connectingToRoom = false;
		SceneManager.LoadScene("Main");
	}

	public void OnLevelWasLoaded(int id) {
		Feedback.ClosePopup();
		// On the menu scenes the in-game flag is cleared, the lobby screen is reset, progress is
		// pushed and a parked Survival loadout is restored.
		if (SceneManager.GetActiveScene().name == "LOGIN" || SceneManager.GetActiveScene().name == "Main") {
			Settings.instance.IsInGame = false;
			Feedback.ClosePopup();
			if (LobbyInterface.instance) {
				LobbyInterface.instance.Feed();
				LobbyInterface.instance.SetScreen(1);
			}
			MenuButtonHandler.instance.ActiveButtons.Clear();
			Authentication.instance.PushProgress();
			if (oldLoadout.Count != 0) {
				List<Weapon> restoredLoadout = new List<Weapon>();
				foreach (Weapon weapon in oldLoadout) {
					restoredLoadout.Add(GameResources.instance.GameWeapons[GameResources.instance.GameWeapons.IndexOf(weapon)]);
				}
				Loadout = restoredLoadout;
				oldLoadout.Clear();
			}
		} else if (SceneManager.GetActiveScene().name == "Singleplayer menu") {
			if (oldLoadout.Count != 0) {
				List<Weapon> restoredLoadout = new List<Weapon>();
				foreach (Weapon weapon in oldLoadout) {
					restoredLoadout.Add(GameResources.instance.GameWeapons[GameResources.instance.GameWeapons.IndexOf(weapon)]);
				}
				Loadout = restoredLoadout;
				oldLoadout.Clear();
			}
		} else {
			// Any other scene counts as a match.
			Settings.instance.IsInGame = true;
		}
		// Runs for every scene, after IsInGame has been set.
		Settings.instance.ApplyFeedback();
		Settings.instance.OnStart();
	}

	void OnDisconnectedFromPhoton() {
		// Removes the local player object only while a room and that object both still exist.
		if (PhotonNetwork.room != null && RoomMultiplayerMenu.instance && RoomMultiplayerMenu.instance.Player) {
			PhotonNetwork.Destroy(RoomMultiplayerMenu.instance.Player);
		}
	}
}
