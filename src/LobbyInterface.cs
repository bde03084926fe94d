/*
 * Drives the multiplayer lobby screen: one panel at a time is shown, and the rest of the menu
 * calls in through the static instance. SetScreen records the current screen index, and Update
 * reads it to rebuild the match list every 1.5 seconds while the Find screen is open. Account
 * data, the leaderboard and the room list are read from other singletons and turned into text,
 * sliders and spawned slot prefabs. Map selection is an index kept on ConnectMenu; the map buttons
 * move it and then redraw the preview.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class LobbyInterface : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so other scripts can reach the lobby only after this component has woken.
	/// </summary>
	public static LobbyInterface instance;

	public GameObject Loadout;
	public GameObject Create;
	public GameObject Find;
	public GameObject Players;
	public GameObject Settings;
	public GameObject ChangeRegion;
	public GameObject HowToPlay;
	public GameObject Credits;
    public GameObject MaxAiOption, MaxAiOption2, MaxAiOption3;
	public InputField PlayerNameField;
	public Slider ExperienceBar;
	public Text Level;
	public Text Rank;
	public Text OnlinePlayers;
	public Text LobbyInfo;
	public GameObject MatchSlot;
	public Transform FindMatchScrollRectContent;
	public GameObject RankingSlot;
	public Transform RankingScrollRectContent;
	public IntegerSettingController RoundTime;
	public IntegerSettingController MaxPlayers;
	public InputField MatchName;
	public InputField MatchPassword;
	public Text MapName;
	public Image MapPreview;
	public Text QualityLevel;
	public Slider Sensitivity;
	public Image RankSprite;
	public Text gamesWon;
	public Text gamesLost;
	
	[HideInInspector]
	public bool isEnteringPassword = false;

	/// <summary>
	/// Index of the open panel, from -1 (Loadout) to 6 (Credits); only 1 (Find) matters to Update.
	/// </summary>
	private int curScreen;
	/// <summary>
	/// Seconds since the last automatic match-list rebuild; reset to zero whenever another screen
	/// is open.
	/// </summary>
	private float ServerListTimer;



	void Awake() {
		instance = this;
	}

	public void SetMapName()
	{
		// Hands the typed name to ConnectMenu for room creation and also saves it under
		// "LastRoomName" so it persists between sessions.
		ConnectMenu.instance.newRoomName = MatchName.text;
		PlayerPrefs.SetString("LastRoomName", MatchName.text);
	}

	/// <summary>
	/// Copies the signed-in account into the profile widgets, then has Stats refresh itself. Any
	/// exception stops the copy at that point and is swallowed, so later fields keep their old
	/// values.
	/// </summary>
	public void Feed() {
		try {
			// Shows only the part before the first '@', so "sam@x" becomes "sam"; a name with no
			// '@' is shown whole.
			PlayerNameField.text = Authentication.instance.MyAccount.username.Split('@')[0];
			// The bar's capacity grows with level: with baseExp 100 at level 3 the bar fills at
			// 300 experience.
			ExperienceBar.maxValue = GameResources.instance.baseExp * Authentication.instance.MyAccount.level;
			ExperienceBar.value = Authentication.instance.MyAccount.experience;
			Level.text = Authentication.instance.MyAccount.level.ToString();
			Rank.text = "Rank: #" + Authentication.instance.MyAccount.PositionInRanking;
			RankSprite.sprite = GameResources.instance.GetRankSpriteByLevel(Authentication.instance.MyAccount.level);

			this.gamesWon.text = "Games won: " + Authentication.instance.MyAccount.gamesWon;
			this.gamesLost.text = "Games lost: " + Authentication.instance.MyAccount.gamesLost;

			Stats.instance.Feed();
		}
		catch{}
	}

	public void GetLeaderboard(string id) {
		Authentication.instance.GetLeaderboard(id);
	}

	/// <summary>
	/// Clears the ranking list, adds one slot per account in array order, then numbers the slots
	/// from 1.
	/// </summary>
	public void FeedRanking(LeaderboardAccount[] accounts) {
		// Destroy only takes effect at the end of the frame, so the old slots are still children
		// while the loops below run.
		foreach (Transform child in RankingScrollRectContent)
			Object.Destroy(child.gameObject);

		foreach(LeaderboardAccount account in accounts) {
			GameObject slot = Instantiate(RankingSlot, Vector3.zero, Quaternion.identity);
			slot.transform.SetParent(RankingScrollRectContent.transform);
			slot.transform.SetAsLastSibling();
			slot.GetComponent<RankingPlayerSpot>().account = account;
			slot.GetComponent<RankingPlayerSpot>().Feed();
		}

		for(int i = 0; i < RankingScrollRectContent.childCount; i++) {
			RankingPlayerSpot rps = RankingScrollRectContent.GetChild(i).GetComponent<RankingPlayerSpot>();
			// Skips the old slots that are still counted. With 10 old and 10 new slots, childCount
			// is 20, so the first new slot (i = 10) gets 10 + 1 + 10 - 20 = 1. The old slots get
			// zero or negative numbers just before they are destroyed.
			rps.account.PositionInRanking = i + 1 + accounts.Length - RankingScrollRectContent.childCount;
			rps.Rank.text = "" + rps.account.PositionInRanking;
		}
	}

	void LateUpdate() {
		// Runs every frame after other updates so the cursor stays unlocked while the lobby is
		// active.
		GameResources.instance.CursorLocked = false;

		// The Unity UI rich-text color tag tints only the player count.
		OnlinePlayers.text = "<color=yellow>" + PhotonNetwork.countOfPlayersInRooms + "</color> Players Playing";
		
	}

	void Update() {
		if(curScreen == 1){
			ServerListTimer += Time.deltaTime;
			// The refresh waits while a password is being typed, because FeedMatchList destroys
			// every slot, including the one holding the open password field.
			if(ServerListTimer >= 1.5f && !isEnteringPassword) {
				FeedMatchList();
				ServerListTimer = 0;
			}
		}
		else {
			ServerListTimer = 0;
		}
	}

	/// <summary>
	/// Throws away every match slot and spawns a fresh one per room in ConnectMenu.allRooms, each
	/// filled through MatchSpot.Feed.
	/// </summary>
	public void FeedMatchList() {
		foreach (Transform child in FindMatchScrollRectContent.transform)
			Object.Destroy(child.gameObject);

		LobbyInfo.text = "> Lobby -> " + ConnectMenu.instance.regionConnected;

		for (int i = 0; i < ConnectMenu.instance.allRooms.Length; i++) {
			GameObject slot = Instantiate(MatchSlot, Vector3.zero, Quaternion.identity);
			slot.transform.SetParent(FindMatchScrollRectContent.transform);
			slot.transform.SetAsLastSibling();
			slot.GetComponent<MatchSpot>().Feed(ConnectMenu.instance.allRooms[i]);
		}
	}

	/// <summary>
	/// Each case turns on exactly one panel and turns off the other seven. Values outside -1..6
	/// still update curScreen but change no panel.
	/// </summary>
	public void SetScreen(int screen) {
		curScreen = screen;
		switch(screen) {
			case -1:
			Loadout.SetActive(true);
			Create.SetActive(false);
			Find.SetActive(false);
			Players.SetActive(false);
			Settings.SetActive(false);
			ChangeRegion.SetActive(false);
			HowToPlay.SetActive(false);
			Credits.SetActive(false);
			break;

			case 0:
			Loadout.SetActive(false);
			Create.SetActive(true);
			Find.SetActive(false);
			Players.SetActive(false);
			Settings.SetActive(false);
			ChangeRegion.SetActive(false);
			HowToPlay.SetActive(false);
			Credits.SetActive(false);

			// Random.Range with integers excludes the maximum, so the suggested name runs from
			// "Room: 0" to "Room: 999".
			MatchName.text = "Room: " + Random.Range(0, 1000);
			RoundTime.Feed();
			MaxPlayers.Feed();

			break;

			case 1:
			    // A failure while switching to Find is swallowed, so the panels may be left partly
			    // switched.
			    try{
				Loadout.SetActive(false);
				Create.SetActive(false);
				Find.SetActive(true);
				Players.SetActive(false);
				Settings.SetActive(false);
				ChangeRegion.SetActive(false);
				HowToPlay.SetActive(false);
				Credits.SetActive(false);
				FeedMatchList();
				}
				catch{}
			break;

			case 2:
			Loadout.SetActive(false);
			Create.SetActive(false);
			Find.SetActive(false);
			Players.SetActive(true);
			Settings.SetActive(false);
			ChangeRegion.SetActive(false);
			HowToPlay.SetActive(false);
			Credits.SetActive(false);
			break;

			case 3:
			Loadout.SetActive(false);
			Create.SetActive(false);
			Find.SetActive(false);
			Players.SetActive(false);
			Settings.SetActive(true);
			ChangeRegion.SetActive(false);
			HowToPlay.SetActive(false);
			Credits.SetActive(false);
			break;

			case 4:
			Loadout.SetActive(false);
			Create.SetActive(false);
			Find.SetActive(false);
			Players.SetActive(false);
			Settings.SetActive(false);
			ChangeRegion.SetActive(true);
			HowToPlay.SetActive(false);
			Credits.SetActive(false);
			break;

			case 5:
			Loadout.SetActive(false);
			Create.SetActive(false);
			Find.SetActive(false);
			Players.SetActive(false);
			Settings.SetActive(false);
			ChangeRegion.SetActive(false);
			HowToPlay.SetActive(true);
			Credits.SetActive(false);
			break;

			case 6:
			Loadout.SetActive(false);
			Create.SetActive(false);
			Find.SetActive(false);
			Players.SetActive(false);
			Settings.SetActive(false);
			ChangeRegion.SetActive(false);
			HowToPlay.SetActive(false);
			Credits.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Moves to the next map and wraps to the start: with 3 maps, index 2 goes to 0.
	/// </summary>
	public void NextMap() {
		if(ConnectMenu.instance.selectedMap + 1 < ConnectMenu.instance.allMaps.Count)
			ConnectMenu.instance.selectedMap++;
		else
			ConnectMenu.instance.selectedMap = 0;

		UpdateMapPreview();
	}

	/// <summary>
	/// Moves to the previous map and wraps to the end: with 3 maps, index 0 goes to 2.
	/// </summary>
	public void PreviousMap() {
		if(ConnectMenu.instance.selectedMap - 1 >= 0)
			ConnectMenu.instance.selectedMap--;
		else
			ConnectMenu.instance.selectedMap = ConnectMenu.instance.allMaps.Count - 1;

		UpdateMapPreview();
	}

	public void UpdateMapPreview() {
		// Reads the map at ConnectMenu.selectedMap, so the index must already be within allMaps.
		MapName.text = "Map: " + ConnectMenu.instance.allMaps[ConnectMenu.instance.selectedMap].mapName;
		
		// Hack to be able to extract texture that weren't built inside the Unity Editor
		MapPreview.sprite = Sprite.Create(ConnectMenu.instance.allMaps[ConnectMenu.instance.selectedMap].mapPreview, new Rect(0, 0, ConnectMenu.instance.allMaps[ConnectMenu.instance.selectedMap].mapPreview.width, ConnectMenu.instance.allMaps[ConnectMenu.instance.selectedMap].mapPreview.height), Vector2.zero);
	}

	/// <summary>
	/// A non-empty entry becomes both the saved "CustomName" and the Photon player name. An empty
	/// entry saves the current Photon name and writes it back into the field instead.
	/// </summary>
	public void SetCustomPlayerName(InputField playerNameField) {
		if(!string.IsNullOrEmpty(playerNameField.text)) {
			PlayerPrefs.SetString("CustomName", playerNameField.text);
			PhotonNetwork.player.name = playerNameField.text;
		}
		else {
			PlayerPrefs.SetString("CustomName", PhotonNetwork.player.name);
			playerNameField.text = PhotonNetwork.player.name;
		}
	}

}
