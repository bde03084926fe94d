// Part of the stand-in for Photon PUN classic.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
	internal static readonly List<Room> rooms = new List<Room>();
	internal static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
	internal static readonly List<GameObject> spawned = new List<GameObject>();
	static readonly List<Action> inbox = new List<Action>();
	static bool pumping;
	internal static int sceneViews, ping;

	public static PhotonPlayer player { get; private set; }
	public static Room room { get; private set; }
	public static bool connected { get; private set; }
	public static bool isMessageQueueRunning { get; set; }
	public static bool isMasterClient { get { return room != null && room.master == player.ID; } }
	public static double time { get { return connected || room != null ? Time.realtimeSinceStartup + 1000.0 : 0; } }
	public static int countOfPlayersInRooms { get { return rooms.Sum(r => r.playerCount); } }
	public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.OrderBy(p => p.ID).ToArray(); } }
	public static PhotonPlayer[] otherPlayers { get { return playerList.Where(p => !p.isLocal).ToArray(); } }

	static PhotonNetwork() { EngineHost.Resetting += Clear; Clear(); }

	static void Clear()
	{
		rooms.Clear(); views.Clear(); spawned.Clear(); inbox.Clear();
		pumping = connected = false;
		room = null;
		sceneViews = 0;
		ping = 50;
		isMessageQueueRunning = true;
		player = new PhotonPlayer(true, "");
	}

	/// <summary>
	/// This stub returns the ping field, which Clear sets to 50, instead of the round-trip time
	/// that PUN measures to the server.
	/// </summary>
	public static int GetPing() { return ping; }

	public static RoomInfo[] GetRoomList() { return connected ? rooms.Where(r => r.visible).ToArray<RoomInfo>() : new RoomInfo[0]; }

	/// <summary>
	/// The region and gameVersion arguments are ignored here and no server is contacted. PUN uses
	/// them to pick the region's server and to keep clients of different versions apart.
	/// </summary>
	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
	{
		if (connected) return false;
		connected = true;
		EngineHost.NextFrame(() => { EngineHost.Broadcast("OnConnectedToPhoton"); EngineHost.Broadcast("OnJoinedLobby"); });
		return true;
	}

	public static void Disconnect()
	{
		if (!connected) return;
		connected = false;
		EngineHost.NextFrame(() => { EngineHost.Broadcast("OnDisconnectedFromPhoton"); LeaveLocal(); });
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!connected || room != null) { Debug.LogError("CreateRoom: not connected or already in a room"); return false; }
		roomName = roomName ?? Guid.NewGuid().ToString();
		EngineHost.NextFrame(() =>
		{
			if (rooms.Any(r => r.name == roomName)) { Fail("OnPhotonCreateRoomFailed", 32766, "A game with the specified id already exist."); return; }
			var created = new Room(roomName, roomOptions ?? new RoomOptions());
			rooms.Add(created);
			Enter(created);
			EngineHost.Broadcast("OnCreatedRoom");
			EngineHost.Broadcast("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!connected || room != null) { Debug.LogError("JoinRoom: not connected or already in a room"); return false; }
		EngineHost.NextFrame(() =>
		{
			Room r = rooms.FirstOrDefault(x => x.name == roomName);
			if (r == null) Fail("OnPhotonJoinRoomFailed", 32758, "Game does not exist");
			else if (!r.open) Fail("OnPhotonJoinRoomFailed", 32764, "Game closed");
			else if (r.maxPlayers > 0 && r.playerCount >= r.maxPlayers) Fail("OnPhotonJoinRoomFailed", 32765, "Game full");
			else { Enter(r); EngineHost.Broadcast("OnJoinedRoom"); }
		});
		return true;
	}

	public static bool LeaveRoom(bool becomeInactive = true)
	{
		if (room == null) return false;
		// As in PUN, the room stays until the server answers a round trip later (the next frame but one), so the frame
		// that asked to leave, and a scene load it asked for, end in the room.
		Room r = room;
		EngineHost.NextFrame(() => EngineHost.NextFrame(() =>
		{
			if (room != r) return;
			LeaveLocal();
			EngineHost.Broadcast("OnLeftRoom");
			if (connected) EngineHost.Broadcast("OnJoinedLobby");
		}));
		return true;
	}

	/// <summary>
	/// The group argument is ignored in this stub. PUN uses it as the interest group for the
	/// object's updates.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data = null)
	{
		if (room == null) { Debug.LogError("Instantiate of " + prefabName + ": not in a room"); return null; }
		return Spawn(player, prefabName, position, rotation, data);
	}

	public static void Destroy(PhotonView targetView) { if (targetView != null) Destroy(targetView.gameObject); }

	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null) return;
		PhotonView v = targetGo.GetPhotonView();
		if (v == null || !v.isMine && !isMasterClient) { Debug.LogError("Destroy of " + targetGo.name + ": no PhotonView or not allowed"); return; }
		Remove(targetGo);
	}

	static void Fail(string callback, short code, string message) { EngineHost.Broadcast(callback, (object)new object[] { code, message }); }

	static void Enter(Room r) { r.Join(player); room = r; }

	static void LeaveLocal()
	{
		Room r = room;
		if (r == null) return;
		foreach (GameObject go in spawned.ToArray()) Remove(go);
		r.buffer.Clear();
		r.Remove(player);
		player.ID = -1;
		room = null;
		if (r.playerCount == 0) rooms.Remove(r);
	}

	internal static void Remove(GameObject go)
	{
		spawned.Remove(go);
		if (go == null) return;
		foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
		{
			views.Remove(v.viewID);
			room?.buffer.RemoveAll(b => b.viewID == v.viewID);
		}
		UnityEngine.Object.Destroy(go);
	}

	internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null) { Debug.LogError("Instantiate: no prefab " + prefabName); return null; }
		PhotonView[] pv = prefab.GetComponentsInChildren<PhotonView>(true);
		var saved = pv.Select(v => (v.viewIdField, v.ownerId, v.instantiationData)).ToArray();
		foreach (PhotonView v in pv) { v.viewIdField = owner.ID * 1000 + ++owner.lastView; v.ownerId = owner.ID; v.instantiationData = data; }
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
		for (int i = 0; i < pv.Length; i++) (pv[i].viewIdField, pv[i].ownerId, pv[i].instantiationData) = saved[i];
		foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true)) v.viewID = v.viewIdField;
		spawned.Add(go);
		return go;
	}

	internal static PhotonPlayer FindPlayer(int id) { return room?.players.FirstOrDefault(p => p.ID == id); }

	// Incoming events and ViaServer RPCs: run next frame, held while the message queue is paused.
	internal static void Post(Action a)
	{
		inbox.Add(a);
		if (!pumping) { pumping = true; EngineHost.NextFrame(Pump); }
	}

	static void Pump()
	{
		if (!isMessageQueueRunning) { EngineHost.NextFrame(Pump); return; }
		pumping = false;
		Action[] now = inbox.ToArray();
		inbox.Clear();
		foreach (Action a in now)
			try { a(); } catch (Exception e) { Debug.LogError(e.ToString()); }
	}
}
