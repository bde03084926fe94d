/*
 * Shows an account's lifetime counts. Feed reads Authentication.instance.MyAccount and writes each
 * of the six counts, with a label, into its text. The static instance, set in Awake, lets other
 * code reach Feed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stats : MonoBehaviour
{
    public static Stats instance;
    public Text Kills;
    public Text Deaths;
    public Text ZombieKills;
    public Text GamesPlayed;
    public Text GamesWon;
    public Text GamesLost;

    void Awake()
    {
        instance = this;
    }

    public void Feed()
    {
        Account account = Authentication.instance.MyAccount;
        Kills.text = "Kills: " + account.kills;
        Deaths.text = "Deaths: " + account.deaths;
        ZombieKills.text = "Zombie kills: " + account.zombieKills;
        GamesPlayed.text = "Games played: " + account.gamesPlayed;
        GamesWon.text = "Games won: " + account.gamesWon;
        GamesLost.text = "Games lost: " + account.gamesLost;
    }
}
