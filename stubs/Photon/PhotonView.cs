// Part of the stand-in for Photon PUN classic.
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewIdField, ownerId;
	public object[] instantiationData;

	public int viewID
	{
		get { return viewIdField; }
		set { viewIdField = value; PhotonNetwork.views[value] = this; }
	}
	public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(ownerId); } }
	public bool isMine { get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }

	void Awake() { viewID = viewIdField != 0 ? viewIdField : ++PhotonNetwork.sceneViews; }

	/// <summary>
	/// Runs only the local player's own call: nothing reaches the simulated players, so Others,
	/// OthersBuffered, and MasterClient while another player is master run nothing at all, whereas
	/// PUN sends the call to those players over the network.
	/// </summary>
	public static PhotonView Find(int viewID)
	{
		return PhotonNetwork.views.TryGetValue(viewID, out PhotonView v) && v != null ? v : null;
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		Room r = PhotonNetwork.room;
		if (r == null) { Debug.LogError("RPC " + methodName + " can't be sent: not in a room"); return; }
		PhotonPlayer me = PhotonNetwork.player;
		double t = PhotonNetwork.time;
		if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer)
			r.buffer.Add((viewID, methodName, parameters));
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient)
			Execute(this, methodName, parameters, me, t);
		else if (target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer)
			PhotonNetwork.Post(() => Execute(this, methodName, parameters, me, t));
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (PhotonNetwork.room != null && targetPlayer != null && targetPlayer.isLocal)
			Execute(this, methodName, parameters, targetPlayer, PhotonNetwork.time);
	}

	// Calls the [PunRPC] method by name on every MonoBehaviour of the view's object.
	internal static void Execute(PhotonView v, string method, object[] args, PhotonPlayer sender, double time)
	{
		if (v == null) return;
		args = args ?? new object[0];
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in v.gameObject.GetComponents<UnityEngine.MonoBehaviour>())
			for (System.Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.IsDefined(typeof(PunRPC), true));
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] a = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo)
					? args.Append(new PhotonMessageInfo(sender, time, v)).ToArray() : args;
				m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, a, null);
				found = true;
				break;
			}
		if (!found) Debug.LogError("PhotonView " + v.viewID + " has no [PunRPC] method " + method);
	}
}
