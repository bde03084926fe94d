// The LOGIN and Main scenes and the rows they list, built in code.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	// GameResources.GameWeapons: a WeaponScript.weaponName matches one of these.
	public static readonly string[] Guns = { "Rifle", "Shotgun", "Sniper", "Pistol" };

	// LOGIN: the objects kept across scenes (made once), the lobby, and over it the login, e-mail and welcome windows.
	public static void Login()
	{
		Kept();
		Transform c = LobbyCanvas();
		UIHandler ui = c.gameObject.AddComponent<UIHandler>();
		LoginInterface login = Kit.Ui("Login", c).AddComponent<LoginInterface>();
		ui.LoginInterface = login.gameObject;
		Transform t = login.transform;
		login.Feedback = Kit.Text("Feedback", t);
		login.Main = Kit.Ui("Main", t);
		Transform m = login.Main.transform;
		login.Username = Kit.Field("Username", m);
		login.Password = Kit.Field("Password", m);
		Menu("Login", m, "Log in", ButtonAction.Login);
		Menu("SignUp", m, "Create an account", ButtonAction.ShowRegister);
		Menu("Guest", m, "Play as guest", ButtonAction.PlayAsGuest);
		login.RecoverField = Kit.Field("RecoverEmail", m);
		Menu("Recover", m, "Recover password", ButtonAction.Recover);
		login.Register = Kit.Ui("Register", t, false);
		Transform r = login.Register.transform;
		login.RegisterUsername = Kit.Field("Email", r);
		login.RegisterPassword = Kit.Field("Password", r);
		login.RegisterPasswordConfirm = Kit.Field("Confirm", r);
		Menu("Create", r, "Register", ButtonAction.Register);
		Menu("Back", r, "Back", ButtonAction.GoLoginMain);
		login.m_keepOrReset = Kit.Ui("KeepOrReset", t, false);
		Transform k = login.m_keepOrReset.transform;
		Kit.Text("Text", k, "Keep the progress saved on this device for your account, or start over?");
		Menu("Keep", k, "Keep", ButtonAction.Keep);
		Menu("Reset", k, "Reset", ButtonAction.Reset);

		login.m_emailIsALiePopup = Kit.Ui("EmailPopup", c, false);
		Transform e = login.m_emailIsALiePopup.transform;
		ResubmitEmailField resubmit = e.gameObject.AddComponent<ResubmitEmailField>();
		Kit.Text("Text", e, "Your username is not an e-mail address: enter your e-mail to keep your account.");
		resubmit.m_inputField = Kit.Field("Email", e);
		resubmit.feedback = Kit.Text("Feedback", e);
		Kit.Button("Submit", e, "Submit", resubmit.Resubmit);

		ui.UserInfoAndRegionSelect = Kit.Ui("Welcome", c, false);
		Transform w = ui.UserInfoAndRegionSelect.transform;
		WelcomeWindowBehaviour welcome = Kit.Ui("Window", w).AddComponent<WelcomeWindowBehaviour>();
		welcome.Username = Kit.Text("Username", welcome.transform);
		welcome.Experience = Kit.Text("Experience", welcome.transform);
		welcome.Level = Kit.Text("Level", welcome.transform);
		welcome.RankSprite = Kit.Image("Rank", welcome.transform);
		Regions(w);
	}

	// Main: the lobby once connected to a region, with the news reel and music.
	public static void MainMenu()
	{
		Transform c = LobbyCanvas();
		GameObject reel = Kit.Ui("News", c);
		reel.AddComponent<GridLayoutGroup>();
		BBCNewsReel news = reel.AddComponent<BBCNewsReel>();
		news.news = new[] { "Survival: hold out against the waves with your friends.", "Team deathmatch: the first team to the top wins.", "Level up to unlock ranks." };
		news.prefab = Prefabs.NewsItem;
		Kit.Text("Connected", c, "Connected").gameObject.AddComponent<DisableAfterXSeconds>().lifeTime = 3;
		Kit.Obj<AudioSource>("Music").gameObject.AddComponent<PlayRandomSound>().audioClips = new[] { new AudioClip { name = "lobby1" }, new AudioClip { name = "lobby2" } };
	}

	// GameResources, Feedback, ConnectMenu and Authentication keep themselves (DontDestroyOnLoad); a LogOut destroys Authentication.
	static void Kept()
	{
		if (!GameResources.instance)
		{
			GameResources res = Kit.Obj<GameResources>("GameResources");
			res.ExpForKill = 1f;
			res.levelUpClip = new AudioClip { name = "levelUp" };
			// AI.cs plays clip N-1 at a kill streak of N, up to 11.
			res.KillSpreeClips = new AudioClip[11];
			for (int i = 0; i < 11; i++) res.KillSpreeClips[i] = new AudioClip { name = "spree" + i };
			foreach (string gun in Guns) res.GameWeapons.Add(new Weapon { Name = gun, Icon = new Sprite { name = gun }, AddOnStart = true });
		}
		if (!Feedback.instance)
		{
			GameObject root = Kit.Ui("Feedback");
			root.AddComponent<Canvas>();
			Feedback fb = root.AddComponent<Feedback>();
			fb.FeedbackObj = Kit.Ui("Popup", root.transform, false);
			fb.FeedbackText = Kit.Text("Text", fb.FeedbackObj.transform);
			fb.m_loadingObject = Kit.Ui("Loading", root.transform, false);
			Kit.Text("Text", fb.m_loadingObject.transform, "Loading...");
			Kit.Text("Countdown", fb.m_loadingObject.transform).gameObject.AddComponent<eztimer>();
		}
		if (!ConnectMenu.instance)
		{
			ConnectMenu connect = Kit.Obj<ConnectMenu>("ConnectMenu");
			connect.oldLoadout = new List<Weapon>();
			// The Singleplayer menu's first visit picks its locks by this (the first enemy type).
			connect.enemyType = "Zombies";
			// The match settings that no menu sets: bots per player in multiplayer rooms and AI alive at once in single
			// player, objects to find (of 5 hiding spots), minutes to survive.
			connect.maxAi = 2;
			connect.objectsToFind = 3;
			connect.MatchTime = 1;
			connect.allMaps = new List<ConnectMenu.AllMaps> { new ConnectMenu.AllMaps { mapName = Boot.MultiplayerMap, mapPreview = new Texture2D(256, 128) { name = Boot.MultiplayerMap } } };
		}
		if (!Authentication.instance)
		{
			Authentication auth = Kit.Obj<Authentication>("Authentication");
			auth.possibleGuestNames = new List<string> { "Rookie", "Trooper", "Recruit" };
			auth.MyAccount = new Account { IsGuest = true };
		}
	}

	// The lobby that both scenes hold (Authentication calls it in LOGIN): its menu, user panel, screens and the version popup.
	static Transform LobbyCanvas()
	{
		GameObject canvas = Kit.Ui("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<MenuButtonHandler>();
		canvas.AddComponent<Settings>();
		Transform c = canvas.transform;
		LobbyInterface lobby = Kit.Ui("Lobby", c).AddComponent<LobbyInterface>();
		Transform l = lobby.transform;
		lobby.OnlinePlayers = Kit.Text("Online", l);
		Transform menu = Kit.Ui("Menu", l).transform;
		Menu("Loadout", menu, "Loadout", ButtonAction.ShowLoadout);
		Menu("Create", menu, "Create match", ButtonAction.ShowCreate);
		Menu("Find", menu, "Find match", ButtonAction.ShowFind);
		Menu("Players", menu, "Players", ButtonAction.ShowPlayers);
		Menu("Settings", menu, "Settings", ButtonAction.OpenMenuSettings);
		Menu("Region", menu, "Change region", ButtonAction.OpenChangeRegion);
		Menu("HowToPlay", menu, "How to play", ButtonAction.HowToPlay);
		Menu("Credits", menu, "Credits", ButtonAction.Credits);
		Menu("Singleplayer", menu, "Singleplayer", ButtonAction.Singleplayer);
		Menu("LogOut", menu, "Log out", ButtonAction.LogOut);

		Transform user = Kit.Ui("User", l).transform;
		lobby.PlayerNameField = Kit.Field("Name", user);
		Kit.Button("SetName", user, "Set name", () => lobby.SetCustomPlayerName(lobby.PlayerNameField));
		Kit.Button("Push", user, "Save progress", () => Authentication.instance.PushProgress());
		lobby.ExperienceBar = Kit.Ui("Experience", user).AddComponent<Slider>();
		lobby.Level = Kit.Text("Level", user);
		lobby.Rank = Kit.Text("Rank", user);
		lobby.RankSprite = Kit.Image("RankIcon", user);
		lobby.gamesWon = Kit.Text("Won", user);
		lobby.gamesLost = Kit.Text("Lost", user);
		Stats stats = Kit.Ui("Stats", user).AddComponent<Stats>();
		stats.Kills = Kit.Text("Kills", stats.transform);
		stats.Deaths = Kit.Text("Deaths", stats.transform);
		stats.ZombieKills = Kit.Text("ZombieKills", stats.transform);
		stats.GamesPlayed = Kit.Text("Played", stats.transform);
		stats.GamesWon = Kit.Text("Won", stats.transform);
		stats.GamesLost = Kit.Text("Lost", stats.transform);

		lobby.Loadout = Page("Loadout", l, "Loadout: the guns you carry into a match.");
		for (int i = 0; i < Guns.Length; i++)
			Kit.Text(Guns[i], lobby.Loadout.transform).gameObject.AddComponent<LoadoutSlot>().index = i;
		lobby.Create = Page("Create", l, "Create a match");
		Transform cr = lobby.Create.transform;
		lobby.MatchName = Kit.Field("Name", cr);
		lobby.MatchPassword = Kit.Field("Password", cr);
		lobby.MapName = Kit.Text("Map", cr);
		lobby.MapPreview = Kit.Image("Preview", cr);
		Kit.Button("PreviousMap", cr, "<", lobby.PreviousMap);
		Kit.Button("NextMap", cr, ">", lobby.NextMap);
		Kit.Image(Boot.MultiplayerMap, Kit.Ui("Maps", cr).transform).gameObject.AddComponent<MapSlotButton>();
		lobby.RoundTime = Stepper("RoundTime", cr, SettingType.RoundDuration);
		lobby.MaxPlayers = Stepper("MaxPlayers", cr, SettingType.MaxPlayers);
		Transform modes = Kit.Ui("Modes", cr).transform;
		foreach (string mode in new[] { "TDM", "DM", "Survival", "YouVsBots" })
			Kit.Button(mode, modes, mode, () => ConnectMenu.instance.SetGameMode(mode));
		// The match name is taken as the field is left, before the room is created.
		Kit.Button("Create", cr, "Create", lobby.SetMapName).gameObject.AddComponent<MenuButton>().action = ButtonAction.CreateRoom;

		lobby.Find = Page("Find", l, "Find a match");
		lobby.LobbyInfo = Kit.Text("Info", lobby.Find.transform);
		Menu("Refresh", lobby.Find.transform, "Refresh", ButtonAction.RefreshServerList);
		lobby.FindMatchScrollRectContent = Kit.Ui("Rooms", lobby.Find.transform).transform;
		lobby.MatchSlot = Prefabs.MatchSlot;

		// Child 0 the ranking, child 1 what a guest sees instead.
		lobby.Players = Kit.Ui("Players", l, false);
		Transform ranking = Kit.Ui("Ranking", lobby.Players.transform, false).transform;
		Kit.Button("Kills", ranking, "Most kills", () => lobby.GetLeaderboard("Kills"));
		Kit.Button("Played", ranking, "Most played", () => lobby.GetLeaderboard("Played"));
		lobby.RankingScrollRectContent = Kit.Ui("Rows", ranking).transform;
		lobby.RankingSlot = Prefabs.RankingSlot;
		Kit.Text("Guest", lobby.Players.transform, "Log in with an account to see the ranking.");

		lobby.Settings = Page("Settings", l, "Settings");
		lobby.QualityLevel = Kit.Text("Quality", lobby.Settings.transform);
		lobby.Sensitivity = Kit.Ui("Sensitivity", lobby.Settings.transform).AddComponent<Slider>();
		lobby.Sensitivity.maxValue = 10f;
		lobby.ChangeRegion = Page("Region", l, "Choose a region");
		Regions(lobby.ChangeRegion.transform);
		lobby.HowToPlay = Page("HowToPlay", l, "WASD to move, mouse to aim and fire, R to reload, Tab for the scores.");
		lobby.Credits = Page("Credits", l, "Made with Unity and Photon.");

		VersionChecker version = canvas.AddComponent<VersionChecker>();
		version.popup = Kit.Ui("VersionPopup", c, false);
		Kit.Text("Text", version.popup.transform, "A newer version of the game is out: update to join this match.");
		OpenLinkAndQuit link = version.popup.AddComponent<OpenLinkAndQuit>();
		Kit.Button("Update", version.popup.transform, "Update", () => link.Open("http://www.gameportal.example/"));
		return c;
	}

	static MenuButton Menu(string name, Transform parent, string label, ButtonAction action)
	{
		GameObject go = Kit.Ui(name, parent);
		go.AddComponent<Image>().color = Color.grey;
		MenuButton b = go.AddComponent<MenuButton>();
		b.action = action;
		Kit.Text(name + "Label", go.transform, label);
		return b;
	}

	static GameObject Page(string name, Transform parent, string title)
	{
		GameObject go = Kit.Ui(name, parent, false);
		Kit.Text("Title", go.transform, title);
		return go;
	}

	static IntegerSettingController Stepper(string name, Transform parent, SettingType type)
	{
		IntegerSettingController s = Kit.Ui(name, parent).AddComponent<IntegerSettingController>();
		s.type = type;
		s.text = Kit.Text("Value", s.transform);
		Kit.Button("Less", s.transform, "-", s.Previous);
		Kit.Button("More", s.transform, "+", s.Next);
		return s;
	}

	static void Regions(Transform parent)
	{
		Menu("US", parent, "USA", ButtonAction.JoinRegionUS);
		Menu("EU", parent, "Europe", ButtonAction.JoinRegionEU);
		Menu("AS", parent, "Asia", ButtonAction.JoinRegionAS);
	}
}

public static partial class Prefabs
{
	internal static GameObject RankingSlot, MatchSlot, NewsItem;

	// The lobby's rows: a ranking row, a room row (its Join button calls its own row) and a news line.
	static void Lobby()
	{
		RankingSlot = EngineHost.Prefab("RankingSlot", root =>
		{
			root.AddComponent<RectTransform>();
			RankingPlayerSpot spot = root.AddComponent<RankingPlayerSpot>();
			Transform t = root.transform;
			spot.Rank = Kit.Text("Rank", t);
			spot.Username = Kit.Text("Username", t);
			spot.Level = Kit.Text("Level", t);
			spot.Kills = Kit.Text("Kills", t);
			spot.Deaths = Kit.Text("Deaths", t);
			spot.ZombieKills = Kit.Text("ZombieKills", t);
			spot.GamesPlayed = Kit.Text("Played", t);
			spot.GamesWon = Kit.Text("Won", t);
			spot.GamesLost = Kit.Text("Lost", t);
		});
		MatchSlot = EngineHost.Prefab("MatchSlot", root =>
		{
			root.AddComponent<RectTransform>();
			root.AddComponent<Image>();
			MatchSpot spot = root.AddComponent<MatchSpot>();
			spot.HoverColor = Color.yellow;
			Transform t = root.transform;
			spot.MatchName = Kit.Text("Name", t);
			spot.MapName = Kit.Text("Map", t);
			spot.Players = Kit.Text("Players", t);
			spot.lockObject = Kit.Text("Lock", t, "Password").gameObject;
			spot.lockObject.SetActive(false);
			spot.PassObject = Kit.Ui("Password", t, false);
			spot.PasswordAdvice = Kit.Text("Advice", spot.PassObject.transform, "Enter the password");
			spot.PasswordInput = Kit.Field("Input", spot.PassObject.transform);
			GameObject join = Kit.Ui("Join", t);
			Kit.Text("JoinLabel", join.transform, "Join");
			ClickMessage click = join.AddComponent<ClickMessage>();
			click.target = root;
			click.method = "JoinMatch";
			root.AddComponent<RoomRow>();
		});
		NewsItem = EngineHost.Prefab("NewsItem", root =>
		{
			root.AddComponent<RectTransform>();
			root.AddComponent<Text>();
		});
	}
}

// A click that calls a method on a target saved with it, as an editor-wired button does: a copy of a prefab calls its own copy.
public class ClickMessage : MonoBehaviour, IPointerClickHandler
{
	public GameObject target;
	public string method;

	public void OnPointerClick(PointerEventData data) { target.SendMessage(method); }
}

// A gun on the loadout screen (that screen's script is not in src/): a click takes it out of ConnectMenu's loadout or puts it
// back, and saves every gun's slot as ConnectMenu.Start reads them on the next start (loadoutslot_i: -1 for a gun left
// out, as a slot never saved reads).
public class LoadoutSlot : MonoBehaviour, IPointerClickHandler
{
	public int index;

	Weapon Gun { get { return GameResources.instance.GameWeapons[index]; } }

	void Update() { GetComponent<Text>().text = Gun.Name + (ConnectMenu.instance.Loadout.Contains(Gun) ? ": in the loadout" : ": left out"); }

	public void OnPointerClick(PointerEventData data)
	{
		bool had = ConnectMenu.instance.Loadout.Remove(Gun);
		if (!had) ConnectMenu.instance.Loadout.Add(Gun);
		for (int i = 0; i < GameResources.instance.GameWeapons.Count; i++)
			PlayerPrefs.SetInt("loadoutslot_" + i, ConnectMenu.instance.Loadout.Contains(GameResources.instance.GameWeapons[i]) ? i : -1);
	}
}

// Names a room row after its room ('_' for a space), so that the host's paths tell the rows apart.
public class RoomRow : MonoBehaviour
{
	void LateUpdate() { name = GetComponent<MatchSpot>().room.name.Replace(' ', '_'); }
}
