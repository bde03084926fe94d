/*
 * Shows its GameObject only in a room whose GameMode is TDM, DM or YouVsBots. It hides it offline
 * and in every other mode.
 */
using UnityEngine;

public class DisableIfNotTDMOrDM : MonoBehaviour {

    public void Start()
    {
        if(PhotonNetwork.room != null)
        {
            if(PhotonNetwork.room.customProperties["GameMode"].ToString() == "TDM" || PhotonNetwork.room.customProperties["GameMode"].ToString() == "DM" || PhotonNetwork.room.customProperties["GameMode"].ToString() == "YouVsBots")
            {
                gameObject.SetActive(true);
                return;
            }
        }
        gameObject.SetActive(false);

    }
}
