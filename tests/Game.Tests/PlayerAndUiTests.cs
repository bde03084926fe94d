// What the networked player's tests leave out of the player and its weapons, and the HUD and UI parts, through the host's scenes.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerAndUiTests : ArenaPlay
{
	// The body's clips follow the player (idle, walk, run, jump, crouch), the gun runs along and the hands fire; G switches
	// the flashlight with a click.
	[Fact]
	public void BodyAnimationFollowsThePlayerAndGSwitchesTheFlashlight()
	{
		Enter();
		CharacterAnimation body = Me.GetComponentInChildren<CharacterAnimation>();
		Animation clips = body.GetComponent<Animation>();
		Assert.Equal("StayIdle", clips.playing);
		EngineHost.KeyDown(KeyCode.W);
		Seconds(0.5f);
		Assert.Equal("WalkFront", clips.playing);
		Seconds(1);
		Assert.Equal("RunFront", clips.playing);
		Assert.Equal("RifleRun", Hands.SelectedWeapon.GetComponent<Animation>().playing);
		EngineHost.Key(KeyCode.Space);
		Assert.Equal("JumpPose", clips.playing);
		EngineHost.KeyUp(KeyCode.W);
		Seconds(1);
		EngineHost.Key(KeyCode.C);
		Assert.Equal("CrouchIdle", clips.playing);
		EngineHost.KeyDown(KeyCode.Mouse0);
		Frames(1);
		Assert.Equal("FireStill", body.animationForHands);
		EngineHost.KeyUp(KeyCode.Mouse0);
		Flashlight torch = Me.GetComponentInChildren<Flashlight>();
		Assert.False(torch.flashLight.enabled);
		EngineHost.Key(KeyCode.G);
		Assert.True(torch.flashLight.enabled);
		Assert.Equal("flashlight", torch.GetComponent<AudioSource>().lastPlayed.name);
		Seconds(1);
		EngineHost.Key(KeyCode.G);
		Assert.False(torch.flashLight.enabled);
	}

	// Mouse1 aims and a second Mouse1 ends it; F switches to the knife for one stab and back; the HUD's grenade button throws a
	// projectile whose explosion kills a bot and credits me.
	[Fact]
	public void AimsStabsByKeyAndTheGrenadeButtonBlowsUpABot()
	{
		Enter(bots: 1);
		WeaponScript gun = Hands.SelectedWeapon;
		EngineHost.Key(KeyCode.Mouse1);
		Seconds(0.5f);
		Assert.True(gun.aimed);
		Assert.True(Vector3.Distance(gun.Aim.aimPosition, gun.transform.localPosition) < 0.01f);
		EngineHost.Key(KeyCode.Mouse1);
		Assert.False(gun.aimed);
		EngineHost.Key(KeyCode.F);
		Assert.Equal("Knife", Hands.SelectedWeapon.weaponName);
		Assert.True(Hands.SelectedWeapon.isStabbingOrThrowingNade);
		Seconds(1);
		Assert.Same(gun, Hands.SelectedWeapon);
		GameObject bot = MultiplayerWaveManager.instance.aiAlive.Single();
		bot.transform.position = Me.transform.position + new Vector3(0, 0, 9);
		Click("Canvas/HUD/ThrowNade");
		Assert.Equal(2, Hands.allWeapons[1].grenadeLauncher.ammoCount);
		Seconds(0.5f);
		Assert.True(bot == null);
		Assert.NotNull(Object.FindObjectOfType<ExplosionDamage>());
		Assert.Equal(1, (int)PhotonNetwork.player.customProperties["Kills"]);
		Assert.Equal("+$100", TextAt("Canvas/ExpForKill"));
	}

	// In the Arena the HUD shows the weapon in hand (ammo text, slots with the first gun marked, crosshair), the shop's marker
	// floats over it while in view, a rival's nameplate over its head with its rank; on the single-player map the slot marker
	// follows a switch, the spinning reloading icon shows while reloading, a thrown grenade leaves its count and the pause menu
	// hides the crosshair.
	[Fact]
	public void HudFollowsTheWeaponsTheShopAndRivalsOnBothMaps()
	{
		Enter();
		Assert.Equal("30 | 4", TextAt("Canvas/HUD/Ammo"));
		Assert.Equal(new[] { "Rifle (selected)", "Shotgun", "Sniper", "Pistol" }, Scenes.Guns.Select(g => TextAt("Canvas/HUD/Weapons/" + g + "/Label")));
		EngineHost.Key(KeyCode.F);
		Assert.Equal("∞", TextAt("Canvas/HUD/Ammo"));
		Assert.Equal("+", TextAt(Me.name + "/Camera/HUD/Crosshair"));
		Assert.Null(EngineHost.Find("Canvas/HUD/Reloading"));
		Transform marker = At("Feedback/ShopMarker").transform;
		Assert.Equal(Camera.main.WorldToScreenPoint(At("HealthAndAmmoShop").transform.position + new Vector3(0, 1.5f, 0)), marker.position);
		GameObject rival = Rival(Me.transform.position + new Vector3(4, 0, 10));
		NameplateBehaviour plate = Object.FindObjectOfType<NameplateBehaviour>();
		Frames(1);
		Assert.Equal(Camera.main.WorldToScreenPoint(rival.transform.position + Vector3.up * 2), plate.transform.position);
		Assert.Equal("icons/3", plate.GetComponentInChildren<Image>().sprite.name);
		Me.transform.position = At("HealthAndAmmoShop").transform.position + new Vector3(0, 0, 3);
		Frames(1);
		Assert.False(marker.GetChild(0).gameObject.activeSelf);

		EngineHost.Reset();
		Boot.Start();
		Boot.LoadLogin();
		Click("Canvas/Login/Main/Guest");
		Click("Canvas/Lobby/Menu/Singleplayer");
		Click("Canvas/Singleplayer/UnlockAll");
		Click("Canvas/Singleplayer/Modes/Kills");
		Click("Canvas/Singleplayer/Start");
		Click("HUD/Weapons/Shotgun");
		Frames(2);
		Assert.Equal("Shotgun (selected)", TextAt("HUD/Weapons/Shotgun/Label"));
		Assert.Equal("Rifle", TextAt("HUD/Weapons/Rifle/Label"));
		Hold(KeyCode.Mouse0, 0.1f);
		EngineHost.Key(KeyCode.R);
		Transform spinner = At("HUD/Reloading").transform;
		Assert.True(spinner.GetComponent<Image>().enabled);
		float z = spinner.eulerAngles.z;
		Frames(10);
		Assert.Equal(z + 10, spinner.eulerAngles.z, 1);
		Seconds(2);
		Assert.False(At("HUD/Reloading").GetComponent<Image>().enabled);
		EngineHost.Key(KeyCode.G);
		Assert.Equal("2", TextAt("HUD/Grenades"));
		GameObject crosshair = WeaponManager.instance.GetComponent<WeaponCrosshair>().crosshair;
		EngineHost.Key(KeyCode.Tab);
		Assert.False(crosshair.activeSelf);
		EngineHost.Key(KeyCode.Tab);
		Assert.True(crosshair.activeSelf);
	}

	// In the Arena one crate of three shows, a zombie shot dead leaves a ragdoll in its skin and the end of a one-minute round
	// counts down from 10, a second a step, to 1 and the restart; back in the lobby "Connected" hides after 3 s, the chosen menu
	// button lights up and the last one dims, a room row lights up under the pointer, a popup hides after its time, and the version
	// popup's Update opens the link and quits. (The lobby's random music is in LobbyTests.)
	[Fact]
	public void UiPartsInTheArenaAndTheLobby()
	{
		Boot.LoadLogin();
		Click("Canvas/Login/Main/Guest");
		Click("Canvas/Welcome/EU");
		ConnectMenu.instance.maxAi = 0;
		Click("Canvas/Lobby/Menu/Create");
		for (int i = 0; i < 3; i++) Click("Canvas/Lobby/Create/RoundTime/Less");
		Click("Canvas/Lobby/Create/Create");
		Seconds(1.2f);
		Assert.Single(At("Crates").GetComponentsInChildren<BoxCollider>());
		GameObject zombie = PhotonNetwork.Instantiate("BotZombie", RoomMultiplayerMenu.instance.Player.transform.position + new Vector3(0, 0, 8), Quaternion.identity, 0);
		string skin = zombie.GetComponent<randomTexture>().headMesh.material.mainTexture.name;
		Hold(KeyCode.Mouse0, 0.4f);
		Assert.True(zombie == null);
		Assert.Equal(skin, Object.FindObjectOfType<RagdollController>().GetComponent<ZombieRagdollTexturizer>().headMesh.material.mainTexture.name);
		Seconds(58);
		for (int i = 0; i < 100 && EngineHost.Find("Canvas/WinScreen") == null; i++) Frames(1);
		Seconds(0.9f);
		Assert.Equal("10", TextAt("Canvas/WinScreen/RestartTimer"));
		Seconds(0.2f);
		Assert.Equal("9", TextAt("Canvas/WinScreen/RestartTimer"));
		Seconds(8);
		Assert.Equal("1", TextAt("Canvas/WinScreen/RestartTimer"));
		Seconds(2);
		EngineHost.Key(KeyCode.Tab);
		Click("Canvas/Menu/Leave");
		Seconds(1.5f);

		Assert.Equal("Connected", TextAt("Canvas/Connected"));
		Seconds(3);
		Assert.Null(EngineHost.Find("Canvas/Connected"));
		Program.Room("Full", 4, 4);
		Program.Room("New", 1, 8, "", "2");
		Click("Canvas/Lobby/Menu/Create");
		Click("Canvas/Lobby/Menu/Find");
		Frames(20);
		Assert.True(At("Canvas/Lobby/Menu/Find").GetComponent<Image>().color == Color.white);
		Assert.True(At("Canvas/Lobby/Menu/Create").GetComponent<Image>().color == Color.grey);
		GameObject row = At("Canvas/Lobby/Find/Rooms/New");
		EngineHost.Hover(row, true);
		Assert.Equal(Color.yellow, row.GetComponent<Image>().color);
		EngineHost.Hover(row, false);
		Assert.Equal(Color.white, row.GetComponent<Image>().color);
		Click("Canvas/Lobby/Find/Rooms/Full/Join");
		Assert.Equal("Room full!", TextAt("Feedback/Popup/Text"));
		Seconds(2);
		Assert.Null(EngineHost.Find("Feedback/Popup"));
		Click("Canvas/Lobby/Find/Rooms/New/Join");
		Click("Canvas/VersionPopup/Update");
		Assert.Equal("http://www.gameportal.example/", Application.openedURL);
		Assert.True(Application.quitRequested);
	}
}
