// The multiplayer map "Arena" and the networked prefabs, built in code; Rigs builds the player for both maps.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builders shared by the map and the prefab code below. Each one fills or creates objects, wires
/// their fields and returns them so that calls can nest, as in Skinned(…, Ragdoll(r)).
/// </summary>
public static class Rigs
{
	// Fills root with a first-person player: networked (PhotonView, PlayerDamage, body with hit boxes) or offline (SinglePlayerDamage).
	public static GameObject Player(GameObject root, bool networked)
	{
		// The rig hangs from the camera: the camera sits 0.7 above the root, and the flashlight,
		// HUD and weapon holder are its children, so they follow wherever it looks.
		root.tag = "Player";
		root.AddComponent<CharacterController>();
		root.AddComponent<FPScontroller>();
		root.AddComponent<FPSinput>();
		root.AddComponent<LadderPlayer>();
		GameObject cam = Kit.Obj("Camera", root.transform);
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, 0.7f, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		GameObject torch = Kit.Obj("Flashlight", cam.transform);
		torch.AddComponent<AudioSource>();
		Flashlight light = torch.AddComponent<Flashlight>();
		light.flashLight = torch.AddComponent<Light>();
		light.OnOffAudio = new AudioClip { name = "flashlight" };
		GameObject hud = Kit.Ui("HUD", cam.transform);
		AmmoDisplay ammo = hud.AddComponent<AmmoDisplay>();
		// The slot prefab is looked up by the name that Prefabs.Multiplayer registers.
		// WeaponSlotLabel compares a slot's marker against these same selected and plain sprites.
		ammo.weaponSlotPrefab = Resources.Load<GameObject>("WeaponSlot");
		ammo.weaponSelectedSprite = new Sprite { name = "slot-selected" };
		ammo.weaponNotSelectedSprite = new Sprite { name = "slot" };
		// The hit marker goes to either SinglePlayerDamage or PlayerDamage, whichever of the two
		// this rig receives below.
		Image marker = Kit.Image("HitMarker", hud.transform);
		GameObject crosshair = Kit.Text("Crosshair", hud.transform, "+").gameObject;
		GameObject hands = Kit.Obj("WeaponManager", cam.transform);
		// Holds the weapons 0.2 to the right of the camera, 0.4 below it and 0.3 in front of it.
		hands.transform.localPosition = new Vector3(0.2f, -0.4f, 0.3f);
		WeaponManager wm = hands.AddComponent<WeaponManager>();
		hands.AddComponent<WeaponCrosshair>().crosshair = crosshair;
		// The order of allWeapons matters: Knife is at 0, Grenade at 1, then the four Scenes.Guns
		// in their order. The Skip(2)/Take(2) split further down depends on these positions.
		wm.allWeapons.Add(Gun(hands.transform, "Knife", WeaponScript.gunType.KNIFE, "Stab"));
		wm.allWeapons.Add(Gun(hands.transform, "Grenade", WeaponScript.gunType.GRENADE_LAUNCHER, "Projectile"));
		// Only "Shotgun" gets the SHOTGUN type. Rifle, Sniper and Pistol all become MACHINE_GUN,
		// and all four fire the "Bullet" prefab.
		foreach (string g in Scenes.Guns) wm.allWeapons.Add(Gun(hands.transform, g, g == "Shotgun" ? WeaponScript.gunType.SHOTGUN : WeaponScript.gunType.MACHINE_GUN, "Bullet"));
		// An offline rig stops here, so it has no PhotonView, nameplate, body, hit boxes or
		// third-person gun.
		if (!networked)
		{
			root.AddComponent<SinglePlayerDamage>().hitMarker = marker;
			return root;
		}
		root.AddComponent<PhotonView>();
		// The nameplate prefab is loaded by the name that Prefabs.Multiplayer registers.
		root.AddComponent<PlayerNetworkController>().nameplatePrefab = Resources.Load<GameObject>("Nameplate");
		PlayerDamage damage = root.AddComponent<PlayerDamage>();
		damage.hitMarker = marker;
		GameObject body = Kit.Obj("Body", root.transform);
		Animation anim = body.AddComponent<Animation>();
		// Creates a clip, registers it on the body's Animation under the same name and returns it,
		// so each field below gets a clip that the Animation can play by name.
		AnimationClip C(string n) { var c = new AnimationClip { name = n }; anim.AddClip(c, n); return c; }
		CharacterAnimation ca = body.AddComponent<CharacterAnimation>();
		ca.weaponManager = wm;
		ca.Animations = new CharacterAnimation.animations
		{
			reload = C("Reload"), fireStill = C("FireStill"), knifeHit = C("KnifeHit"), throwNade = C("ThrowNade"), jumpPose = C("JumpPose"),
			stayIdle = C("StayIdle"), crouchIdle = C("CrouchIdle"), walkFront = C("WalkFront"), walkBack = C("WalkBack"), walkLeft = C("WalkLeft"),
			walkRight = C("WalkRight"), runFront = C("RunFront"), crouchFront = C("CrouchFront"), crouchLeft = C("CrouchLeft"),
			crouchRight = C("CrouchRight"), crouchBack = C("CrouchBack"), gunIdle = C("GunIdle")
		};
		// Skip(2) leaves the four guns as two-handed weapons, and Take(2) keeps the knife and
		// grenade; a weapon inserted before the guns in allWeapons would move across this split.
		ca.twoHandedWeapons = wm.allWeapons.Skip(2).ToList();
		ca.knivesNades = wm.allWeapons.Take(2).ToList();
		// Hit boxes stand a little outside the controller, so rays and kill zones meet them first; AI bullets hurt the "Capsule".
		HitArea(body.transform, "Head", new Vector3(0, 0.7f, 0), new Vector3(1.1f, 0.6f, 1.1f), damage, 30);
		// The head box spans 0.4 to 1.0 above the body's origin and the chest box spans -1.05 to
		// 0.45, so the two overlap by 0.05. The head passes 30 as maxDamage and the chest passes
		// 0.
		HitArea(body.transform, "Chest", new Vector3(0, -0.3f, 0), new Vector3(1.1f, 1.5f, 1.1f), damage, 0).tag = "Capsule";
		// The third-person gun fires Bullet from a point 0.3 up and 0.8 forward, the same offsets
		// a gunner bot's gun uses.
		WeaponSync sync = Kit.Obj<WeaponSync>("ThirdPersonGun", body.transform);
		sync.bullet = Resources.Load<GameObject>("Bullet");
		sync.firePoint = Kit.Obj("FirePoint", sync.transform).transform;
		sync.firePoint.localPosition = new Vector3(0, 0.3f, 0.8f);
		return root;
	}

	/// <summary>
	/// Each hit area is its own child BoxCollider whose HitBox points back at the root's single
	/// PlayerDamage, and each carries its own SpawnProtection. The GameObject is returned so the
	/// caller can tag it.
	/// </summary>
	static GameObject HitArea(Transform body, string name, Vector3 center, Vector3 size, PlayerDamage damage, float extra)
	{
		BoxCollider box = Kit.Obj<BoxCollider>(name, body);
		box.center = center;
		box.size = size;
		HitBox hit = box.gameObject.AddComponent<HitBox>();
		hit.playerDamage = damage;
		hit.maxDamage = extra;
		box.gameObject.AddComponent<SpawnProtection>();
		return box.gameObject;
	}

	/// <summary>
	/// Every weapon gets every kind of ammo whatever its type: 30-round clips with 4 spare, 8-shell
	/// clips with 4 spare, and 3 grenades. Its run and idle clips are named after it, for example
	/// "RifleRun" and "RifleIdle", and are added to its own Animation under those names.
	/// </summary>
	static WeaponScript Gun(Transform hands, string name, WeaponScript.gunType type, string shot)
	{
		GameObject g = Kit.Obj(name, hands);
		Animation clips = g.AddComponent<Animation>();
		WeaponAnimation anim = g.AddComponent<WeaponAnimation>();
		anim.runClip = new AnimationClip { name = name + "Run" };
		anim.idleClip = new AnimationClip { name = name + "Idle" };
		clips.AddClip(anim.runClip, anim.runClip.name);
		clips.AddClip(anim.idleClip, anim.idleClip.name);
		WeaponScript w = g.AddComponent<WeaponScript>();
		w.weaponName = name;
		w.GunType = type;
		w.weaponAnimation = anim;
		w.bullet = Resources.Load<GameObject>(shot);
		// The muzzle sits 0.7 in front of the weapon's origin.
		w.muzzle = Kit.Obj("Muzzle", g.transform).transform;
		w.muzzle.localPosition = new Vector3(0, 0, 0.7f);
		w.machineGun = new WeaponScript.MachineGunMagazine { bulletsLeft = 30, bulletsPerClip = 30, clips = 4, machineGunDefaultClips = 4 };
		w.ShotGun = new WeaponScript.Magazine { bulletsLeft = 8, bulletsPerClip = 8, clips = 4 };
		w.defaultShotgunClips = 4;
		// The chained assignment sets both the current grenade count and its default to 3, which
		// matches the "3" that the map's Nades text starts with.
		w.grenadeLauncher.ammoCount = w.grenadeLauncherDefaultAmmo = 3;
		w.Aim.aimPosition = new Vector3(-0.2f, 0.1f, 0);
		// Only the shotgun sets fireRate to 0.8; the others keep WeaponScript's own default.
		if (type == WeaponScript.gunType.SHOTGUN) w.fireRate = 0.8f;
		return w;
	}

	/// <summary>
	/// Textures are named from n with a part suffix, so Skin("green") gives green-head, green-body,
	/// green-hands and green-legs.
	/// </summary>
	internal static TextureGroup Skin(string n)
	{
		return new TextureGroup { head = new Texture2D { name = n + "-head" }, body = new Texture2D { name = n + "-body" }, hands = new Texture2D { name = n + "-hands" }, legs = new Texture2D { name = n + "-legs" } };
	}

	/// <summary>
	/// Returns the same object, so a ragdoll can be passed straight on as Skinned's root.
	/// </summary>
	internal static GameObject Ragdoll(GameObject r)
	{
		r.AddComponent<PhotonView>();
		r.AddComponent<RagdollController>();
		return r;
	}

	/// <summary>
	/// gunner is true for the soldier bot and false for the zombie. The ragdoll is loaded by the
	/// prefab name that is passed in, so that name must match a registered prefab.
	/// </summary>
	internal static GameObject Bot(GameObject b, string ragdoll, bool gunner)
	{
		b.AddComponent<PhotonView>();
		// The 1×2×1 body box spans -1 to 1 in height around the bot's origin.
		b.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		NavMeshAgent agent = b.AddComponent<NavMeshAgent>();
		agent.speed = 3;
		// A zombie strikes from 2 m, just beyond a player's muzzle, so the shots of the one it attacks still meet it.
		agent.stoppingDistance = gunner ? 12 : 2;
		MultiplayerAi ai = b.AddComponent<MultiplayerAi>();
		ai.ragdoll = Resources.Load<GameObject>(ragdoll);
		ai.usesGuns = gunner;
		// The head box, in a child named Bone.003, spans 0.5 to 1.0 in height. It therefore sits
		// inside the top of the body box.
		BoxCollider head = Kit.Obj<BoxCollider>("Bone.003", b.transform);
		head.center = new Vector3(0, 0.75f, 0);
		head.size = new Vector3(1.1f, 0.5f, 1.1f);
		// Only gunner bots get a WeaponSync, firing Bullet from 0.3 up and 0.8 forward.
		if (gunner)
		{
			WeaponSync gun = Kit.Obj<WeaponSync>("Gun", b.transform);
			gun.bullet = Resources.Load<GameObject>("Bullet");
			gun.firePoint = Kit.Obj("FirePoint", gun.transform).transform;
			gun.firePoint.localPosition = new Vector3(0, 0.3f, 0.8f);
		}
		return b;
	}

	// The six skinned meshes of a zombie or its ragdoll, and the skins to pick from.
	internal static void Skinned(ZombieRagdollTexturizer t, TextureGroup[] skins, GameObject root)
	{
		// Each mesh is a child SkinnedMeshRenderer of root named after its part.
		SkinnedMeshRenderer M(string n) { return Kit.Obj<SkinnedMeshRenderer>(n, root.transform); }
		t.possibleTextures = skins;
		t.headMesh = M("Head");
		t.bodyMesh = M("Body");
		t.hand01Mesh = M("Hand01");
		t.hand02Mesh = M("Hand02");
		t.leg01Mesh = M("Leg01");
		t.leg02Mesh = M("Leg02");
	}

	/// <summary>
	/// The box is placed at a world position, and a child Text shows the prop's own name.
	/// </summary>
	internal static GameObject Prop(string name, Vector3 at)
	{
		BoxCollider box = Kit.Obj<BoxCollider>(name);
		box.transform.position = at;
		Kit.Text("Sign", box.transform, name);
		return box.gameObject;
	}

	/// <summary>
	/// Unlike Scenes.Menu, the label child is always named "Label", and the button is marked with
	/// the kind "ingame".
	/// </summary>
	internal static MenuButton MenuAction(Transform parent, string name, string label, ButtonAction action)
	{
		GameObject go = Kit.Image(name, parent).gameObject;
		Kit.Text("Label", go.transform, label);
		MenuButton b = go.AddComponent<MenuButton>();
		b.action = action;
		b.kind = "ingame";
		return b;
	}
}

public static partial class Scenes
{
	public static void MultiplayerMap()
	{
		// Map prefabs are loaded by the names that Prefabs.Multiplayer registers.
		GameObject P(string n) { return Resources.Load<GameObject>(n); }
		// Sets a world position rather than a local one, so a child still lands at the given
		// coordinates under a moved parent. The ladder's Bottom and Top rely on this. yaw turns it
		// about the vertical axis.
		Transform At(string name, Transform parent, Vector3 position, float yaw = 0)
		{
			Transform t = Kit.Obj(name, parent).transform;
			t.position = position;
			t.rotation = Quaternion.Euler(0, yaw, 0);
			return t;
		}
		// Makes a parent named name whose children are numbered from 0, so Points("SpawnSWAT", a,
		// b) gives SpawnSWAT0 at a and SpawnSWAT1 at b.
		List<Transform> Points(string name, params Vector3[] at)
		{
			Transform group = Kit.Obj(name).transform;
			return at.Select((p, i) => At(name + i, group, p)).ToList();
		}
		AudioClip Sound(string n) { return new AudioClip { name = n }; }

		// One RoomManager object carries the PhotonView, the AudioSource, RoomMultiplayerMenu and
		// MultiplayerWaveManager. rmm and waves are then filled field by field in the rest of this
		// method.
		GameObject room = Kit.Obj("RoomManager");
		room.AddComponent<PhotonView>();
		room.AddComponent<AudioSource>();
		RoomMultiplayerMenu rmm = room.AddComponent<RoomMultiplayerMenu>();
		MultiplayerWaveManager waves = room.AddComponent<MultiplayerWaveManager>();

		BoxCollider floor = Kit.Obj<BoxCollider>("Floor");
		// A 200×1×200 box centred 0.5 down has its top face at y 0, so spawn points at y 1 stand
		// above the floor.
		floor.size = new Vector3(200, 1, 200);
		floor.center = new Vector3(0, -0.5f, 0);
		GameObject roomCamera = Kit.Obj("RoomCamera");
		roomCamera.tag = "MainCamera";
		// The room camera sits 20 up and 40 behind the centre, pitched down by 30 degrees.
		roomCamera.transform.position = new Vector3(0, 20, -40);
		roomCamera.transform.rotation = Quaternion.Euler(30, 0, 0);
		roomCamera.AddComponent<Camera>();
		roomCamera.AddComponent<AudioListener>();
		Kit.Obj<Audio>("Audio");

		// Canvas: the HUD (EnableHelper), the in-game menu and boards, wave texts, chat and the buy menus.
		GameObject canvas = Kit.Ui("Canvas");
		canvas.AddComponent<Canvas>();
		IngameInterface ui = canvas.AddComponent<IngameInterface>();
		canvas.AddComponent<Settings>();
		canvas.AddComponent<MenuButtonHandler>();
		Transform c = canvas.transform;
		GameObject hud = Kit.Ui("HUD", c);
		hud.tag = "EnableHelper";
		rmm.ammoText = Kit.Text("Ammo", hud.transform);
		rmm.healthText = Kit.Text("Health", hud.transform);
		rmm.weaponsAvailableGrid = Kit.Ui("Weapons", hud.transform);
		rmm.weaponsAvailableGrid.AddComponent<GridLayoutGroup>();
		ui.nadeCount = Kit.Text("Nades", hud.transform, "3");
		Button nade = Kit.Button("ThrowNade", hud.transform, "Throw grenade");
		// The button's click calls Throw on the CrossPlatformNadeButton that is added to the
		// button itself.
		nade.onClick.AddListener(nade.gameObject.AddComponent<CrossPlatformNadeButton>().Throw);
		ui.upgradePointsText = Kit.Text("UpgradePoints", hud.transform, "Upgrade points: 1000");

		ui.TimeAndScoresTDM = Kit.Ui("TimeAndScoresTDM", c);
		ui.Time = Kit.Text("Time", ui.TimeAndScoresTDM.transform);
		ui.TeamAScore = Kit.Text("TeamAScore", ui.TimeAndScoresTDM.transform);
		ui.TeamBScore = Kit.Text("TeamBScore", ui.TimeAndScoresTDM.transform);
		ui.TimeAndScoresDM = Kit.Ui("TimeAndScoresDM", c);
		ui.TimeDM = Kit.Text("Time", ui.TimeAndScoresDM.transform);
		ui.BestPlayerScore = Kit.Text("BestPlayer", ui.TimeAndScoresDM.transform);
		ui.leadingPlayerScore = Kit.Text("LeadingScore", ui.TimeAndScoresDM.transform);

		ui.Menu = Kit.Ui("Menu", c);
		Transform m = ui.Menu.transform;
		Rigs.MenuAction(m, "Resume", "Resume", ButtonAction.IngameResume);
		Rigs.MenuAction(m, "ChangeTeam", "Change team", ButtonAction.IngameChangeTeam);
		Rigs.MenuAction(m, "Settings", "Settings", ButtonAction.IngameSettings);
		Rigs.MenuAction(m, "Leave", "Leave room", ButtonAction.IngameDisconnect);
		// SWAT gets TeamID 0 and Mercenary gets 1, the same order as team_1 and team_2 further
		// down. The plain Join picker keeps its default TeamID, and its label Text is handed to
		// ffaJoinButtonText.
		Rigs.MenuAction(m, "JoinSWAT", "Join SWAT", ButtonAction.JoinTeam).gameObject.AddComponent<TeamPicker>().TeamID = 0;
		Rigs.MenuAction(m, "JoinMercenary", "Join Mercenary", ButtonAction.JoinTeam).gameObject.AddComponent<TeamPicker>().TeamID = 1;
		MenuButton join = Rigs.MenuAction(m, "Join", "Join", ButtonAction.JoinTeam);
		join.gameObject.AddComponent<TeamPicker>();
		ui.ffaJoinButtonText = join.GetComponentInChildren<Text>();

		ui.Scores = Kit.Ui("Scores", c);
		ui.ScoreBoard = ui.Scores.AddComponent<ScoreBoard>();
		// Both the team board and the DM board load the same ScoreSlot prefab.
		ui.ScoreBoard.PlayerSlot = P("ScoreSlot");
		ui.ScoreBoard.TeamAName = Kit.Text("TeamAName", ui.Scores.transform);
		ui.ScoreBoard.TeamBName = Kit.Text("TeamBName", ui.Scores.transform);
		ui.ScoreBoard.TeamAContent = Kit.Ui("TeamA", ui.Scores.transform).transform;
		ui.ScoreBoard.TeamBContent = Kit.Ui("TeamB", ui.Scores.transform).transform;
		ui.ScoresDM = Kit.Ui("ScoresDM", c);
		ui.DMBoard = ui.ScoresDM.AddComponent<ScoreboardDM>();
		ui.DMBoard.PlayerSlot = P("ScoreSlot");
		ui.DMBoard.ScrollContent = Kit.Ui("Players", ui.ScoresDM.transform).transform;

		ui.Settings = Kit.Ui("SettingsPanel", c);
		ui.QualityLevel = Kit.Text("QualityLevel", ui.Settings.transform);
		ui.Sensitivity = Kit.Ui("Sensitivity", ui.Settings.transform).AddComponent<Slider>();
		// The in-game sensitivity runs from 0.1 to 5.1, while the lobby's slider tops out at 10.
		ui.Sensitivity.minValue = 0.1f;
		ui.Sensitivity.maxValue = 5.1f;
		Rigs.MenuAction(ui.Settings.transform, "Back", "Back", ButtonAction.IngameResume);

		ui.WinScreen = Kit.Ui("WinScreen", c, false);
		Transform w = ui.WinScreen.transform;
		ui.WinText = Kit.Text("WinText", w);
		ui.WinMatch = Kit.Text("Win", w, "Victory").gameObject;
		ui.LoseMatch = Kit.Text("Lose", w, "Defeat").gameObject;
		ui.DrawMatch = Kit.Text("Draw", w, "Draw").gameObject;
		// The three result texts start hidden inside a WinScreen that is itself inactive.
		foreach (GameObject result in new[] { ui.WinMatch, ui.LoseMatch, ui.DrawMatch }) result.SetActive(false);
		ui.restartTimer = Kit.Text("RestartTimer", w, "10").gameObject.AddComponent<eztimer>();
		ui.WinSound = Sound("win");
		ui.LoseSound = Sound("lose");
		ui.DrawSound = Sound("draw");

		ui.deathUIText = Kit.Text("Death", c, "You died");
		// The death text gets a 3 second lifetime and starts hidden. The rank-up text and the wave
		// popup below keep DisableAfterXSeconds' default lifetime.
		ui.deathUIText.gameObject.AddComponent<DisableAfterXSeconds>().lifeTime = 3;
		ui.deathUIText.gameObject.SetActive(false);
		ui.expForKillText = Kit.Text("ExpForKill", c);
		ui.expForKillText.gameObject.SetActive(false);
		rmm.rankUpText = Kit.Text("RankUp", c, "Rank up!").gameObject;
		rmm.rankUpText.AddComponent<DisableAfterXSeconds>();
		rmm.rankUpText.SetActive(false);
		rmm.expText = Kit.Text("Exp", c);
		PopupInfoMessage popup = canvas.AddComponent<PopupInfoMessage>();
		popup.message = Kit.Text("Popup", c);
		popup.message.gameObject.SetActive(false);

		ui.waveModeUiParent = Kit.Ui("WaveHud", c);
		ui.waveModeUiParent.AddComponent<DisableIfNotSurvival>();
		Transform wh = ui.waveModeUiParent.transform;
		waves.timeBetweenWavesCountdownText = Kit.Text("Countdown", wh);
		waves.waveMessagePopupText = Kit.Text("WaveMessage", wh);
		waves.waveMessagePopupText.gameObject.SetActive(false);
		waves.currentWaveText = Kit.Text("Wave", wh);
		waves.aiRemainingText = Kit.Text("AiRemaining", wh);
		waves.survivorsAliveText = Kit.Text("Survivors", wh);
		waves.spectatorsText = Kit.Text("Spectators", wh);
		waves.killsText = Kit.Text("Kills", wh);
		waves.popup = Kit.Text("HostLeft", wh, "The host left, waves go on").gameObject;
		waves.popup.AddComponent<DisableAfterXSeconds>();
		waves.popup.SetActive(false);

		GameObject chat = Kit.Ui("Chat", c);
		chat.AddComponent<PhotonView>();
		MultiplayerChat mc = chat.AddComponent<MultiplayerChat>();
		mc.chatMessagePrefab = P("ChatMessage");
		mc.chatScrollRect = Kit.Ui("Messages", chat.transform).AddComponent<ScrollRect>();
		// The cast holds because Kit.Ui gave Content a RectTransform. The content is sized
		// 400×300, and chat lines are 400×30.
		mc.chatScrollRect.content = (RectTransform)Kit.Ui("Content", mc.chatScrollRect.transform).transform;
		mc.chatScrollRect.content.sizeDelta = new Vector2(400, 300);
		mc.chatInputField = Kit.Field("Input", chat.transform);
		mc.chatInputField.gameObject.SetActive(false);

		// Buy stations: the health and ammo menu's prices sit at the child paths that MultiplayerBuyAmmoAndHp.Start reads.
		BoxCollider shopBox = Kit.Obj<BoxCollider>("HealthAndAmmoShop");
		shopBox.tag = "BuyHealthAndAmmoObject";
		shopBox.transform.position = new Vector3(-10, 1, 20);
		MultiplayerBuyAmmoAndHp shop = shopBox.gameObject.AddComponent<MultiplayerBuyAmmoAndHp>();
		// Health costs 300, ammo 200 and grenades 250, against the HUD's starting "Upgrade points:
		// 1000".
		shop.m_costOfHp = 300;
		shop.m_costOfAmmo = 200;
		shop.m_costOfNades = 250;
		shop.m_buySound = Sound("buy");
		rmm.buyMenu = Kit.Ui("BuyMenu", c);
		// Menu items sit at BuyMenu/Panel/Items/<name>, and each holds a Buy button and an empty
		// Price text.
		Transform items = Kit.Ui("Items", Kit.Ui("Panel", rmm.buyMenu.transform).transform).transform;
		void Item(string name, System.Action buy)
		{
			Transform item = Kit.Ui(name, items).transform;
			Kit.Button("Buy", item, "Buy " + name, buy);
			Kit.Text("Price", item);
		}
		Item("Health", shop.BuyHp);
		Item("Ammo", shop.BuyAmmo);
		Item("Nades", shop.BuyNades);
		// This Find only succeeds while Item names the entry "Nades" and its text "Price". If
		// either is renamed, Find returns null and .gameObject throws.
		shop.nadePriceText = items.Find("Nades/Price").gameObject;
		Kit.Button("Close", rmm.buyMenu.transform, "Close", shop.HideMenu);
		// Both buy menus start hidden; the markers below call the shops' ShowMenu.
		rmm.buyMenu.SetActive(false);
		BoxCollider gunBox = Kit.Obj<BoxCollider>("GunShop");
		gunBox.tag = "BuyGunObject";
		gunBox.transform.position = new Vector3(10, 1, 20);
		MultiplayerBuyGunMenu guns = gunBox.gameObject.AddComponent<MultiplayerBuyGunMenu>();
		guns.m_buySound = Sound("buy");
		rmm.buyGunMenu = Kit.Ui("BuyGunMenu", c);
		Kit.Button("Close", rmm.buyGunMenu.transform, "Close", guns.HideMenu);
		rmm.buyGunMenu.SetActive(false);
		// Nothing in the multiplayer code opens a buy menu: the markers over the shops are buttons that do.
		void Marker(string name, GameObject shop, string label, System.Action open)
		{
			// The marker is a button on the canvas that FloatingImage anchors to the shop object
			// with an offset 1.5 up.
			Button b = Kit.Button(name, c, label, open);
			b.gameObject.AddComponent<CanvasRenderer>();
			FloatingImage fi = b.gameObject.AddComponent<FloatingImage>();
			fi.anchorGo = shop;
			fi.offset = new Vector3(0, 1.5f, 0);
		}
		Marker("ShopMarker", shopBox.gameObject, "Shop", shop.ShowMenu);
		Marker("GunShopMarker", gunBox.gameObject, "Guns", guns.ShowMenu);

		// Teams, bots, waves and the room's other managers.
		rmm.playerPrefab = P("PlayerSwat");
		rmm.playerPrefabTwo = P("PlayerMercenary");
		rmm.roomCamera = roomCamera;
		rmm.waveMultiplayerLoseSound = Sound("wave-lose");
		// Nothing in the code turns a player, so the map is one line: the teams face each other, bots start between them,
		// waves come from ahead of the survivors.
		rmm.team_1 = new RoomMultiplayerMenu.AllTeams { teamName = "SWAT", spawnPoints = Points("SpawnSWAT", new Vector3(0, 1, -20), new Vector3(0, 1, -26)) };
		rmm.team_2 = new RoomMultiplayerMenu.AllTeams { teamName = "Mercenary", spawnPoints = Points("SpawnMercenary", new Vector3(0, 1, 20), new Vector3(0, 1, 26)) };
		// Only Mercenary's points are turned, by 180 degrees, so SWAT at z -20 faces +z toward
		// Mercenary at z 20, and Mercenary faces back toward SWAT.
		rmm.team_2.spawnPoints.ForEach(t => t.rotation = Quaternion.Euler(0, 180, 0));
		rmm.aiPool = new List<GameObject> { P("BotZombie"), P("BotSoldier") };
		// Bots start at z 0 and 4, between the teams. Survivors spawn at z -10 and -16, and waves
		// at z 40, 50 and 60, all ahead of the survivors.
		rmm.aiSpawnPoints = Points("BotSpawns", new Vector3(0, 1, 0), new Vector3(0, 1, 4));
		rmm.WaveZombiesSpawnPoints = Points("SurvivorSpawns", new Vector3(0, 1, -10), new Vector3(0, 1, -16));
		waves.waveSpawnPoints = Points("WaveSpawns", new Vector3(0, 1, 40), new Vector3(0, 1, 50), new Vector3(0, 1, 60));
		waves.aiAlive = new List<GameObject>();
		waves.timeBetweenWaves = 10;
		waves.WaveMultiplayerWinSound = Sound("wave-win");
		waves.startWaveSound = Sound("wave-start");
		waves.endWaveSound = Sound("wave-end");
		// Two waves of 3 and then 5 zombies, each with an empty list of its own spawn points.
		waves.zombieWaves = new List<Wave>
		{
			new Wave("Wave 1: they come", new List<WaveAi> { new WaveAi(P("BotZombie"), 3) }, Sound("wave1"), new List<Transform>()),
			new Wave("Wave 2: more of them", new List<WaveAi> { new WaveAi(P("BotZombie"), 5) }, Sound("wave2"), new List<Transform>())
		};
		GameObject spectators = Kit.Obj("Spectators");
		// Both spectator managers are given the same HUD object.
		spectators.AddComponent<WaveHumanSpectatorManager>().HUD = hud;
		spectators.AddComponent<WaveZombieSpectatorManager>().HUD = hud;

		// The map's props: a ladder (a thin trigger before its rungs, which LadderPlayer must face), a kill zone under the
		// floor, and objects that show by game mode.
		BoxCollider ladder = Kit.Obj<BoxCollider>("Ladder");
		ladder.isTrigger = true;
		ladder.size = new Vector3(1, 4, 0.4f);
		ladder.transform.position = new Vector3(30, 2, 30.8f);
		Ladder l = ladder.gameObject.AddComponent<Ladder>();
		l.ladderBottom = At("Bottom", ladder.transform, new Vector3(30, 0, 31)).gameObject;
		l.ladderTop = At("Top", ladder.transform, new Vector3(30, 4, 31)).gameObject;
		BoxCollider rungs = Kit.Obj<BoxCollider>("Rungs", ladder.transform);
		rungs.size = new Vector3(1, 4, 0.4f);
		rungs.transform.position = new Vector3(30, 2, 31.2f);
		BoxCollider kill = Kit.Obj<BoxCollider>("KillZone");
		// The kill zone spans y -25 to -15, well below the floor, whose box spans -1 to 0.
		kill.size = new Vector3(400, 10, 400);
		kill.transform.position = new Vector3(0, -20, 0);
		Rigidbody still = kill.gameObject.AddComponent<Rigidbody>();
		// With gravity off the box stays where it is placed, and a mass of 1e6 leaves it barely
		// moved by anything that hits it.
		still.useGravity = false;
		still.mass = 1e6f;
		kill.gameObject.AddComponent<KillPlayerIfTouch>();
		GameObject crates = Kit.Obj("Crates");
		crates.AddComponent<EnableRandomChild>();
		// Three crates at x 60, 64 and 68 each get a BoxCollider and start inactive under the
		// Crates parent.
		for (int i = 0; i < 3; i++) At("Crate" + i, crates.transform, new Vector3(60 + 4 * i, 0.5f, 60)).gameObject.AddComponent<BoxCollider>().gameObject.SetActive(false);
		Rigs.Prop("Barricades", new Vector3(-60, 1, 60)).AddComponent<DisableIfNotSurvival>();
		Rigs.Prop("TeamWalls", new Vector3(-60, 1, -60)).AddComponent<DisableIfNotTDMOrDM>();
		Rigs.Prop("Sandbags", new Vector3(60, 1, -60)).AddComponent<DisableAsTDMAndDM>();
		Rigs.Prop("WaveSign", new Vector3(-70, 1, 0)).AddComponent<DisableIfNotGameMode>();
		// Of these props, only TeamFlags sets a mode on its component ("DM"); the others keep
		// their components' defaults.
		Rigs.Prop("TeamFlags", new Vector3(70, 1, 0)).AddComponent<DisableIfGame>().gameMode = "DM";
		// The supply crate starts at (50, 1, 70), and the mover's spots are at x 20 and -40 on the
		// same z 70 line.
		MultiplayerObjectMover mover = Kit.Obj<MultiplayerObjectMover>("SupplyDrop");
		mover.obj = Rigs.Prop("SupplyCrate", new Vector3(50, 1, 70));
		mover.spawns = Points("SupplySpots", new Vector3(20, 1, 70), new Vector3(-40, 1, 70));
	}
}

public static partial class Prefabs
{
	static void Multiplayer()
	{
		// A shot's damage to AI is damage + 5 and its AI headshot damage is 2 × damage + 10, so
		// Bullet (20) gives 25 and 50, and Stab (45) gives 50 and 100.
		GameObject Shot(string name, int speed, float life, int damage) => EngineHost.Prefab(name, b =>
		{
			Bullet s = b.AddComponent<Bullet>();
			s.speed = speed;
			s.life = life;
			s.damage = damage;
			s.aiDamage = damage + 5;
			s.aiHeadshotDamage = 2 * damage + 10;
			s.HitSound = new AudioClip { name = "hit" };
		});
		Shot("Bullet", 500, 3, 20);
		// Stab is a slow shot with a 0.05 lifetime, which the knife fires.
		Shot("Stab", 100, 0.05f, 45);
		// The explosion prefab is kept in a local so that Projectile, registered next, can point
		// at it.
		GameObject explosion = EngineHost.Prefab("Explosion", e => e.AddComponent<ExplosionDamage>());
		EngineHost.Prefab("Projectile", p =>
		{
			p.AddComponent<Rigidbody>();
			p.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
			Projectile g = p.AddComponent<Projectile>();
			g.explosion = explosion;
			// An empty array rather than null is given for objectsToDestroy.
			g.objectsToDestroy = new GameObject[0];
		});
		EngineHost.Prefab("Nameplate", n =>
		{
			n.AddComponent<RectTransform>();
			n.AddComponent<Text>();
			n.AddComponent<NameplateBehaviour>();
			Kit.Image("Rank", n.transform);
		});
		// WeaponSlotLabel reads child 0 as the icon and child 1 as the selected marker, so Icon
		// and Selected must stay the first two children.
		EngineHost.Prefab("WeaponSlot", s =>
		{
			s.AddComponent<RectTransform>();
			s.AddComponent<Image>();
			s.AddComponent<MenuButton>().action = ButtonAction.SwapWeaponUiButton;
			Kit.Image("Icon", s.transform);
			Kit.Image("Selected", s.transform);
			Kit.Text("Label", s.transform);
			s.AddComponent<WeaponSlotLabel>();
		});
		EngineHost.Prefab("ScoreSlot", s =>
		{
			s.AddComponent<RectTransform>();
			ScorePlayerSlot row = s.AddComponent<ScorePlayerSlot>();
			row.RankSprite = Kit.Image("Rank", s.transform);
			row.Level = Kit.Text("Level", s.transform);
			row.PlayerName = Kit.Text("Name", s.transform);
			row.Kills = Kit.Text("Kills", s.transform);
			row.Deaths = Kit.Text("Deaths", s.transform);
			row.Ping = Kit.Text("Ping", s.transform);
		});
		EngineHost.Prefab("ChatMessage", t =>
		{
			t.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 30);
			t.AddComponent<Text>();
		});
		// Zombies and their ragdolls pick from the same two skins.
		TextureGroup[] skins = { Rigs.Skin("green"), Rigs.Skin("grey") };
		// C# evaluates the arguments left to right, so the texturizer is added before Ragdoll adds
		// the PhotonView and RagdollController, and Skinned then hangs the six meshes under r.
		EngineHost.Prefab("BotZombieRagdoll", r => Rigs.Skinned(r.AddComponent<ZombieRagdollTexturizer>(), skins, Rigs.Ragdoll(r)));
		EngineHost.Prefab("BotSoldierRagdoll", r => Rigs.Ragdoll(r));
		// The zombie names its ragdoll "BotZombieRagdoll", which is registered above.
		EngineHost.Prefab("BotZombie", z => Rigs.Skinned(z.AddComponent<randomTexture>(), skins, Rigs.Bot(z, "BotZombieRagdoll", false)));
		EngineHost.Prefab("BotSoldier", s => Rigs.Bot(s, "BotSoldierRagdoll", true));
		// Both team prefabs are the same networked rig; only their names differ, and those names
		// match the loads in the map.
		EngineHost.Prefab("PlayerSwat", p => Rigs.Player(p, true));
		EngineHost.Prefab("PlayerMercenary", p => Rigs.Player(p, true));
	}
}

// Shows a HUD weapon slot as its images look: named after its icon, marked while its marker has the selected sprite.
public class WeaponSlotLabel : MonoBehaviour
{
	/// <summary>
	/// LateUpdate runs after every Update of the frame, so it sees the slot's sprites as they were
	/// set that frame. A slot whose icon sprite is named "Rifle" becomes the object "Rifle", with
	/// the label "Rifle (selected)" while its marker holds the selected sprite.
	/// </summary>
	void LateUpdate()
	{
		// Child 0's Image must have a sprite, because its name becomes the object's name each
		// frame.
		name = transform.GetChild(0).GetComponent<Image>().sprite.name;
		GetComponentInChildren<Text>().text = name + (transform.GetChild(1).GetComponent<Image>().sprite == AmmoDisplay.instance.weaponSelectedSprite ? " (selected)" : "");
	}
}
