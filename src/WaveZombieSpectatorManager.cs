using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Used when the client dies in wave zombies mode, the client will have to spectate other zombies in the round or wait to the round ends
/// </summary>
public class WaveZombieSpectatorManager : MonoBehaviour {

    public GameObject HUD;
    private GameObject curCam;
    public int curPlayer = 0;

    /// <summary>
    /// Add does not check for duplicates, and Remove drops only the first match.
    /// </summary>
    public List<GameObject> players = new List<GameObject>();
    public static WaveZombieSpectatorManager instance;

    private void Awake()
    {
        instance = this;
    }

    //When a zombie spawns, the user can spectate zombies and zombies get added 
    public void ZombieSpawned(int id)
    {
        try
        {
            // PhotonView.Find returns null for an unknown id, so the throw is caught and that id
            // is ignored.
            players.Add(PhotonView.Find(id).gameObject);
        }
        catch
        {
        }
    }

    //Obviously when a zombie dies, its should be removed
    public void ZombieDied(GameObject zombie)
    {
        players.Remove(zombie);
    }
}
