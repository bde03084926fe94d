using UnityEngine;
using Xunit;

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
		Assert.Equal("Kill 10 AI to finish this mission!", TextAt("HUD/KillTarget/Goal"));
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
}
