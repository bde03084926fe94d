using UnityEngine;
using UnityEngine.UI;

public class Stats : MonoBehaviour
{
    public static Stats i;
    public Text Kills;
    public Text Deaths;
    public Text ZombieKills;
    public Text GamesPlayed;
    public Text GamesWon;
    public Text GamesLost;

    void Awake()
    {
        i = this;
    }

    public void Feed()
    {
        Account a = Authentication.instance.MyAccount;
        Kills.text = "Kills: " + a.kills;
        Deaths.text = "Deaths: " + a.deaths;
        ZombieKills.text = "Zombie kills: " + a.zombieKills;
        GamesPlayed.text = "Games played: " + a.gamesPlayed;
        GamesWon.text = "Games won: " + a.gamesWon;
        GamesLost.text = "Games lost: " + a.gamesLost;
    }
}
