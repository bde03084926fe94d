using UnityEngine;

/// <summary>
/// Used for spawning the player in single player 
/// </summary>
public class SingleplayerPlayerSpawner : MonoBehaviour {

    public GameObject m_prefab;

    void Start()
    {
        // Only outside a Photon room, so in a networked match this spawner does nothing.
        if (PhotonNetwork.room == null)
        {
                GameObject player = GameObject.Instantiate(m_prefab);
                player.transform.position = transform.position;
            GameResources.instance.CursorLocked = true;
        }
    }

}
