/*
 * Shows its GameObject in a Survival room. Elsewhere it hides it, unless m_override applies.
 */
using UnityEngine;

public class DisableIfNotSurvival : MonoBehaviour {

    /// <summary>
    /// When set, the object also stays visible outside a Survival room if ConnectMenu's mode is
    /// SpWave.
    /// </summary>
    public bool m_override = false;

	// Use this for initialization
	void Start () {
        if (PhotonNetwork.room != null && PhotonNetwork.room.customProperties["GameMode"].ToString() == "Survival")
        {
            gameObject.SetActive(true);
        }
        else if(m_override)
        {
            if(ConnectMenu.instance.gameMode == "SpWave")
                gameObject.SetActive(true);
            else
            gameObject.SetActive(false);
        }
        else
            gameObject.SetActive(false);
	}

}
