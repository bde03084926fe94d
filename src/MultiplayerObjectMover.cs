using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// On the master client in Survival mode, moves obj to one random spawn point.
/// </summary>
public class MultiplayerObjectMover : MonoBehaviour
{
    public GameObject obj;

    public List<Transform> spawns = new List<Transform>();

    void Awake()
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (PhotonNetwork.room.customProperties["GameMode"].ToString() == "Survival")
            {
                // The upper bound of the int overload of Random.Range is exclusive, so any listed
                // spawn can be picked. An empty list throws.
                obj.transform.position = spawns[Random.Range(0, spawns.Count)].transform.position;
            }
        }
    }
}
