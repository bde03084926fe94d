// The Arena map in a room made from the lobby, for the tests of the networked player and of the match.
using ExitGames.Client.Photon;
using UnityEngine;

public abstract class ArenaPlay : Play
{
	protected GameObject Me;

	// The lobby's way in: guest login, a region, the create screen with a mode; ConnectMenu loads the map and the
	// interface spawns the player.
	protected void Enter(string mode = "TDM", int bots = 0)
	{
		Boot.LoadLogin();
		Click("Canvas/Login/Main/Guest");
		Click("Canvas/Welcome/EU");
		ConnectMenu.instance.maxAi = bots;
		Click("Canvas/Lobby/Menu/Create");
		Click("Canvas/Lobby/Create/Modes/" + mode);
		Click("Canvas/Lobby/Create/Create");
		Seconds(1.2f);
		Me = RoomMultiplayerMenu.instance.Player;
	}

	// Another player in the room with a body on the map.
	protected GameObject Rival(Vector3 at)
	{
		PhotonPlayer p = PhotonServer.AddPlayer("Rival");
		p.SetCustomProperties(new Hashtable { { "TeamName", "Mercenary" }, { "Kills", 0 }, { "Deaths", 0 }, { "level", 3 } });
		GameObject body = PhotonServer.InstantiateFor(p, "PlayerMercenary", at, Quaternion.identity);
		Frames(1);
		return body;
	}

	protected WeaponManager Hands { get { return Me.GetComponentInChildren<WeaponManager>(); } }

	protected static void Hold(KeyCode key, float seconds)
	{
		EngineHost.KeyDown(key);
		Seconds(seconds);
		EngineHost.KeyUp(key);
		Frames(1);
	}
}
