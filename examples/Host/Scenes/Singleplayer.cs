// The Singleplayer menu and the single-player map with their prefabs, built in code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class Scenes
{
	// MenuButton is kept on the choice buttons for their highlight: no action of its own, the Button's click does the work.
	const ButtonAction NoAction = (ButtonAction)(-1);

	// Each mode's maps in order: a win on one unlocks the next, a win on the last unlocks the next mode.
	static readonly string[] SingleplayerMaps = { Boot.SingleplayerMap, Boot.SingleplayerMap2 };

	// A saved game in the code's own XML form (XmlSaveData), beside the PlayerPrefs file.
	public static string SaveFile { get { return Path.ChangeExtension(EngineHost.PrefsFile, ".save.xml"); } }

	// Singleplayer menu: enemy type, game mode (with its settings), map slot and start.
	public static void SingleplayerMenu()
	{
		GameObject canvas = Kit.Ui("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<MenuButtonHandler>();
		SingleplayerCreateMenu menu = Kit.Ui("Singleplayer", canvas.transform).AddComponent<SingleplayerCreateMenu>();
		Transform t = menu.transform;
		Kit.Text("Title", t, "Singleplayer");

		Transform enemies = Kit.Ui("Enemies", t).transform;
		menu.ZombiesButton = Choice("Zombies", enemies, "Zombies", "enemy", () => menu.SetEnemyType(0), out menu.ZombiesCheck);
		menu.HumansButton = Choice("Humans", enemies, "Humans", "enemy", () => menu.SetEnemyType(1), out menu.HumansCheck);
		menu.HumansLock = Locked(menu.HumansButton);

		Transform modes = Kit.Ui("Modes", t).transform;
		menu.FindObjectButton = Choice("FindObjects", modes, "Find the objects", "mode", () => menu.SetGameMode(0), out menu.FindObjectCheck);
		menu.WaveButton = Choice("Waves", modes, "Survive the waves", "mode", () => menu.SetGameMode(1), out menu.WaveCheck);
		menu.KillNumberButton = Choice("Kills", modes, "Kill a number of AI", "mode", () => menu.SetGameMode(2), out menu.KillNumberCheck);
		menu.TimeNumberButton = Choice("Time", modes, "Survive the time", "mode", () => menu.SetGameMode(3), out menu.TimeNumberCheck);
		menu.WaveLock = Locked(menu.WaveButton);
		menu.KillNumberLock = Locked(menu.KillNumberButton);
		menu.TimeNumberLock = Locked(menu.TimeNumberButton);
		menu.FindObjectButton.GetComponent<MenuButton>().SetSelectedOnStart = true;
		menu.ZombiesButton.GetComponent<MenuButton>().SetSelectedOnStart = true;

		menu.FindObjectConfig = Kit.Text("FindObjectsInfo", t, "Find the objects hidden in the map.").gameObject;
		menu.WaveConfig = Kit.Text("WavesInfo", t, "Survive every wave.").gameObject;
		menu.TimeNumberConfig = Kit.Text("TimeInfo", t, "Stay alive until the clock runs out.").gameObject;
		menu.KillNumberConfig = Kit.Ui("KillsToReach", t);
		Transform k = menu.KillNumberConfig.transform;
		Kit.Text("Label", k, "AI to kill:");
		ListHandlerAiToKill kills = k.gameObject.AddComponent<ListHandlerAiToKill>();
		kills.text = Kit.Text("Count", k);
		kills.numbers = new[] { 5, 10, 20, 50 };
		Kit.Button("Less", k, "<", kills.Previous);
		Kit.Button("More", k, ">", kills.Next);

		// The map slots: the first of every mode unlocks itself (and is chosen), a win unlocks the next.
		Transform maps = Kit.Ui("Maps", t).transform;
		foreach (string name in SingleplayerMaps)
		{
			GameObject slot = Kit.Ui(name, maps);
			slot.AddComponent<Image>();
			Kit.Text("Name", slot.transform, name);
			slot.AddComponent<LevelRequirement>().Level = 1;
			SingleplayerMapSlot map = slot.AddComponent<SingleplayerMapSlot>();
			map.mapName = name;
			map.setSelectedOnStart = name == SingleplayerMaps[0];
			map.lockIcon = Kit.Text("Lock", slot.transform, "Locked").gameObject;
			map.tickIcon = Kit.Text("Tick", slot.transform, "Selected").gameObject;
		}

		Kit.Button("Start", t, "Start", menu.StartMatch);
		if (File.Exists(SaveFile)) Kit.Button("Resume", t, "Resume the saved game", () => Resume(menu));
		Kit.Button("UnlockAll", t, "Unlock all modes", menu.UnlockAllMode).gameObject.AddComponent<DemoRequirement>().Requirement = "Full version";
		Kit.Button("Back", t, "Back", () => ConnectMenu.LoadScene("Main"));
	}

	static GameObject Choice(string name, Transform parent, string label, string kind, Action onClick, out GameObject check)
	{
		Button b = Kit.Button(name, parent, label, onClick);
		MenuButton mb = b.gameObject.AddComponent<MenuButton>();
		mb.action = NoAction;
		mb.kind = kind;
		check = Kit.Text("Check", b.transform, "Chosen").gameObject;
		return b.gameObject;
	}

	static GameObject Locked(GameObject button)
	{
		return Kit.Text("Lock", button.transform, "Locked").gameObject;
	}

	// Loads the saved game into a kept Save (the fields of the same name; the waves are JSON) and starts its map with its mode and enemies.
	static void Resume(SingleplayerCreateMenu menu)
	{
		XmlSaveData data;
		using (FileStream f = File.OpenRead(SaveFile)) data = (XmlSaveData)new XmlSerializer(typeof(XmlSaveData)).Deserialize(f);
		GameObject kept = Kit.Obj("Save");
		UnityEngine.Object.DontDestroyOnLoad(kept);
		Save save = kept.AddComponent<Save>();
		foreach (FieldInfo to in typeof(Save).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			FieldInfo from = typeof(XmlSaveData).GetField(to.Name);
			if (from != null && from.FieldType == to.FieldType) to.SetValue(save, from.GetValue(data));
		}
		if (!string.IsNullOrEmpty(data.waves)) save.waves = JsonUtility.FromJson<XmlSaveWavesContainer>(data.waves);
		ConnectMenu.instance.gameMode = save.spGameMode;
		ConnectMenu.instance.enemyType = save.enemyType;
		menu.selectedMap = save.levelName;
		menu.StartMatch();
	}

	// Outpost and Depot, built alike: ground, player spawn, AI spawn points, hiding spots for the objects, the two buy stations, the managers and the HUD.
	public static void SingleplayerMap()
	{
		GameObject cam = Kit.Obj("RoomCamera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 20, -20);
		Camera roomCam = cam.AddComponent<Camera>();
		roomCam.enabled = false;

		string name = EngineHost.SceneName;
		Transform world = Kit.Obj(name).transform;
		BoxCollider ground = Kit.Obj<BoxCollider>("Ground", world);
		ground.gameObject.isStatic = true;
		ground.size = new Vector3(100, 1, 100);
		ground.center = new Vector3(0, -0.5f, 0);
		SingleplayerPlayerSpawner spawn = Kit.Obj<SingleplayerPlayerSpawner>("PlayerSpawn", world);
		spawn.transform.position = new Vector3(0, 1, 0);
		spawn.m_prefab = Resources.Load<GameObject>("SingleplayerPlayer");
		// Everything lies ahead of the player (+z): nothing in the code turns the view.
		List<Transform> aiSpawns = Points(world, "AiSpawn", new Vector3(20, 1, 25), new Vector3(-20, 1, 25), new Vector3(0, 1, 30));
		List<Transform> spots = Points(world, "HidingSpot", new Vector3(-6, 1, 10), new Vector3(6, 1, 12), new Vector3(0, 1, 18), new Vector3(-10, 1, 20), new Vector3(10, 1, 8));

		// The HUD, and the managers that point into it (RoomMultiplayerMenu and IngameInterface turn themselves off offline: only their fields are read).
		GameObject canvas = Kit.Ui("HUD");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<MenuButtonHandler>();
		canvas.AddComponent<Settings>();
		Transform h = canvas.transform;
		GameObject room = Kit.Obj("Room");
		RoomMultiplayerMenu rmm = room.AddComponent<RoomMultiplayerMenu>();
		room.AddComponent<AudioSource>();
		IngameInterface ingame = room.AddComponent<IngameInterface>();
		GameObject game = Kit.Obj("Game");
		SinglePlayerGameManager gm = game.AddComponent<SinglePlayerGameManager>();
		AiSpawner spawner = game.AddComponent<AiSpawner>();
		game.AddComponent<Audio>();

		gm.hpText = Kit.Text("Health", h);
		gm.ammoText = rmm.ammoText = Kit.Text("Ammo", h);
		gm.grenadeCountText = ingame.nadeCount = Kit.Text("Grenades", h);
		gm.weaponsAvailableGrid = rmm.weaponsAvailableGrid = Kit.Ui("Weapons", h);
		gm.upgradePointsText = Kit.Text("Points", h);
		spawner.killsText = Kit.Text("Kills", h);
		gm.timeText = Kit.Text("Clock", h).gameObject;
		gm.timeText.SetActive(false);
		gm.interactionText = Hidden("Interaction", h);
		gm.expForKillText = Hidden("Reward", h);
		gm.killingSpreeText = Hidden("KillingSpree", h);
		gm.ReloadingSprite = Kit.Image("Reloading", h);
		gm.ReloadingSprite.enabled = false;
		gm.ReloadingSprite.gameObject.AddComponent<ReloadingSpriteBehaviour>();
		gm.VehicleCrosshair = Kit.Image("VehicleCrosshair", h);
		gm.VehicleCrosshair.enabled = false;

		// Each mode's panel (AiSpawner turns on the one it plays); the scripts read the children by index.
		spawner.findObjectModeUI = Kit.Ui("FindObjects", h, false);
		spawner.objectsRemainingText = Kit.Text("Found", spawner.findObjectModeUI.transform);
		Kit.Text("Goal", spawner.findObjectModeUI.transform);
		spawner.timeModeUI = Kit.Ui("Survive", h, false);
		Kit.Text("Goal", spawner.timeModeUI.transform);
		spawner.killNumberOfAiUI = Kit.Ui("KillTarget", h, false);
		Kit.Text("Progress", spawner.killNumberOfAiUI.transform);
		spawner.killsToFinishText = Kit.Text("Goal", spawner.killNumberOfAiUI.transform);
		spawner.waveUI = Kit.Ui("Waves", h, false);
		Transform w = spawner.waveUI.transform;
		spawner.currentWaveText = Kit.Text("Wave", w);
		spawner.aiRemainingText = Kit.Text("Remaining", w);
		spawner.timeBetweenWavesCountdownText = Hidden("Countdown", w);
		spawner.waveMessagePopupText = Hidden("Message", w);

		// The buy menu: MultiplayerBuyAmmoAndHp reads child 0/0/0/1 (health price) and 0/0/1/1 (ammo price).
		BoxCollider box = Kit.Obj<BoxCollider>("AmmoBox", world);
		box.tag = "BuyHealthAndAmmoObject";
		box.transform.position = new Vector3(-3, 1, 5);
		box.size = new Vector3(1, 2, 1);
		MultiplayerBuyAmmoAndHp buy = box.gameObject.AddComponent<MultiplayerBuyAmmoAndHp>();
		buy.m_costOfHp = 250;
		buy.m_costOfAmmo = 150;
		buy.m_costOfNades = 200;
		buy.m_buySound = new AudioClip { name = "buy" };
		gm.buyMenu = rmm.buyMenu = Kit.Ui("BuyMenu", h, false);
		Transform items = Kit.Ui("Items", Kit.Ui("Panel", gm.buyMenu.transform).transform).transform;
		Offer("Health", items, "Full health", buy.BuyHp);
		Offer("Ammo", items, "Full ammo", buy.BuyAmmo);
		buy.nadePriceText = Offer("Grenades", items, buy.maxNades + " grenades", buy.BuyNades);
		Kit.Button("Close", gm.buyMenu.transform, "Close", buy.HideMenu);

		BoxCollider locker = Kit.Obj<BoxCollider>("GunLocker", world);
		locker.tag = "BuyGunObject";
		locker.transform.position = new Vector3(3, 1, 5);
		locker.size = new Vector3(1, 2, 1);
		MultiplayerBuyGunMenu gun = locker.gameObject.AddComponent<MultiplayerBuyGunMenu>();
		gun.m_buySound = buy.m_buySound;
		gm.buyGunMenu = rmm.buyGunMenu = Kit.Ui("GunMenu", h, false);
		Kit.Text("Title", gm.buyGunMenu.transform, "Weapons");
		Kit.Button("Close", gm.buyGunMenu.transform, "Close", gun.HideMenu);

		gm.settingsMenu = Kit.Ui("Settings", h, false);
		ingame.QualityLevel = Kit.Text("Quality", gm.settingsMenu.transform);
		ingame.Sensitivity = Kit.Ui("Sensitivity", gm.settingsMenu.transform).AddComponent<Slider>();
		ingame.Sensitivity.maxValue = 10f;

		// The pause menu hides itself on waking (tabmenusp.Awake); Tab shows it.
		tabmenusp pause = Kit.Ui("Pause", h).AddComponent<tabmenusp>();
		Kit.Text("Title", pause.transform, "Paused");
		Kit.Button("Continue", pause.transform, "Continue", pause.Continue);
		Kit.Button("Settings", pause.transform, "Settings", () => { gm.settingsMenu.SetActive(true); pause.gameObject.SetActive(false); });
		Kit.Button("Leave", pause.transform, "Leave", pause.DisConn);

		// The end: the WinScreen panel, then the stats. SingleplayerWinScreen starts active: its Start finds the singleton that the end reads, then hides it.
		gm.winScreen = Kit.Ui("WinScreen", h, false);
		Transform e = gm.winScreen.transform;
		gm.unlockedMessage = Hidden("Unlocked", e);
		Kit.Button("Restart", e, "Restart", gm.Restart);
		Kit.Button("NextMap", e, "Next map").gameObject.AddComponent<MenuButton>().action = ButtonAction.ContinueToNextMap;
		SingleplayerWinScreen stats = Kit.Ui("Result", h).AddComponent<SingleplayerWinScreen>();
		Transform r = stats.transform;
		stats.winIon = Kit.Text("Won", r, "Mission complete").gameObject;
		stats.looseIcon = Kit.Text("Lost", r, "You died").gameObject;
		stats.killsText = Kit.Text("Kills", r).gameObject;
		stats.bestTimeText = Kit.Text("BestTime", r).gameObject;
		Kit.Button("Leave", r, "Leave", stats.DisConn);

		gm.canvas = canvas;
		gm.roomCam = roomCam;
		gm.roomAL = cam.AddComponent<AudioListener>();
		// The last map of the modes keeps nextMap empty: a win there unlocks the next mode.
		gm.firstMapName = SingleplayerMaps[0];
		int next = Array.IndexOf(SingleplayerMaps, name) + 1;
		gm.nextMap = next < SingleplayerMaps.Length ? SingleplayerMaps[next] : "";
		gm.winSound = new AudioClip { name = "win" };
		gm.looseSound = new AudioClip { name = "lose" };
		gm.activeCollectibleObjects = new List<GameObject>();
		gm.collectibleObjects = new[] { Resources.Load<GameObject>("Crate") };
		gm.collectibleObjectsSpawnPoints = spots.ToArray();

		spawner.currentWave = 1;
		// Real seconds (the countdown reads the wall clock).
		spawner.timeBetweenWaves = 3;
		spawner.startWaveSound = new AudioClip { name = "waveStart" };
		spawner.endWaveSound = new AudioClip { name = "waveEnd" };
		spawner.secondsInBetweenAiSpawn = 3;
		spawner.aiAlive = new List<GameObject>();
		spawner.waveSpawnPoints = aiSpawns;
		GameObject zombie = Resources.Load<GameObject>("Zombie"), soldier = Resources.Load<GameObject>("Soldier");
		spawner.zombieAiPool = new List<GameObject> { zombie };
		spawner.humanAiPool = new List<GameObject> { soldier };
		spawner.zombieWaves = new List<Wave> { Wave("The dead are coming", zombie, 3), Wave("They keep coming", zombie, 5) };
		spawner.humanWaves = new List<Wave> { Wave("Enemy patrol spotted", soldier, 3), Wave("Reinforcements", soldier, 5) };
	}

	static List<Transform> Points(Transform parent, string name, params Vector3[] at)
	{
		var list = new List<Transform>();
		for (int i = 0; i < at.Length; i++)
		{
			Transform p = Kit.Obj(name + (i + 1), parent).transform;
			p.position = at[i];
			list.Add(p);
		}
		return list;
	}

	static Text Hidden(string name, Transform parent)
	{
		Text t = Kit.Text(name, parent);
		t.gameObject.SetActive(false);
		return t;
	}

	// A row of the buy menu: child 0 its button, child 1 its price.
	static GameObject Offer(string name, Transform parent, string label, Action buy)
	{
		Transform row = Kit.Ui(name, parent).transform;
		Kit.Button("Buy", row, label, buy);
		return Kit.Text("Price", row).gameObject;
	}

	static Wave Wave(string message, GameObject ai, int count)
	{
		return new Wave(message, new List<WaveAi> { new WaveAi(ai, count) }, new AudioClip { name = "wave" }, new List<Transform>());
	}
}

public static partial class Prefabs
{
	// The single-player prefabs by name: the AI (waves load them back by name), their ragdolls, the object to find and the offline player.
	static void Singleplayer()
	{
		TextureGroup[] skins = { Rigs.Skin("rotten"), Rigs.Skin("pale") };
		EngineHost.Prefab("Crate", root =>
		{
			root.tag = "PickUpObject";
			root.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		});
		EngineHost.Prefab("ZombieRagdoll", root =>
		{
			root.AddComponent<RagdollController>();
			Rigs.Skinned(root.AddComponent<randomTexture>(), skins, root);
		});
		EngineHost.Prefab("SoldierRagdoll", root => root.AddComponent<RagdollController>());
		EngineHost.Prefab("Zombie", root =>
		{
			Rigs.Skinned(root.AddComponent<randomTexture>(), skins, root);
			Ai(root, "ZombieRagdoll", false);
		});
		EngineHost.Prefab("Soldier", root => Ai(root, "SoldierRagdoll", true));
		EngineHost.Prefab("SingleplayerPlayer", root =>
		{
			Rigs.Player(root, false).AddComponent<SingleplayerInteractor>();
			foreach (WeaponScript gun in root.GetComponentsInChildren<WeaponScript>(true))
				gun.gameObject.AddComponent<SingleplayerAimPosition>().AimPosition = new Vector3(0, -0.1f, 0.1f);
		});
	}

	// An AI, standing 1 above its feet: a body box, a head box (Bone.003: headshots), a nav agent, its clips by name; a gunner carries a WeaponSync.
	static void Ai(GameObject root, string ragdoll, bool gunner)
	{
		NavMeshAgent agent = root.AddComponent<NavMeshAgent>();
		agent.baseOffset = 1f;
		agent.speed = 2f;
		agent.stoppingDistance = gunner ? 8f : 2f;
		Animation anim = root.AddComponent<Animation>();
		BoxCollider body = root.AddComponent<BoxCollider>();
		body.size = new Vector3(0.8f, 1.5f, 0.8f);
		body.center = new Vector3(0, -0.25f, 0);
		BoxCollider head = Kit.Obj<BoxCollider>("Bone.003", root.transform);
		head.center = new Vector3(0, 0.7f, 0);
		head.size = new Vector3(0.4f, 0.4f, 0.4f);
		AI ai = root.AddComponent<AI>();
		ai.ragdoll = Resources.Load<GameObject>(ragdoll);
		ai.health = gunner ? 80 : 100;
		ai.damage = 20;
		ai.usesGuns = gunner;
		ai.AggroRadius = 20;
		ai.distanceToNextPatrolPoint = 10;
		ai.soundVolume = 1f;
		ai.aggroSounds = new[] { new AudioClip { name = gunner ? "contact" : "growl" } };
		ai.attackSounds = new[] { new AudioClip { name = gunner ? "shot" : "bite" } };
		ai.hitReactSound = new AudioClip { name = "hurt" };
		ai.clips = new[] { Clip<Clip>(anim, "React"), Clip<Clip>(anim, "Run"), Clip<Clip>(anim, "Reload") };
		WalkClip walk = Clip<WalkClip>(anim, "Walk");
		walk.walkSpeed = agent.speed;
		ai.walkClips = new[] { walk };
		AttackClip attack = Clip<AttackClip>(anim, "Attack");
		attack.secondsToDoAttack = 0.5f;
		ai.attackClips = new[] { attack };
		if (gunner)
		{
			WeaponSync sync = Kit.Obj<WeaponSync>("Rifle", root.transform);
			sync.bullet = Resources.Load<GameObject>("Bullet");
			sync.firePoint = Kit.Obj("Muzzle", sync.transform).transform;
			sync.firePoint.localPosition = new Vector3(0, 0, 0.6f);
		}
	}

	static T Clip<T>(Animation anim, string name) where T : Clip, new()
	{
		var clip = new AnimationClip { name = name };
		anim.AddClip(clip, name);
		return new T { name = name, animationClip = clip, speed = 1f, wrapMode = name == "Walk" || name == "Run" ? WrapMode.Loop : WrapMode.Once };
	}
}
