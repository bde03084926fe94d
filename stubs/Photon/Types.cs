// Part of the stand-in for Photon PUN classic.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }
public enum CloudRegionCode { eu, us, asia }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class TypedLobby { }

public class RoomOptions
{
	public byte maxPlayers;
	public bool isOpen = true, isVisible = true;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	public string name { get; internal set; }
	public byte maxPlayers;
	public bool open = true, visible = true;
	public Hashtable customProperties { get; } = new Hashtable();
	public int playerCount { get { return players.Count; } }
}

public class Room : RoomInfo
{
	internal int master, nextActor = 1;
	internal readonly List<(int viewID, string method, object[] args)> buffer = new List<(int, string, object[])>();

	internal Room(string name, RoomOptions o)
	{
		this.name = name;
		maxPlayers = o.maxPlayers;
		open = o.isOpen;
		visible = o.isVisible;
		SetCustomProperties(o.customRoomProperties);
	}

	/// <summary>
	/// Values apply at once, with expectedValues and webForward ignored and no change callback; in
	/// PUN a null value deletes its key and expectedValues makes the change conditional on the
	/// server, while here a null is stored.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (propertiesToSet != null) foreach (var p in propertiesToSet) customProperties[p.Key] = p.Value;
	}

	internal PhotonPlayer Join(PhotonPlayer p)
	{
		p.ID = nextActor++;
		p.lastView = 0;
		players.Add(p);
		if (!players.Any(q => q.ID == master)) master = p.ID;
		return p;
	}

	// Removes p; gives the new master when p was the master.
	internal PhotonPlayer Remove(PhotonPlayer p)
	{
		players.Remove(p);
		if (p.ID != master || players.Count == 0) return null;
		master = players.Min(q => q.ID);
		return players.First(q => q.ID == master);
	}
}

public class PhotonPlayer
{
	public string name = "";
	public readonly bool isLocal;
	internal int lastView;
	public int ID { get; internal set; }
	public Hashtable customProperties { get; } = new Hashtable();
	public bool isMasterClient { get { Room r = PhotonNetwork.room; return r != null && r.master == ID && r.players.Contains(this); } }

	internal PhotonPlayer(bool local, string name) { isLocal = local; this.name = name; ID = -1; }

	/// <summary>
	/// As for rooms: extra arguments ignored, nulls stored, no callback.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (propertiesToSet != null) foreach (var p in propertiesToSet) customProperties[p.Key] = p.Value;
	}

	public override string ToString() { return name; }
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;
	internal PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view) { this.sender = sender; this.timestamp = timestamp; photonView = view; }
}

public static class Extensions
{
	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		PhotonView view;
		public PhotonView photonView { get { return view != null ? view : (view = GetComponent<PhotonView>()); } }
	}

	public class PunBehaviour : MonoBehaviour
	{
		public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
	}
}
