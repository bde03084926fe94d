/*
 * On Awake, hides its GameObject when there is no Photon room or when the room's GameMode equals
 * gameMode.
 */
using UnityEngine;

public class DisableIfGame : MonoBehaviour {
    public string gameMode;

	// Use this for initialization
    void Awake () {
        if (PhotonNetwork.room == null || PhotonNetwork.room.customProperties["GameMode"].ToString() == gameMode)
        {
            gameObject.SetActive(false);
        }
	}
}
