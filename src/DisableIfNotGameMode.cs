/*
 * Keeps its GameObject active offline or in a Survival room, and hides it in a room with any other
 * mode.
 */
using UnityEngine;

public class DisableIfNotGameMode : MonoBehaviour {



	// Use this for initialization
	void Start () {

        if (PhotonNetwork.room != null && (string)PhotonNetwork.room.customProperties["GameMode"] == "Survival")
        {
            gameObject.SetActive(true);
        }
        else if (PhotonNetwork.room == null)
        {
            gameObject.SetActive(true);
        }
        else
            gameObject.SetActive(false);
    }


}
