/*
 * One leaderboard row. Feed copies the name and seven counts from the assigned LeaderboardAccount
 * into the row's texts, numbers via ToString.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingPlayerSpot : MonoBehaviour
{
    public LeaderboardAccount account;
    public Text Rank;
    public Text Username;
    public Text Level;
    public Text Kills;
    public Text Deaths;
    public Text ZombieKills;
    public Text GamesPlayed;
    public Text GamesWon;
    public Text GamesLost;

    /// <summary>
    /// account must be set before the call. Each call overwrites all eight texts and leaves Rank as
    /// it is.
    /// </summary>
    public void Feed()
    {
        Username.text = account.username;
        Level.text = account.level.ToString();
        Kills.text = account.kills.ToString();
        Deaths.text = account.deaths.ToString();
        ZombieKills.text = account.zombieKills.ToString();
        GamesPlayed.text = account.gamesPlayed.ToString();
        GamesWon.text = account.gamesWon.ToString();
        GamesLost.text = account.gamesLost.ToString();
    }
}
