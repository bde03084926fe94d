/*
 * At start, hides its GameObject inside a Photon room whose GameMode is TDM, DM or YouVsBots.
 * Outside a room it is left as it is.
 */
using UnityEngine;

public class DisableAsTDMAndDM : MonoBehaviour {

    void Start()
    {
        if (PhotonNetwork.room != null)
        {
            if (PhotonNetwork.room.customProperties["GameMode"].ToString() == "TDM" || PhotonNetwork.room.customProperties["GameMode"].ToString() == "DM" || PhotonNetwork.room.customProperties["GameMode"].ToString() == "YouVsBots")
            {
                gameObject.SetActive(false);
            }
        }
    }
}
