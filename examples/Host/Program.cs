// The start: does the Unity player's part (scenes, frames, input) and reads commands from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Boot.Start();
		Boot.LoadLogin();
		List<string> shown = Show(new List<string>(), true);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			if (words[0] == "quit") break;
			try { Run(words); }
			catch (Exception ex) { Console.WriteLine("! " + ex.Message); }
			shown = Show(shown, words[0] == "screen");
		}
		Boot.Stop();
	}

	static GameObject At(string path) { return EngineHost.Find(path) ?? throw new ArgumentException("nothing active at " + path); }

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "click": EngineHost.Click(At(w[1])); EngineHost.Frames(5); break;
			case "hover": case "unhover": EngineHost.Hover(At(w[1]), w[0] == "hover"); EngineHost.Frames(5); break;
			case "type": EngineHost.Type(At(w[1]), string.Join(" ", w.Skip(2))); EngineHost.Frames(1); break;
			case "key": EngineHost.Key(Enum.Parse<KeyCode>(w[1], true)); EngineHost.Frames(3); break;
			case "hold": EngineHost.KeyDown(Enum.Parse<KeyCode>(w[1], true)); EngineHost.Frames(1); break;
			case "release": EngineHost.KeyUp(Enum.Parse<KeyCode>(w[1], true)); EngineHost.Frames(1); break;
			case "axis": EngineHost.SetAxis(w[1], float.Parse(w[2])); break;
			case "frames": EngineHost.Frames(int.Parse(w[1])); break;
			case "screen": break;
			case "room": Room(w[1].Replace('_', ' '), int.Parse(w[2]), int.Parse(w[3]), w.Length > 4 && w[4] != "-" ? w[4] : "", w.Length > 5 ? w[5] : "1"); break;
			case "join": Join(w[1]); break;
			default: throw new ArgumentException("unknown command " + w[0]);
		}
	}

	// Another player's room in the lobby, with what ConnectMenu.CreateRoom and then its master (RoomMultiplayerMenu.Awake) put in it.
	public static void Room(string name, int players, int max, string password = "", string version = "1")
	{
		PhotonServer.AddRoom(name, players, max, new Hashtable { { "MapName", Boot.MultiplayerMap }, { "RoundDuration", 15 }, { "GameMode", "TDM" },
			{ "Password", password }, { "Version", version }, { "RefTime", (float)PhotonNetwork.time }, { "Team1Score", 0 }, { "Team2Score", 0 } });
		EngineHost.Frames(1);
	}

	// Another player joins your room. On the map its client enters as yours does (RoomMultiplayerMenu.Awake, then
	// IngameInterface.Start): its properties, the team that balance gives, and a body at the first free spawn point of
	// that team (of the survivors in Survival).
	public static PhotonPlayer Join(string name)
	{
		PhotonPlayer p = PhotonServer.AddPlayer(name);
		RoomMultiplayerMenu m = RoomMultiplayerMenu.instance;
		if (m != null && m.enabled)
		{
			p.SetCustomProperties(new Hashtable { { "TeamName", "Spectators" }, { "Kills", 0 }, { "Deaths", 0 }, { "Ping", PhotonNetwork.GetPing() }, { "level", 1 } });
			RoomMultiplayerMenu.AllTeams team = m.IsDisbalanced(m.team_1.teamName) ? m.team_2 : m.team_1;
			p.SetCustomProperties(new Hashtable { { "TeamName", team.teamName } });
			List<Transform> points = m.gameMode == "Survival" ? m.WaveZombiesSpawnPoints : team.spawnPoints;
			PlayerDamage[] bodies = UnityEngine.Object.FindObjectsOfType<PlayerDamage>();
			Transform at = points.FirstOrDefault(s => bodies.All(b => Vector3.Distance(b.transform.position, s.position) > 1)) ?? points[0];
			PhotonServer.InstantiateFor(p, (team == m.team_1 ? m.playerPrefab : m.playerPrefabTwo).name, at.position, at.rotation);
		}
		EngineHost.Frames(5);
		return p;
	}

	// Prints the whole screen, or what changed since the last print.
	static List<string> Show(List<string> before, bool all)
	{
		var now = new List<string> { "scene: " + EngineHost.SceneName };
		now.AddRange(EngineHost.Describe());
		if (all) now.ForEach(l => Console.WriteLine("  " + l));
		else
		{
			foreach (string l in before.Except(now)) Console.WriteLine("- " + l);
			foreach (string l in now.Except(before)) Console.WriteLine("+ " + l);
		}
		return now;
	}
}
