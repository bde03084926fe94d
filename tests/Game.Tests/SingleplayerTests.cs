using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SingleplayerTests : Play
{
	// As a guest from the lobby's Singleplayer button: unlock the modes (the menu reloads on the enemy choice), kill 10 AI, start.
	static void StartKillMode()
	{
		Boot.LoadLogin();
		Click("Canvas/Login/Main/Guest");
		Click("Canvas/Lobby/Menu/Singleplayer");
		Click("Canvas/Singleplayer/UnlockAll");
		Click("Canvas/Singleplayer/Enemies/Zombies");
		Click("Canvas/Singleplayer/Modes/Kills");
		Click("Canvas/Singleplayer/KillsToReach/More");
		Click("Canvas/Singleplayer/Start");
	}

	[Fact]
	public void CreateMenuStartsMatchOnMap()
	{
		StartKillMode();
		Assert.Equal(Boot.SingleplayerMap, EngineHost.SceneName);
		Assert.Equal("Kill 10 to finish this mission", TextAt("HUD/KillTarget/Goal"));
		Assert.Equal("100", TextAt("HUD/Health"));
	}

	[Fact]
	public void DamageShowsHealthFadesAndLosesAtZero()
	{
		StartKillMode();
		SinglePlayerDamage player = Object.FindObjectOfType<SinglePlayerDamage>();
		player.fadeValue = 1f;
		player.DoDamage(30);
		Assert.Equal("70", TextAt("HUD/Health"));
		Frames(1);
		Assert.True(player.hitMarker.color.a > 0.9f);
		Seconds(1.1f);
		Assert.Equal(0f, player.hitMarker.color.a);
		player.DoDamage(80);
		Frames(2);
		Assert.Equal("0", TextAt("HUD/Health"));
		Assert.Equal("You died", TextAt("HUD/Result/Lost"));
		Assert.False(SinglePlayerGameManager.Instance.wonGame);
	}

	// The Singleplayer menu as a guest; unlocked: all zombie modes open (the menu reloads on the enemy choice).
	static void Menu(bool unlocked = false)
	{
		Boot.LoadLogin();
		Click("Canvas/Login/Main/Guest");
		Click("Canvas/Lobby/Menu/Singleplayer");
		if (!unlocked) return;
		Click("Canvas/Singleplayer/UnlockAll");
		Click("Canvas/Singleplayer/Enemies/Zombies");
	}

	static void Begin(string mode, string enemies = "Zombies")
	{
		Menu(true);
		Click("Canvas/Singleplayer/Enemies/" + enemies);
		Click("Canvas/Singleplayer/Modes/" + mode);
		Click("Canvas/Singleplayer/Start");
	}

	static Transform Me { get { return GameObject.FindWithTag("Player").transform; } }

	// The AI in play (they come out of hiding secondsInBetweenAiSpawn after spawning).
	static AI[] Ais() { return Object.FindObjectsOfType<AI>(); }

	// Stands the AI 6 ahead of the player's gun and fires until it falls.
	static void Shoot(AI ai)
	{
		ai.transform.position = Me.position + new Vector3(0.2f, 0, 6);
		EngineHost.KeyDown(KeyCode.Mouse0);
		for (int i = 0; i < 200 && ai; i++) Frames(1);
		EngineHost.KeyUp(KeyCode.Mouse0);
		Frames(2);
	}

	// The match clock reads the wall clock: runs frames until it has moved on by s seconds or the game is over.
	static void WallClock(double s)
	{
		DateTime end = DateTime.Now.AddSeconds(s);
		while (DateTime.Now < end && !SinglePlayerGameManager.Instance.gameOver)
		{
			Frames(1);
			Thread.Sleep(5);
		}
	}

	// Modes and maps not yet won are locked; humans open after unlock all, with their own locked modes.
	[Fact]
	public void MenuLocksModesAndMapsUntilUnlocked()
	{
		Menu();
		Assert.Equal("Locked", TextAt("Canvas/Singleplayer/Modes/Kills/Lock"));
		Click("Canvas/Singleplayer/Modes/Kills");
		Assert.NotNull(At("Canvas/Singleplayer/FindObjectsInfo"));
		Click("Canvas/Singleplayer/Maps/Depot");
		Assert.StartsWith("You need to unlock the maps", TextAt("Feedback/Popup/Text"));
		Assert.Equal(Boot.SingleplayerMap, SingleplayerCreateMenu.Instance.selectedMap);
		Click("Canvas/Singleplayer/Enemies/Humans");
		Assert.Equal("Zombies", ConnectMenu.instance.enemyType);
		Click("Canvas/Singleplayer/UnlockAll");
		Click("Canvas/Singleplayer/Enemies/Zombies");
		Assert.Null(EngineHost.Find("Canvas/Singleplayer/Modes/Kills/Lock"));
		Click("Canvas/Singleplayer/Enemies/Humans");
		Assert.Equal("Chosen", TextAt("Canvas/Singleplayer/Enemies/Humans/Check"));
		Assert.Equal("Locked", TextAt("Canvas/Singleplayer/Modes/Kills/Lock"));
	}

	// The objects hidden in the map are picked up with E; the last one wins; Restart plays the map again.
	[Fact]
	public void FindObjectsWinsOnTheLastPickUpAndRestarts()
	{
		Menu();
		Click("Canvas/Singleplayer/Start");
		Assert.Equal("Object#: 0/3", TextAt("HUD/FindObjects/Found"));
		foreach (GameObject crate in GameObject.FindGameObjectsWithTag("PickUpObject"))
		{
			Me.position = crate.transform.position - new Vector3(0, 0, 3);
			Frames(1);
			Assert.Equal("Press E to pick up", TextAt("HUD/Interaction"));
			EngineHost.Key(KeyCode.E);
		}
		Frames(1);
		Assert.Equal("Object#: 3/3", TextAt("HUD/FindObjects/Found"));
		Assert.Equal("Mission complete", TextAt("HUD/Result/Won"));
		Click("HUD/WinScreen/Restart");
		Assert.Equal(Boot.SingleplayerMap, EngineHost.SceneName);
		Assert.Equal("Object#: 0/3", TextAt("HUD/FindObjects/Found"));
		Assert.Null(EngineHost.Find("HUD/WinScreen"));
	}

	// A zombie in sight comes for the player (turned to it) and bites; shot where it bites, at the player's left front, it
	// flinches, then dies into a ragdoll with its skin; kills make a streak.
	[Fact]
	public void ZombieBitesFlinchesAndDiesIntoItsSkin()
	{
		Begin("Kills");
		Seconds(3.1f);
		AI zombie = Ais()[0];
		zombie.transform.position = Me.position + new Vector3(-2.5f, 0, 5.4f);
		Me.rotation = Quaternion.Euler(0, -25, 0);
		Frames(2);
		Assert.Equal(AI.States.Attack, zombie.state);
		Assert.Same(Me.gameObject, zombie.objectToAttack);
		// Three attack clips: each swing plays at its clip's speed and bites at its clip's wind-up.
		Animation anim = zombie.GetComponent<Animation>();
		AttackClip Swing(string n, float speed, float at) { anim.AddClip(new AnimationClip { name = n }, n); return new AttackClip { animationClip = anim[n].clip, speed = speed, secondsToDoAttack = at }; }
		zombie.attackClips = new[] { Swing("Lunge", 2, 0.2f), Swing("Claw", 3, 0.5f), Swing("Maul", 4, 0.8f) };
		AttackClip swing = null;
		for (int f = 0, since = 0, hp = 100, bites = 0; f < 500 && bites < 3; f++, since++)
		{
			Frames(1);
			AttackClip started = Array.Find(zombie.attackClips, c => c.animationClip.name == anim.playing);
			if (started != null) { swing = started; since = 0; Assert.Equal(swing.speed, anim[anim.playing].speed); anim.Stop(); }
			if (int.Parse(TextAt("HUD/Health")) < hp) { hp = int.Parse(TextAt("HUD/Health")); bites++; Assert.InRange(since * EngineHost.Step, swing.secondsToDoAttack - 0.05f, swing.secondsToDoAttack + 0.05f); }
		}
		Assert.True(int.Parse(TextAt("HUD/Health")) < 100);
		string skin = zombie.GetComponent<randomTexture>().headMesh.material.mainTexture.name;
		EngineHost.KeyDown(KeyCode.Mouse0);
		for (int i = 0; i < 50 && zombie.health == 100; i++) Frames(1);
		Assert.Equal(AI.States.nul, zombie.state);
		Me.rotation = Quaternion.identity;
		Shoot(zombie);
		Assert.True(zombie == null);
		Assert.Equal(skin, Object.FindObjectOfType<RagdollController>().GetComponent<randomTexture>().headMesh.material.mainTexture.name);
		Assert.Equal("Kills: 1", TextAt("HUD/Kills"));
		Assert.Equal("spree0", TextAt("HUD/KillingSpree"));
		Shoot(Ais()[0]);
		Assert.Equal("spree1", TextAt("HUD/KillingSpree"));
		// A blast pays one kill reward however many of the AI's colliders it reaches, and the AI leaves the alive list.
		Seconds(3.1f);
		AI last = Ais()[0];
		GameObject lastBody = last.gameObject;
		int points = SinglePlayerGameManager.Instance.upgradePoints + last.KillReward;
		last.transform.position = Me.position + new Vector3(0, 0, 15);
		Object.Instantiate(Resources.Load<GameObject>("Explosion"), last.transform.position, Quaternion.identity);
		Frames(2);
		Assert.Equal(points, SinglePlayerGameManager.Instance.upgradePoints);
		Assert.DoesNotContain(AiSpawner.Instance.aiAlive, g => ReferenceEquals(g, lastBody));
	}

	// E at the ammo box opens its menu: full health and ammo for points; E at the gun locker opens the gun menu.
	[Fact]
	public void BuysHealthAndAmmoAndOpensTheGunLocker()
	{
		Menu();
		Click("Canvas/Singleplayer/Start");
		Object.FindObjectOfType<SinglePlayerDamage>().DoDamage(30);
		EngineHost.KeyDown(KeyCode.Mouse0);
		Frames(10);
		EngineHost.KeyUp(KeyCode.Mouse0);
		Me.position = At("Outpost/AmmoBox").transform.position - new Vector3(0, 0, 3);
		Frames(1);
		Assert.Equal("Press E to buy HP and ammo", TextAt("HUD/Interaction"));
		EngineHost.Key(KeyCode.E);
		Click("HUD/BuyMenu/Panel/Items/Health/Buy");
		Assert.Equal("100", TextAt("HUD/Health"));
		Click("HUD/BuyMenu/Panel/Items/Ammo/Buy");
		Assert.Equal("30 | 4", TextAt("HUD/Ammo"));
		Assert.Equal("Upgrade points: 600", TextAt("HUD/Points"));
		for (int i = 0; i < 3; i++) { Object.FindObjectOfType<SinglePlayerDamage>().DoDamage(10); Click("HUD/BuyMenu/Panel/Items/Health/Buy"); }
		Assert.Equal("Upgrade points: 100", TextAt("HUD/Points")); // the third is refused: 100 is short of 250
		Click("HUD/BuyMenu/Close");
		Me.position = At("Outpost/GunLocker").transform.position - new Vector3(0, 0, 3);
		Frames(1);
		Assert.Equal("Press E to buy a weapon", TextAt("HUD/Interaction"));
		EngineHost.Key(KeyCode.E);
		Assert.Equal("Weapons", TextAt("HUD/GunMenu/Title"));
		Click("HUD/GunMenu/Close");
		Assert.Null(EngineHost.Find("HUD/GunMenu"));
	}

	// Tab pauses (the crosshair goes), Continue or Tab again goes on, Leave goes back to the Singleplayer menu.
	[Fact]
	public void TabPausesContinuesAndLeaves()
	{
		Menu();
		Click("Canvas/Singleplayer/Start");
		WeaponCrosshair crosshair = Object.FindObjectOfType<WeaponCrosshair>();
		EngineHost.Key(KeyCode.Tab);
		Assert.Equal("Paused", TextAt("HUD/Pause/Title"));
		Assert.False(crosshair.enabled);
		Click("HUD/Pause/Continue");
		Assert.Null(EngineHost.Find("HUD/Pause"));
		EngineHost.Key(KeyCode.Tab);
		EngineHost.Key(KeyCode.Tab);
		Assert.Null(EngineHost.Find("HUD/Pause"));
		Assert.True(crosshair.enabled);
		EngineHost.Key(KeyCode.Tab);
		Click("HUD/Pause/Leave");
		Seconds(1.1f);
		Assert.Equal("Singleplayer menu", EngineHost.SceneName);
	}

	// A saved kill game resumes with its points, kills and clock; the last kill wins (one game won, its kills added to the
	// account's), the win screen shows the kills and the best time, the next map opens for the mode, and Next map goes on there with the saved settings (the save is used up).
	[Fact]
	public void ResumedSaveWinsAndGoesOnToTheNextMap()
	{
		PlayerPrefs.SetInt("ZombieKills", 5); // from earlier games
		var save = new XmlSaveData { levelName = Boot.SingleplayerMap, spGameMode = "SpKills", enemyType = "Zombies", spanTime = 125, maxAi = 3, kills = 9, aiToKill = 10, killRemain = 1, upgradePoints = 1500 };
		using (FileStream f = File.Create(Scenes.SaveFile)) new XmlSerializer(typeof(XmlSaveData)).Serialize(f, save);
		try
		{
			Menu();
			Click("Canvas/Singleplayer/Resume");
		}
		finally { File.Delete(Scenes.SaveFile); }
		Assert.Equal("Upgrade points: 1500", TextAt("HUD/Points"));
		Assert.Equal("Kills: 9", TextAt("HUD/Kills"));
		Assert.StartsWith("02:0", TextAt("HUD/Clock"));
		Seconds(3.1f);
		Shoot(Ais()[0]);
		Assert.Equal("Mission complete", TextAt("HUD/Result/Won"));
		Assert.Equal("Kills: 10", TextAt("HUD/Result/Kills"));
		Assert.StartsWith("Your best time: 02:0", TextAt("HUD/Result/BestTime"));
		Assert.Equal(15, Authentication.instance.MyAccount.zombieKills);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { Authentication.instance.MyAccount.gamesPlayed, Authentication.instance.MyAccount.gamesWon, Authentication.instance.MyAccount.deaths });
		Assert.EndsWith("Depot;", PlayerPrefs.GetString("ZombiesSpKillsUnlockedMaps"));
		Click("HUD/WinScreen/NextMap");
		Assert.Equal(Boot.SingleplayerMap2, EngineHost.SceneName);
		Assert.False(Save.Instance);
		Assert.Equal("Kills: 0", TextAt("HUD/Kills"));
	}

	// Unlocks: a win on the last map of a mode opens the next mode (waves: the humans), says so and goes back to the menu.
	[Theory]
	[InlineData("FindObjects", "SpFindObject", "KillsUnlocked")]
	[InlineData("Kills", "SpKills", "TimeUnlocked")]
	[InlineData("Time", "SpTime", "WaveUnlocked")]
	[InlineData("Waves", "SpWave", "HumansUnlocked")]
	public void WinOnTheLastMapUnlocksTheNextMode(string mode, string spMode, string unlocks)
	{
		foreach (string key in new[] { "KillsUnlocked", "TimeUnlocked", "WaveUnlocked" }) PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.DeleteKey(unlocks);
		PlayerPrefs.SetString("Zombies" + spMode + "UnlockedMaps", "Outpost;Depot;");
		Menu();
		Click("Canvas/Singleplayer/Modes/" + mode);
		Click("Canvas/Singleplayer/Enemies/Zombies"); // the map slots read the mode's unlocks when the menu loads
		Click("Canvas/Singleplayer/Maps/Depot");
		Click("Canvas/Singleplayer/Start");
		SinglePlayerGameManager.Instance.EndGame(true);
		Frames(1);
		Assert.Equal(1, PlayerPrefs.GetInt(unlocks));
		Assert.StartsWith("Congratulations you have completed every map", TextAt("HUD/WinScreen/Unlocked"));
		Seconds(11.1f);
		Assert.Equal("Singleplayer menu", EngineHost.SceneName);
	}

	// Unlocks: a loss opens nothing; a win on a map opens the next map of that mode in the menu.
	[Fact]
	public void WinOnAMapUnlocksTheNextMapALossNothing()
	{
		Menu();
		Click("Canvas/Singleplayer/Start");
		SinglePlayerGameManager.Instance.EndGame(false);
		Frames(1);
		Assert.Equal("You died", TextAt("HUD/Result/Lost"));
		Click("HUD/WinScreen/Restart");
		SinglePlayerGameManager.Instance.EndGame(true);
		Frames(1);
		Assert.Null(EngineHost.Find("HUD/WinScreen/Unlocked"));
		Click("HUD/Result/Leave");
		Seconds(1.1f);
		Assert.Null(EngineHost.Find("Canvas/Singleplayer/Maps/Depot/Lock"));
		Assert.Equal(0, PlayerPrefs.GetInt("KillsUnlocked"));
	}

	// Best time: the first win sets it, a slower one shows the kept best, a faster one replaces it; the time mode has none.
	[Theory]
	[InlineData("Kills", 0, "02:05", 125)]
	[InlineData("Kills", 100, "01:40", 100)]
	[InlineData("Kills", 200, "02:05", 125)]
	[InlineData("Time", 0, null, 0)]
	public void BestTimeKeepsTheFastestWin(string mode, int stored, string shown, int kept)
	{
		const string key = "SpKill a number of zombies best time";
		if (stored > 0) PlayerPrefs.SetInt(key, stored);
		Begin(mode);
		AiSpawner.Instance.refTime = DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - 125.5;
		SinglePlayerGameManager.Instance.EndGame(true);
		Frames(1);
		Assert.Equal(shown == null ? null : "Your best time: " + shown, EngineHost.Find("HUD/Result/BestTime")?.GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(kept, PlayerPrefs.GetInt(key));
	}

	// End by mode: kill the number to reach, outlive the clock (set to a second: real time), clear every wave.
	[Theory]
	[InlineData("Kills")]
	[InlineData("Time")]
	[InlineData("Waves")]
	public void MatchEndsByItsMode(string mode)
	{
		Begin(mode);
		AiSpawner spawner = AiSpawner.Instance;
		spawner.timeBetweenWaves = 0;
		Assert.False(SinglePlayerGameManager.Instance.gameOver);
		if (mode == "Time")
		{
			spawner.matchTimeInSeconds = 1;
			WallClock(2);
		}
		for (int i = 0; i < 10 && !SinglePlayerGameManager.Instance.gameOver; i++)
		{
			Seconds(3.1f);
			Shoot(Ais()[0]);
		}
		Assert.True(SinglePlayerGameManager.Instance.wonGame);
		Assert.Equal(mode == "Kills" ? 5 : mode == "Waves" ? 8 : 0, spawner.kills);
	}

	// AI: far from the player it patrols on the ground; in sight it attacks (bites or shoots); hit, it flinches, then carries on.
	[Theory]
	[InlineData("Zombies")]
	[InlineData("Humans")]
	public void AiPatrolsAttacksOnSightAndFlinchesOnce(string enemies)
	{
		Begin("FindObjects", enemies);
		Seconds(3.1f);
		AI ai = Ais()[0];
		ai.transform.position = new Vector3(40, 1, 40);
		Seconds(2);
		Assert.Equal(AI.States.Idle, ai.state);
		Assert.NotEqual(new Vector3(40, 1, 40), ai.transform.position);
		Assert.Equal(1f, ai.transform.position.y);
		ai.transform.position = Me.position + new Vector3(0, 0, 12);
		Frames(1);
		Assert.Equal(AI.States.Attack, ai.state);
		Seconds(8);
		Assert.True(int.Parse(TextAt("HUD/Health")) < 100);
		ai.transform.position = Me.position + new Vector3(0, 0, 30); // past its aggro radius: only its kept attack brings it on
		ai.React();
		Assert.Equal(AI.States.nul, ai.state);
		Seconds(1.1f);
		Assert.Equal(AI.States.Attack, ai.state);
		ai.React();
		Assert.NotEqual(AI.States.nul, ai.state);
	}
}
