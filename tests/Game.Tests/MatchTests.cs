// The match on the Arena map as the host plays it (other players come with its `join`), and the rules behind them.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

public class MatchTests : ArenaPlay
{
	static RoomMultiplayerMenu Room { get { return RoomMultiplayerMenu.instance; } }
	static List<GameObject> Bots { get { return MultiplayerWaveManager.instance.aiAlive; } }

	static void SetRoom(string key, object value) { PhotonNetwork.room.SetCustomProperties(new Hashtable { { key, value } }); }

	// Kills n bots as they come, as a shot does (ApplyDamage to everyone).
	static void KillBots(int n)
	{
		for (; n > 0; Frames(1))
			foreach (GameObject bot in Bots.ToArray())
			{
				bot.GetPhotonView().RPC("ApplyDamage", PhotonTargets.All, 100);
				n--;
			}
	}

	// Joiners take the team that balance gives; the team with more players refuses me, the other respawns me on its side.
	[Fact]
	public void JoinersAreBalancedAndTheBiggerTeamRefusesMe()
	{
		Enter();
		Program.Join("Bob");
		Program.Join("Carl");
		Assert.Equal(new[] { "SWAT", "Mercenary", "SWAT" }, PhotonNetwork.playerList.Select(p => (string)p.customProperties["TeamName"]));
		EngineHost.Key(KeyCode.Tab);
		Assert.Equal("SWAT: 2", TextAt("Canvas/Scores/TeamAName"));
		Click("Canvas/Menu/JoinSWAT");
		Assert.Same(Me, Room.Player);
		Click("Canvas/Menu/JoinMercenary");
		Assert.True(Me == null);
		Assert.Equal("Mercenary", Room.Player.GetComponent<PlayerNetworkController>().playerTeam);
		Assert.Equal(180, Room.Player.transform.eulerAngles.y, 1);
		Assert.Null(EngineHost.Find("Canvas/Menu"));
	}

	// Team balance: a team is closed while it has more players than the other; spectators count for neither; YouVsBots never closes.
	[Fact]
	public void BalanceCountsTheTwoTeamsOnly()
	{
		Enter();
		PhotonServer.AddPlayer("Watcher").SetCustomProperties(new Hashtable { { "TeamName", "Spectators" } });
		Assert.True(Room.IsDisbalanced("SWAT"));
		Assert.False(Room.IsDisbalanced("Mercenary"));
		PhotonServer.AddPlayer("Merc").SetCustomProperties(new Hashtable { { "TeamName", "Mercenary" } });
		Assert.False(Room.IsDisbalanced("SWAT") || Room.IsDisbalanced("Mercenary"));
		PhotonServer.AddPlayer("Merc2").SetCustomProperties(new Hashtable { { "TeamName", "Mercenary" } });
		Assert.True(Room.IsDisbalanced("Mercenary"));
		SetRoom("GameMode", "YouVsBots");
		Assert.False(Room.IsDisbalanced("Mercenary"));
	}

	// The clock runs down, the round ends with the leader's win in DM, and ten seconds later it restarts with a new body and clock.
	[Fact]
	public void RoundEndsOnTheClockAndRestarts()
	{
		Enter("DM");
		Room.referenceTime -= 15 * 60 - 2;
		Frames(1);
		Assert.Equal("00:02", TextAt("Canvas/TimeAndScoresDM/Time"));
		Seconds(2);
		Assert.Equal(PhotonNetwork.player.name + " won!", TextAt("Canvas/WinScreen/WinText"));
		Assert.Equal("Victory", TextAt("Canvas/WinScreen/Win"));
		Assert.True(Me == null);
		Assert.Equal(1, Authentication.instance.MyAccount.gamesWon);
		Seconds(10);
		Assert.NotNull(Room.Player);
		Assert.Null(EngineHost.Find("Canvas/WinScreen"));
		Assert.StartsWith("14:5", TextAt("Canvas/TimeAndScoresDM/Time"));
	}

	// End of a round by mode: TDM by my team's score, YouVsBots by team 1 against the bots, DM by the most kills.
	[Theory]
	[InlineData("TDM", 2, 1, 0, "Your Team Won!", "Win")]
	[InlineData("TDM", 1, 2, 0, "Your Team Lost", "Lose")]
	[InlineData("TDM", 1, 1, 0, "Draw!", "Draw")]
	[InlineData("YouVsBots", 0, 1, 0, "Your Team Lost", "Lose")]
	[InlineData("DM", 0, 0, 2, "Ace won!", "Lose")]
	public void RoundResultByMode(string mode, int team1, int team2, int aceKills, string text, string panel)
	{
		Enter(mode);
		PhotonServer.AddPlayer("Ace").SetCustomProperties(new Hashtable { { "Kills", aceKills } });
		PhotonNetwork.room.SetCustomProperties(new Hashtable { { "Team1Score", team1 }, { "Team2Score", team2 } });
		Frames(1);
		Room.referenceTime -= 15 * 60 - 0.5f;
		Seconds(0.6f);
		Assert.Equal(text, TextAt("Canvas/WinScreen/WinText"));
		At("Canvas/WinScreen/" + panel);
	}

	// Tab shows the board of the mode with the joined player, the menu's Settings shows the quality, Back and Resume go back
	// to the game, Leave room goes back to the lobby.
	[Theory]
	[InlineData("TDM", "Canvas/Scores/TeamB")]
	[InlineData("DM", "Canvas/ScoresDM/Players")]
	public void TabBoardMenuSettingsResumeAndLeave(string mode, string board)
	{
		Enter(mode);
		Program.Join("Bob");
		EngineHost.Key(KeyCode.Tab);
		Assert.Contains(board + "/ScoreSlot(Clone)/Name: Bob", Screen());
		Click("Canvas/Menu/Settings");
		Assert.Equal(QualitySettings.names[QualitySettings.GetQualityLevel()], TextAt("Canvas/SettingsPanel/QualityLevel"));
		Click("Canvas/SettingsPanel/Back");
		Assert.False(Room.isPaused);
		EngineHost.Key(KeyCode.Tab);
		Click("Canvas/Menu/Resume");
		At("Canvas/HUD/Ammo");
		EngineHost.Key(KeyCode.Tab);
		Click("Canvas/Menu/Leave");
		Assert.Equal("Main", EngineHost.SceneName);
		Assert.Null(PhotonNetwork.room);
	}

	// Return opens the chat field, Return sends the line; a message from Bob shows in his team's colour.
	[Fact]
	public void ChatSendsOnReturnAndShowsEveryonesLines()
	{
		Enter();
		PhotonPlayer bob = Program.Join("Bob");
		EngineHost.Key(KeyCode.Return);
		Type("Canvas/Chat/Input", "hello team");
		EngineHost.Key(KeyCode.Return);
		Assert.Null(EngineHost.Find("Canvas/Chat/Input"));
		PhotonServer.RPC(bob, At("Canvas/Chat").GetPhotonView(), "SendChatMessage", " hi", "Mercenary");
		Frames(1);
		Assert.Equal(new[] { "<color=#FFEB04>  " + PhotonNetwork.player.name + ": </color><color=white> hello team</color>", "<color=#FF0000>  Bob: </color><color=white> hi</color>" },
			At("Canvas/Chat/Messages/Content").GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text));
	}

	// Bots come for me, in TDM and DM from between the teams, in YouVsBots from the Mercenary side; a dead one is replaced
	// after the spawn pause.
	[Theory]
	[InlineData("TDM", -1, 5)]
	[InlineData("DM", -1, 5)]
	[InlineData("YouVsBots", 19, 27)]
	public void BotsComeFromTheirSpawnsAndAreReplaced(string mode, float from, float to)
	{
		Enter(mode, 1);
		MultiplayerAi bot = Bots.Single().GetComponent<MultiplayerAi>();
		Assert.Same(Room.Player, bot.objectToAttack);
		Assert.InRange(bot.transform.position.z, from, to);
		KillBots(1);
		Assert.False(Bots.Single().activeSelf);
		Seconds(5);
		Assert.True(Bots.Single().activeSelf);
	}

	// Wave progress: a dead survivor watches while another lives and comes back with the wave; the clock counts down to each
	// wave, maxAi per player come at a time, and the last wave wins the round; the last survivor's death loses it.
	[Fact]
	public void SurvivalWavesComeInTurnAndEndTheRound()
	{
		Enter("Survival", 1);
		PhotonPlayer bob = Program.Join("Bob");
		Assert.StartsWith("The next wave begins in", TextAt("Canvas/WaveHud/Countdown"));
		Me.GetComponent<PlayerDamage>().ICEDoDamage(100);
		Frames(1);
		Assert.Equal("Survivors alive: 1", TextAt("Canvas/WaveHud/Survivors"));
		Assert.True(Room.roomCamera.activeSelf && !Room.roundEnded);
		Seconds(10);
		Assert.Equal("Wave 1: they come", TextAt("Canvas/WaveHud/WaveMessage"));
		Assert.Single(PhotonServer.Buffered, b => b.method == "WaveStarted");
		Assert.NotNull(Room.Player);
		Assert.Equal(2, Bots.Count);
		KillBots(3);
		Frames(2);
		Assert.Equal("Wave#: 2/2", TextAt("Canvas/WaveHud/Wave"));
		MultiplayerWaveManager.instance.maxAILimit = 1; // under maxAi per player for two
		Seconds(10);
		Frames(5);
		Assert.Single(Bots);
		KillBots(5);
		Frames(1);
		Assert.Equal("Your Team Won!", TextAt("Canvas/WinScreen/WinText"));
		PhotonServer.RemovePlayer(bob);
		Seconds(10);
		Room.Player.GetComponent<PlayerDamage>().ICEDoDamage(100);
		Frames(2);
		At("Canvas/WinScreen/Lose");
	}

	// The Shop marker opens the menu: health (the HUD follows the damage and the purchase), ammo and grenades cost their
	// price; Tab closes it. The Guns marker opens the gun menu, Close closes it.
	[Fact]
	public void ShopSellsHealthAmmoAndGrenadesAndTheGunMenuOpensAndCloses()
	{
		Enter();
		WeaponScript gun = Hands.SelectedWeapon;
		gun.machineGun.bulletsLeft = 5;
		Me.GetComponent<PlayerDamage>().ICEDoDamage(60);
		Click("Feedback/ShopMarker");
		Assert.Equal("40", TextAt("Canvas/HUD/Health"));
		Click("Canvas/BuyMenu/Panel/Items/Health/Buy");
		Assert.Equal("100", TextAt("Canvas/HUD/Health"));
		Click("Canvas/BuyMenu/Panel/Items/Ammo/Buy");
		Assert.Equal(30, gun.machineGun.bulletsLeft);
		Click("Canvas/BuyMenu/Panel/Items/Nades/Buy");
		Assert.Equal(6, Hands.allWeapons[1].grenadeLauncher.ammoCount);
		Assert.Equal("You brought 6 nades for $250", TextAt("Feedback/Popup/Text"));
		Assert.Equal("Upgrade points: 250", TextAt("Canvas/HUD/UpgradePoints"));
		EngineHost.Key(KeyCode.Tab);
		Assert.Null(EngineHost.Find("Canvas/BuyMenu"));
		Assert.False(Room.isPaused);
		Click("Feedback/GunShopMarker");
		Click("Canvas/BuyGunMenu/Close");
		Assert.Null(EngineHost.Find("Canvas/BuyGunMenu"));
	}

	// A joined rival is safe for its first seconds, then my bullets hurt it; a grenade and then bullets kill bots (money,
	// kills, a spree, a level up).
	[Fact]
	public void BulletsHurtRivalsAfterTheirSpawnProtectionAndGrenadesAndBulletsKillBots()
	{
		Enter();
		Program.Join("Bob");
		PlayerDamage bob = Object.FindObjectsOfType<PlayerDamage>().Single(d => d.gameObject != Me);
		Hold(KeyCode.Mouse0, 0.2f);
		Assert.Equal(100, bob.currentHp);
		Seconds(3);
		Hold(KeyCode.Mouse0, 0.2f);
		Assert.InRange(bob.currentHp, 0, 80);
		ConnectMenu.instance.maxAi = 1;
		Frames(2);
		Bots[0].transform.position = Me.transform.position + new Vector3(0, 0, 6);
		EngineHost.Key(KeyCode.G);
		Frames(20);
		Assert.Equal("First Blood!", TextAt("Canvas/Popup"));
		Assert.Equal(1100, IngameInterface.instance.upgradePoints);
		Seconds(5);
		Hold(KeyCode.Mouse0, 1);
		Assert.Equal("Double Kill!", TextAt("Canvas/Popup"));
		Assert.Equal(2, (int)PhotonNetwork.player.customProperties["Kills"]);
		Assert.Equal(2, Authentication.instance.MyAccount.level);
		At("Canvas/RankUp");
	}

	// Kill credit: a death counts for the killer that its owner names: not for me when a bot (0) or another player killed; in DM
	// no team scores.
	[Fact]
	public void KillCreditGoesToTheNamedKillerOnly()
	{
		Enter("DM");
		foreach (int killer in new[] { 0, -1, PhotonNetwork.player.ID })
		{
			PhotonView victim = Rival(new Vector3(8, 1, 0)).GetPhotonView();
			PhotonServer.RPC(victim.owner, victim, "Died", killer < 0 ? victim.ownerId : killer);
			Frames(1);
		}
		Assert.Equal(1, (int)PhotonNetwork.player.customProperties["Kills"]);
		Assert.Equal(1, Authentication.instance.MyAccount.experience);
		Assert.Equal(0, (int)PhotonNetwork.room.customProperties["Team1Score"] + (int)PhotonNetwork.room.customProperties["Team2Score"]);
		Assert.Single(WaveHumanSpectatorManager.instance.players);
	}

	// In DM my own grenade spares me, as my own bullets do.
	[Fact]
	public void MyOwnExplosionSparesMeInDM()
	{
		Enter("DM");
		Object.Instantiate(Resources.Load<GameObject>("Explosion"), Me.transform.position, Quaternion.identity);
		Frames(2);
		Assert.Equal(100, Me.GetComponent<PlayerDamage>().currentHp);
	}

	// Mode-dependent objects show only in their modes; the supply crate moves to one of its spots in Survival.
	[Theory]
	[InlineData("TDM", "TeamWalls TeamFlags")]
	[InlineData("DM", "TeamWalls")]
	[InlineData("Survival", "Barricades Sandbags WaveSign TeamFlags")]
	[InlineData("YouVsBots", "TeamWalls TeamFlags")]
	public void PropsShowByMode(string mode, string shown)
	{
		Enter(mode);
		Assert.Equal(shown, string.Join(" ", new[] { "Barricades", "TeamWalls", "Sandbags", "WaveSign", "TeamFlags" }.Where(p => EngineHost.Find(p) != null)));
		Assert.Equal(mode == "Survival", At("SupplyCrate").transform.position.x != 50);
	}
}
