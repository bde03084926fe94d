using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using DalvoMex.Utilities.Unity.Singleton;
using Photon;

/// <summary>
/// Singleplayer version of the win screen and it does alot 
/// </summary>
public class SingleplayerWinScreen : Singleton<SingleplayerWinScreen>
{

    public GameObject winIon;
    public GameObject looseIcon;
    public GameObject killsText;
    public GameObject bestTimeText;
    public GameObject submitScoreLoginObj;
    public GameObject submittedPopup;

    bool started;

    void Start()
    {
        // Hidden at start; each later enable runs SubmitScore through OnEnable.
        if(Instance)
        gameObject.SetActive(false);
        started = true;
    }

    //Update all the users stats
    void OnEnable()
    {
        // The enable as the scene loads comes before Start hides the screen: no game has ended yet.
        if (started)
        SubmitScore();
    }

    public void SubmitScore()
    {
        // Added to the lifetime total: this game's kills are spawned minus still alive, e.g. 20 - 3 = 17.
        Authentication.instance.MyAccount.zombieKills += AiSpawner.Instance.aiSpawned - AiSpawner.Instance.aiAlive.Count;
        
            if (!SinglePlayerGameManager.Instance.wonGame)
            {
                // Both outcomes count a game played; a loss also adds a death.
                Authentication.instance.MyAccount.gamesPlayed += 1;
                Authentication.instance.MyAccount.deaths += 1;
            }
            else
            {
                Authentication.instance.MyAccount.gamesPlayed += 1;
                Authentication.instance.MyAccount.gamesWon += 1;
            }
    }

    //Disconnect from the game
    public void DisConn()
    {
        StartCoroutine(_IngameDisconnect());
    }

    /// <summary>
    /// The actuall coroutine for disconnect
    /// </summary>
    /// <returns></returns>
    public IEnumerator _IngameDisconnect()
    {
        Feedback.ShowPopup("Loading...", 10f);
        Feedback.instance.m_loadingObject.SetActive(true);
        
            try
            {
                // Any exception while leaving a vehicle is swallowed so the disconnect still goes
                // ahead.
                if (VehicleDetector.instance != null && VehicleDetector.instance.CurrentVehicle != null)
                {
                    if (VehicleDetector.instance.CurrentVehicle.GetComponent<VehicleBehaviour>() != null)
                        VehicleDetector.instance.CurrentVehicle.GetComponent<VehicleBehaviour>().ExitVehicle();
                    if (VehicleDetector.instance.CurrentVehicle.GetComponent<HelicopterBehaviour>() != null)
                        VehicleDetector.instance.CurrentVehicle.GetComponent<HelicopterBehaviour>().ExitVehicle();
                }
            }
            catch
            {

            }
        
        // Realtime, so the wait still ends while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1.0f);
        PhotonNetwork.LeaveRoom(true);
        // The presence of a SinglePlayerGameManager decides which menu scene is loaded.
        if(SinglePlayerGameManager.Instance)
        Application.LoadLevel("Singleplayer menu");
        else
            Application.LoadLevel("Main");
        Time.timeScale = 1;
        yield break;
    }
}
