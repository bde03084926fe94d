// On the Arena map: the networked player, its weapons and the bots, in a room made from the lobby.
using System.Linq;
using UnityEngine;
using Xunit;

public class FPScontrollerTests : ArenaPlay
{
	[Fact]
	public void WalksThenRunsWhileForwardIsHeld()
	{
		Enter();
		// The motor's Walking, Running, grounded and crouch flags are read directly alongside the
		// measured position.
		var motor = Me.GetComponent<FPScontroller>();
		EngineHost.KeyDown(KeyCode.W);
		Seconds(0.5f);
		float z = Me.transform.position.z;
		Seconds(0.4f);
		Assert.True(motor.Walking && !motor.Running);
		// 2.2 to 2.6 units in 0.4 s is about 5.5 to 6.5 units per second after 0.9 s of holding W.
		Assert.InRange(Me.transform.position.z - z, 2.2f, 2.6f);
		Seconds(0.5f);
		z = Me.transform.position.z;
		Seconds(0.4f);
		Assert.True(motor.Running);
		// 3.8 to 4.2 units in 0.4 s is about 9.5 to 10.5 units per second, so after 1.9 s the
		// player moves faster than while walking.
		Assert.InRange(Me.transform.position.z - z, 3.8f, 4.2f);
	}

	[Fact]
	public void JumpsAndLands()
	{
		Enter();
		float ground = Me.transform.position.y;
		EngineHost.Key(KeyCode.Space);
		Seconds(0.2f);
		Assert.True(Me.transform.position.y > ground + 0.8f);
		Seconds(1);
		// xUnit's precision argument compares to one decimal place, so landing need only match the
		// start height to within rounding.
		Assert.Equal(ground, Me.transform.position.y, 1);
		Assert.True(Me.GetComponent<FPScontroller>().grounded);
	}

	[Fact]
	public void CrouchTogglesAndSlowsDown()
	{
		Enter();
		// C toggles: the first press sets crouch and the second press below clears it.
		EngineHost.Key(KeyCode.C);
		Assert.True(Me.GetComponent<FPScontroller>().crouch);
		float z = Me.transform.position.z;
		Hold(KeyCode.W, 1);
		// 2.5 to 3.2 units in a whole second is below the walking rate measured in the first test.
		Assert.InRange(Me.transform.position.z - z, 2.5f, 3.2f);
		EngineHost.Key(KeyCode.C);
		Assert.False(Me.GetComponent<FPScontroller>().crouch);
	}

	[Fact]
	public void PausesOnALadderAndResumesOffIt()
	{
		Enter();
		// Holding W from here must lift the player above 1.5; the height must then hold to 3
		// decimals with W released, and Space must bring it back to 1 within 2 s.
		Me.transform.position = new Vector3(30, 1, 28);
		Hold(KeyCode.W, 0.8f);
		float y = Me.transform.position.y;
		Assert.True(y > 1.5f);
		Seconds(0.5f);
		Assert.Equal(y, Me.transform.position.y, 3);
		EngineHost.Key(KeyCode.Space);
		Seconds(2);
		Assert.Equal(1, Me.transform.position.y, 1);
	}
}

public class WeaponManagerTests : ArenaPlay
{
	[Fact]
	public void KeepsKnifeGrenadeAndTheLoadoutOnly()
	{
		// Slots 0, 2 and 3 hold their own index and slot 1 holds -1; the expected list shows the
		// -1 slot adds no weapon.
		foreach (int i in new[] { 0, 2, 3 }) PlayerPrefs.SetInt("loadoutslot_" + i, i);
		PlayerPrefs.SetInt("loadoutslot_1", -1);
		Enter();
		Assert.Equal(new[] { "Knife", "Grenade", "Rifle", "Sniper", "Pistol" }, Hands.allWeapons.Select(w => w.weaponName));
		Assert.Equal("Rifle", Hands.SelectedWeapon.weaponName);
		// GetComponentsInChildren skips inactive objects, so only the selected weapon is active
		// under the hands.
		Assert.Single(Hands.GetComponentsInChildren<WeaponScript>());
	}

	[Fact]
	public void SlotButtonSwitchesWeapons()
	{
		Enter();
		GameObject slots = RoomMultiplayerMenu.instance.weaponsAvailableGrid;
		Assert.Equal(4, slots.transform.childCount);
		EngineHost.Click(slots.transform.GetChild(1).gameObject);
		// Switching is not immediate: canSwitch stays false until two frames have run.
		Assert.False(Hands.canSwitch);
		Frames(2);
		Assert.True(Hands.canSwitch);
		Assert.Equal("Shotgun", Hands.SelectedWeapon.weaponName);
		Assert.Equal(new[] { Hands.SelectedWeapon }, Hands.GetComponentsInChildren<WeaponScript>());
	}

	[Fact]
	public void GrenadeIsThrownAndHandsBack()
	{
		Enter();
		// Index 1 is the grenade, after the knife at index 0.
		WeaponScript nade = Hands.allWeapons[1];
		EngineHost.Key(KeyCode.G);
		Assert.True(Hands.UsingKnifeOrNade && nade.isStabbingOrThrowingNade);
		// One throw leaves 2 grenades, and the HUD count must show the same number.
		Assert.Equal(2, nade.grenadeLauncher.ammoCount);
		Assert.Equal("2", TextAt("Canvas/HUD/Nades"));
		Assert.NotNull(Object.FindObjectOfType<Projectile>());
		Seconds(1);
		// After a second the grenade is put away and the Rifle is back in hand.
		Assert.False(Hands.UsingKnifeOrNade || nade.isStabbingOrThrowingNade || nade.gameObject.activeSelf);
		Assert.Equal("Rifle", Hands.SelectedWeapon.weaponName);
		Assert.True(Hands.SelectedWeapon.gameObject.activeSelf);
	}
}

public class WeaponScriptTests : ArenaPlay
{
	[Fact]
	public void FiresBulletsRunsDryAndReloadsFromAClip()
	{
		Enter();
		WeaponScript gun = Hands.SelectedWeapon;
		// With only 2 rounds, 0.3 s of fire makes exactly two bullets and empties the gun, which
		// starts reloading by itself.
		gun.machineGun.bulletsLeft = 2;
		Hold(KeyCode.Mouse0, 0.3f);
		Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
		Assert.True(gun.noBullets && gun.isReload);
		Seconds(2);
		Assert.False(gun.isReload);
		// A completed reload refills the magazine to 30 and leaves 3 clips.
		Assert.Equal(30, gun.machineGun.bulletsLeft);
		Assert.Equal(3, gun.machineGun.clips);
	}

	[Fact]
	public void RKeyReloadsAPartlyEmptyMagazine()
	{
		Enter();
		WeaponScript gun = Hands.SelectedWeapon;
		Hold(KeyCode.Mouse0, 0.05f);
		// 0.05 s of fire spends one round: 30 becomes 29.
		Assert.Equal(29, gun.machineGun.bulletsLeft);
		EngineHost.Key(KeyCode.R);
		Assert.True(gun.isReload);
		Seconds(2);
		Assert.Equal(30, gun.machineGun.bulletsLeft);
	}
}

public class PlayerDamageTests : ArenaPlay
{
	[Fact]
	public void DeathCountsRemovesThePlayerAndBringsBackTheRoomCamera()
	{
		Enter();
		GameObject me = Me;
		Me.transform.position = new Vector3(150, 1, 0);
		Seconds(2);
		// Unity's overloaded == makes a destroyed object equal null, which shows the player was
		// removed.
		Assert.True(me == null);
		Assert.Equal(1, (int)PhotonNetwork.player.customProperties["Deaths"]);
		Assert.Equal(1, Authentication.instance.MyAccount.deaths);
		Assert.Equal("You died", TextAt("Canvas/Death"));
		Assert.True(RoomMultiplayerMenu.instance.roomCamera.activeSelf);
		Assert.DoesNotContain(me, WaveHumanSpectatorManager.instance.players);
	}

	[Fact]
	public void KillByMyBulletsCreditsMe()
	{
		Enter();
		GameObject victim = Rival(Me.transform.position + new Vector3(0, 0, 6));
		Seconds(3);
		Hold(KeyCode.Mouse0, 0.5f);
		Assert.True(victim.GetComponent<PlayerDamage>().currentHp <= 0);
		// The victim's own client decides its death and tells everyone who killed it.
		PhotonServer.RPC(victim.GetPhotonView().owner, victim.GetPhotonView(), "Died", PhotonNetwork.player.ID);
		Frames(1);
		// The Died call credits the shooter with a kill, one experience point and a point for
		// Team1 only.
		Assert.Equal(1, (int)PhotonNetwork.player.customProperties["Kills"]);
		Assert.Equal(1, Authentication.instance.MyAccount.experience);
		Assert.Equal(1, (int)PhotonNetwork.room.customProperties["Team1Score"]);
		Assert.Equal(0, (int)PhotonNetwork.room.customProperties["Team2Score"]);
	}
}

public class PlayerNetworkControllerTests : ArenaPlay
{
	[Fact]
	public void TakesTheOwnersTeamAndReportsTheSpawn()
	{
		Enter();
		Assert.Equal("SWAT", Me.GetComponent<PlayerNetworkController>().playerTeam);
		Assert.Contains(Me, WaveHumanSpectatorManager.instance.players);
		EngineHost.Key(KeyCode.Tab);
		Click("Canvas/Menu/ChangeTeam");
		Assert.Equal("Mercenary", Me.GetComponent<PlayerNetworkController>().playerTeam);
	}

	[Fact]
	public void RemotePlayerGetsANameplateAndNoInputOrCamera()
	{
		Enter();
		GameObject rival = Rival(new Vector3(0, 1, 10));
		Frames(1);
		Assert.Equal("Mercenary", rival.GetComponent<PlayerNetworkController>().playerTeam);
		// A remote player has its input disabled, has no camera, and leaves WeaponManager.instance
		// pointing at the local hands.
		Assert.False(rival.GetComponent<FPSinput>().enabled);
		Assert.Null(rival.GetComponentInChildren<Camera>());
		Assert.Same(Hands, WeaponManager.instance);
		Assert.Equal("Rival", Object.FindObjectOfType<NameplateBehaviour>().GetComponent<UnityEngine.UI.Text>().text);
		Assert.Contains(rival, WaveHumanSpectatorManager.instance.players);
	}
}

public class MultiplayerAiTests : ArenaPlay
{
	[Fact]
	public void BotShotToZeroDiesLeavesTheListsAndLeavesARagdoll()
	{
		Enter(bots: 1);
		GameObject bot = MultiplayerWaveManager.instance.aiAlive.Single();
		Assert.Contains(bot, WaveZombieSpectatorManager.instance.players);
		bot.transform.position = Me.transform.position + new Vector3(0, 0, 8);
		Hold(KeyCode.Mouse0, 0.4f);
		// 0.4 s of fire at 8 units must destroy the bot and remove it from both lists.
		Assert.True(bot == null);
		Assert.DoesNotContain(bot, MultiplayerWaveManager.instance.aiAlive);
		Assert.DoesNotContain(bot, WaveZombieSpectatorManager.instance.players);
		Assert.NotNull(Object.FindObjectOfType<RagdollController>());
		Assert.Equal(1, (int)PhotonNetwork.player.customProperties["Kills"]);
	}
}
