// The lobby of the Main scene over the Photon stand-in, entered as a guest from LOGIN.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Every test enters as a guest from LOGIN and picks a region in the Welcome window; rooms made by
/// other players are added with Program.Room.
/// </summary>
public class LobbyTests : Play
{
	/// <summary>
	/// The region names a button under Canvas/Welcome, such as "US", "EU" or "AS".
	/// </summary>
	static void Enter(string region = "US")
	{
		Boot.LoadLogin();
		Click("Canvas/Login/Main/Guest");
		Click("Canvas/Welcome/" + region);
	}

	/// <summary>
	/// Only lines under Canvas/News are kept, in the order Describe gives them, so index 0 is the
	/// first news item.
	/// </summary>
	static string[] News() { return EngineHost.Describe().Where(l => l.StartsWith("Canvas/News/")).ToArray(); }

	[Fact]
	public void RegionConnectsAndChanges()
	{
		Enter();
		Assert.Equal("Main", EngineHost.SceneName);
		// The button "US" shows as "USA" in the info line, and "AS" shows as "Asia" further down.
		Assert.Equal("> Lobby -> USA", TextAt("Canvas/Lobby/Find/Info"));
		Click("Canvas/Lobby/Menu/Region");
		// Opening the region screen drops the connection, and choosing a region connects again.
		Assert.False(PhotonNetwork.connected);
		Click("Canvas/Lobby/Region/AS");
		Assert.True(PhotonNetwork.connected);
		Assert.Equal("> Lobby -> Asia", TextAt("Canvas/Lobby/Find/Info"));
	}

	[Fact]
	public void ScreensAndUserPanel()
	{
		// The stub Slider clamps its value, so the 3 checked at the end must also lie inside the
		// slider's range.
		PlayerPrefs.SetFloat("sens", 3f);
		Enter("EU");
		Assert.Equal("Kills: 0", TextAt("Canvas/Lobby/User/Stats/Kills"));
		Assert.Equal("Games won: 0", TextAt("Canvas/Lobby/User/Won"));
		Assert.Equal(Authentication.instance.MyAccount.username, At("Canvas/Lobby/User/Name").GetComponent<InputField>().text);
		string[] pages = { "Loadout", "Create", "Find", "Players", "Settings", "HowToPlay", "Credits" };
		foreach (string p in pages)
		{
			Click("Canvas/Lobby/Menu/" + p);
			// After each click, exactly one page is expected to be shown: the one just clicked.
			Assert.Equal(new[] { p }, pages.Where(q => EngineHost.Find("Canvas/Lobby/" + q) != null));
			if (p == "Settings") Assert.Equal("High", TextAt("Canvas/Lobby/Settings/Quality"));
		}
		Assert.Equal(3f, LobbyInterface.instance.Sensitivity.value);
	}

	[Fact]
	public void RoomSettingsGoIntoTheRoom()
	{
		Enter();
		Click("Canvas/Lobby/Menu/Create");
		Click("Canvas/Lobby/Create/NextMap");
		// Next and then Previous must bring back the map shown before, which the direct Arena
		// click then confirms.
		Click("Canvas/Lobby/Create/PreviousMap");
		Click("Canvas/Lobby/Create/Maps/Arena");
		Assert.Equal("Map: Arena", TextAt("Canvas/Lobby/Create/Map"));
		Assert.Equal("Arena", LobbyInterface.instance.MapPreview.sprite.texture.name);
		Click("Canvas/Lobby/Create/RoundTime/Less");
		Click("Canvas/Lobby/Create/MaxPlayers/More");
		Click("Canvas/Lobby/Create/MaxPlayers/More");
		Assert.Equal("10", TextAt("Canvas/Lobby/Create/RoundTime/Value"));
		Assert.Equal("10", TextAt("Canvas/Lobby/Create/MaxPlayers/Value"));
		Click("Canvas/Lobby/Create/Modes/Survival");
		// Switching to Survival lowers the player count to 4 even though it read 10 before.
		Assert.Equal("4", TextAt("Canvas/Lobby/Create/MaxPlayers/Value"));
		Click("Canvas/Lobby/Create/MaxPlayers/More");
		Click("Canvas/Lobby/Create/MaxPlayers/More");
		Assert.Equal("6", TextAt("Canvas/Lobby/Create/MaxPlayers/Value")); // the most for bots
		Click("Canvas/Lobby/Create/Modes/DM");
		Type("Canvas/Lobby/Create/Name", "Duel");
		Type("Canvas/Lobby/Create/Password", "pw");
		Type("Canvas/Lobby/User/Name", "Ace");
		// SetName sets the Photon player name and saves it under CustomName, as the last two
		// assertions check.
		Click("Canvas/Lobby/User/SetName");
		Click("Canvas/Lobby/Create/Create");
		Room room = PhotonNetwork.room;
		// The room is named from the typed name, ": " and the mode.
		Assert.Equal("Duel: DM", room.name);
		Assert.Contains(room, PhotonNetwork.GetRoomList()); // listed for others to find
		Assert.Equal(8, room.maxPlayers);
		Assert.Equal(new object[] { "Arena", 10, "DM", "pw" }, new[] { "MapName", "RoundDuration", "GameMode", "Password" }.Select(k => room.customProperties[k]));
		Assert.Equal("Ace", PhotonNetwork.player.name);
		Assert.Equal("Ace", PlayerPrefs.GetString("CustomName"));
	}

	[Fact]
	public void CreateRoomLoadsItsMap()
	{
		Enter();
		Click("Canvas/Lobby/Menu/Create");
		Type("Canvas/Lobby/Create/Name", "Mine");
		Click("Canvas/Lobby/Create/Create");
		Seconds(1.5f);
		Assert.Equal("Arena", EngineHost.SceneName);
		Assert.Equal("Mine: TDM", PhotonNetwork.room.name);
		// The player who creates the room is expected to be its master client.
		Assert.True(PhotonNetwork.isMasterClient);
	}

	[Fact]
	public void FindAndJoinRoom()
	{
		Enter("EU");
		// This adds a room with 2 of 8 players, so joining it makes 3.
		Program.Room("Open", 2, 8);
		Click("Canvas/Lobby/Find/Refresh");
		Assert.Equal("2/8", TextAt("Canvas/Lobby/Find/Rooms/Open/Players"));
		Click("Canvas/Lobby/Find/Rooms/Open/Join");
		Assert.Equal(3, PhotonNetwork.room.playerCount);
		Seconds(1.5f);
		Assert.Equal("Arena", EngineHost.SceneName);
	}

	[Fact]
	public void NewsReelMusicAndSavedLoadout()
	{
		Enter();
		string[] first = News();
		Seconds(6f);
		// After six seconds the reel has moved by one item: the old second line is now the first.
		Assert.Equal(first[1], News()[0]);
		Assert.Equal("Canvas/News/NewsItem(Clone): Level up to unlock ranks.", News()[1]);
		AudioSource music = At("Music").GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.clip.name.StartsWith("lobby"));
		Click("Canvas/Lobby/Menu/Loadout");
		Click("Canvas/Lobby/Loadout/Sniper");
		Assert.Equal("Sniper: left out", TextAt("Canvas/Lobby/Loadout/Sniper"));
		// Resetting the host and booting again starts the game anew, so the loadout must come from
		// what was saved.
		EngineHost.Reset();
		Boot.Start();
		Enter();
		// With Sniper left out, the three other guns stay in their order.
		Assert.Equal(new[] { "Rifle", "Shotgun", "Pistol" }, ConnectMenu.instance.Loadout.Select(w => w.Name));
		Click("Canvas/Lobby/Menu/Loadout");
		Assert.Equal("Sniper: left out", TextAt("Canvas/Lobby/Loadout/Sniper"));
	}

	// With no loadout saved yet, the loadout is the guns marked to be added on the first start.
	[Fact]
	public void FirstStartTakesTheGunsMarkedForIt()
	{
		Boot.LoadLogin();
		GameResources.instance.GameWeapons[0].AddOnStart = false;
		// Destroying ConnectMenu makes the next Enter build a new one, which reads the AddOnStart
		// marks again.
		Object.Destroy(ConnectMenu.instance.gameObject); // the game starts anew with the same guns
		Frames(1);
		Enter();
		Assert.Equal(new[] { "Shotgun", "Sniper", "Pistol" }, ConnectMenu.instance.Loadout.Select(w => w.Name));
	}

	[Fact]
	public void MistakesShowTheirMessages()
	{
		Enter();
		Program.Room("Duel: TDM", 2, 8);
		Program.Room("Full", 4, 4);
		Program.Room("Locked", 1, 8, "secret");
		// The fifth argument marks this room so that joining it opens the version popup instead of
		// entering.
		Program.Room("New", 1, 8, "", "2");
		Click("Canvas/Lobby/Menu/Create");
		Type("Canvas/Lobby/Create/Name", "Duel");
		Click("Canvas/Lobby/Create/Create");
		// The typed "Duel" in the default mode gives "Duel: TDM", which clashes with the first
		// room.
		Assert.Equal("Room name in use please choose another :(", TextAt("Feedback/Popup/Text"));
		Click("Canvas/Lobby/Menu/Find");
		Click("Canvas/Lobby/Find/Rooms/Full/Join");
		Assert.Equal("Room full!", TextAt("Feedback/Popup/Text"));
		Click("Canvas/Lobby/Find/Rooms/Locked/Join");
		Type("Canvas/Lobby/Find/Rooms/Locked/Password/Input", "wrong");
		Click("Canvas/Lobby/Find/Rooms/Locked/Join");
		Assert.Equal("Incorrect Password!", TextAt("Canvas/Lobby/Find/Rooms/Locked/Password/Advice"));
		Click("Canvas/Lobby/Menu/Loadout");
		// Clicking every gun leaves the loadout empty for both refusals that follow.
		foreach (string gun in Scenes.Guns) Click("Canvas/Lobby/Loadout/" + gun);
		Click("Canvas/Lobby/Menu/Create");
		Click("Canvas/Lobby/Create/Create");
		Assert.Equal("Select at least one weapon on your loadout before creating a match!", TextAt("Feedback/Popup/Text"));
		// A refused creation must not leave the loading screen up.
		Assert.Null(EngineHost.Find("Feedback/Loading"));
		Click("Canvas/Lobby/Menu/Find");
		// The space in the room name becomes '_' in the path: "Duel: TDM" gives "Duel:_TDM".
		Click("Canvas/Lobby/Find/Rooms/Duel:_TDM/Join");
		Assert.Equal("Select at least one weapon on your loadout before entering a match!", TextAt("Feedback/Popup/Text"));
		Click("Canvas/Lobby/Find/Rooms/New/Join");
		Assert.NotNull(At("Canvas/VersionPopup/Update"));
		Assert.Null(EngineHost.Find("Canvas/Lobby"));
		Frames(60);
		// Sixty frames later the refused join must not have left the player in a room.
		Assert.Null(PhotonNetwork.room);
	}
}
