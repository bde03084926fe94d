using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Used when the client dies in wave human enemy mode, the client stays as a spectator and free flies around 
/// </summary>
public class WaveHumanSpectatorManager : MonoBehaviour {


    /// <summary>
    /// Stays false until a player spawns, so the empty list at scene start doesn't end the game.
    /// </summary>
    public bool happendAtleastOnce;
    public GameObject HUD;
    private GameObject curCam;
    public int curPlayer = 0;

    public List<GameObject> players = new List<GameObject>(0);
    public static WaveHumanSpectatorManager instance;

    private void Awake()
    {
        instance = this;
    }

    //When a player spawns, the player gets added to the list
    public void PlayerSpawned(GameObject player)
    {
        // Re-enables Update, which turns itself off after game over.
        enabled = true;
        happendAtleastOnce = true;
        if(!players.Contains(player))
        players.Add(player);
    }

    //When a player dies, its obviously removed
    public void PlayerDied(GameObject player)
    {
        // Also drops destroyed entries; i -= 1 keeps the index on the element shifted into place.
        players.Remove(player);
        for (int i = 0; i < players.Count; i += 1)
        {
            if (!players[i])
            {
                players.RemoveAt(i);
                i -= 1;
            }
        }
    }
    
    private void Update()
    {
        if (PhotonNetwork.room != null)
        {
            // The room must carry a GameMode property. In these modes this manager never ends the
            // game.
            if (PhotonNetwork.room.customProperties["GameMode"].ToString() == "TDM" || PhotonNetwork.room.customProperties["GameMode"].ToString() == "DM" || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
                return;
        }
        if (players.Count == 0 && happendAtleastOnce)
        {
            // Disabled first so the game-over steps run only once.
            enabled = false;
            IngameInterface.instance.SetScreen(-1);
            GameResources.instance.CursorLocked = false;
            RoomMultiplayerMenu.instance.roomCamera.SetActive(true);
            if (PhotonNetwork.room != null)
            {
                // In a room only the master client ends the game; offline it always does.
                if (PhotonNetwork.isMasterClient)
                    RoomMultiplayerMenu.instance.GameOver();
            }
            else
            {
                RoomMultiplayerMenu.instance.GameOver();
            }
        }
    }
}
