/*
 * Networked player health. Hits from a player (TotalDamage, tagged with the sender's ID) or from a
 * bot (ICEDoDamage) go out as a Hurt RPC to every copy. On death, the owner's copy raises its
 * Deaths count, shows the death UI, sends Died to all and removes itself. Update, on the owner
 * only, shows the health and fades the hit marker.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class PlayerDamage : Photon.MonoBehaviour
{
    public float currentHp = 100;
    /// <summary>
    /// Alpha of the hit marker. Once set above zero, it drops by one per second: 0.5 fades out in
    /// half a second.
    /// </summary>
    public float fadeValueC;
    public Image hitMarker;

    void Update()
    {
        if (!photonView.isMine)
            return;
        RoomMultiplayerMenu.instance.healthText.text = currentHp.ToString();
        if (fadeValueC > 0)
            fadeValueC -= Time.deltaTime;
        hitMarker.color = new Color(1, 1, 1, fadeValueC);
    }

    public void TotalDamage(float damage)
    {
        // The calling client's own ID rides along, so that client is the one credited if the hit
        // kills.
        photonView.RPC("Hurt", PhotonTargets.All, damage, PhotonNetwork.player.ID);
    }

    public void ICEDoDamage(int damage)
    {
        photonView.RPC("Hurt", PhotonTargets.All, (float)damage, 0);
    }

    // Every copy follows the health; the owner's copy decides the death. Killer 0 is a bot or an explosion.
    [PunRPC]
    void Hurt(float damage, int killer)
    {
        if (currentHp <= 0)
            return;
        currentHp -= damage;
        if (currentHp > 0 || !photonView.isMine)
            return;
        // The player's Deaths property must already hold an int; the unboxing cast throws
        // otherwise.
        PhotonNetwork.player.SetCustomProperties(new Hashtable() { { "Deaths", (int)PhotonNetwork.player.customProperties["Deaths"] + 1 } });
        Authentication.instance.MyAccount.deaths++;
        IngameInterface.instance.deathUIText.gameObject.SetActive(true);
        photonView.RPC("Died", PhotonTargets.All, killer);
        PhotonNetwork.Destroy(gameObject);
        // The room camera takes over once the player's object is destroyed.
        RoomMultiplayerMenu.instance.roomCamera.SetActive(true);
    }

    [PunRPC]
    void Died(int killer)
    {
        // Every client updates its spectator list, whoever the killer was.
        WaveHumanSpectatorManager.instance.PlayerDied(gameObject);
        // Only the killer's client, and only for another player's copy, goes on. Killer 0 passes
        // on no client, since Photon player IDs start at 1.
        if (killer != PhotonNetwork.player.ID || photonView.isMine)
            return;
        PhotonNetwork.player.SetCustomProperties(new Hashtable() { { "Kills", (int)PhotonNetwork.player.customProperties["Kills"] + 1 } });
        if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
        {
            // Only an exact match with team_1's name scores for Team1. Any other team name adds to
            // Team2Score, which, like Kills, must already hold an int.
            string scoreKey = (string)PhotonNetwork.player.customProperties["TeamName"] == RoomMultiplayerMenu.instance.team_1.teamName ? "Team1Score" : "Team2Score";
            PhotonNetwork.room.SetCustomProperties(new Hashtable() { { scoreKey, (int)PhotonNetwork.room.customProperties[scoreKey] + 1 } });
        }
        GameResources.instance.GetExp(GameResources.instance.ExpForKill);
    }
}
