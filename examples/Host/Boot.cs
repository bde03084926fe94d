// The host's part of the Unity player: the sign-in stand-in, where PlayerPrefs live, and the scenes that the code loads by name.
using System;
using UnityEngine;

public static class Boot
{
	public const string MultiplayerMap = "Arena", SingleplayerMap = "Outpost", SingleplayerMap2 = "Depot";

	// Starts the sign-in stand-in and points the code's own addresses at it through the HTTP proxy setting.
	public static void Start()
	{
		Environment.SetEnvironmentVariable("HTTP_PROXY", SignInServer.Server.Start());
		EngineHost.PrefsFile = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
		EngineHost.RegisterScene("LOGIN", Scenes.Login);
		EngineHost.RegisterScene("Main", Scenes.MainMenu);
		EngineHost.RegisterScene("Singleplayer menu", Scenes.SingleplayerMenu);
		EngineHost.RegisterScene(MultiplayerMap, Scenes.MultiplayerMap);
		EngineHost.RegisterScene(SingleplayerMap, Scenes.SingleplayerMap);
		EngineHost.RegisterScene(SingleplayerMap2, Scenes.SingleplayerMap);
		Prefabs.Register();
	}

	public static void LoadLogin()
	{
		EngineHost.LoadFirstScene("LOGIN");
		EngineHost.Frames(1);
	}

	public static void Stop() { SignInServer.Server.Stop(); }
}
