// Part of the stand-in for Photon PUN classic: the server side, for the host and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonServer
{
	// Buffered RPCs of the room the local player is in.
	public static IReadOnlyList<(int viewID, string method, object[] args)> Buffered { get { return PhotonNetwork.room?.buffer; } }

	// Another player's room in the lobby, with `players` simulated players (the first is its master).
	public static Room AddRoom(string name, int players, int maxPlayers, Hashtable props = null)
	{
		var r = new Room(name, new RoomOptions { maxPlayers = (byte)maxPlayers, customRoomProperties = props });
		for (int i = 0; i < players; i++) r.Join(new PhotonPlayer(false, "Player" + (i + 1)));
		PhotonNetwork.rooms.Add(r);
		return r;
	}

	// Another player joins the local player's room.
	public static PhotonPlayer AddPlayer(string name)
	{
		Room r = PhotonNetwork.room ?? throw new InvalidOperationException("not in a room");
		PhotonPlayer p = r.Join(new PhotonPlayer(false, name));
		PhotonNetwork.Post(() => EngineHost.Broadcast("OnPhotonPlayerConnected", p));
		return p;
	}

	// Another player leaves its room; its networked objects go, the master passes on if it was the master.
	public static void RemovePlayer(PhotonPlayer p)
	{
		Room r = PhotonNetwork.rooms.FirstOrDefault(x => x.players.Contains(p));
		if (r == null || p.isLocal) return;
		PhotonPlayer master = r.Remove(p);
		if (r.playerCount == 0) PhotonNetwork.rooms.Remove(r);
		if (r != PhotonNetwork.room) return;
		foreach (GameObject go in PhotonNetwork.spawned.Where(g => g != null && g.GetPhotonView()?.ownerId == p.ID).ToArray()) PhotonNetwork.Remove(go);
		PhotonNetwork.Post(() =>
		{
			EngineHost.Broadcast("OnPhotonPlayerDisconnected", p);
			if (master != null) EngineHost.Broadcast("OnMasterClientSwitched", master);
		});
	}

	// A registered prefab instantiated by another player, who owns its PhotonViews.
	public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		return PhotonNetwork.Spawn(owner, prefabName, position, rotation, null);
	}

	// An RPC that another player sent to everyone; it arrives next frame.
	public static void RPC(PhotonPlayer sender, PhotonView view, string methodName, params object[] args)
	{
		double t = PhotonNetwork.time;
		PhotonNetwork.Post(() => PhotonView.Execute(view, methodName, args, sender, t));
	}
}
