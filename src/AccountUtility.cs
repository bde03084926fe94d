/*
 * Builds Account objects from two sources and parses leaderboard rows. GenerateGuest creates a
 * guest account from PlayerPrefs, choosing a display name and loading saved statistics, then
 * assigns it to Authentication.instance.MyAccount. ParseAccountData fills a signed-in account from
 * a semicolon-separated server string, but keeps the local value wherever the saved PlayerPrefs
 * value is higher. ParseRankingData fills a LeaderboardAccount from a semicolon-separated row, and
 * IsEnoughLevel compares an account's level with a requirement.
 */
using UnityEngine;

/// <summary>
/// Plain copy of another player's statistics for ranking display. Unlike Account, its fields have
/// no setters that write to PlayerPrefs.
/// </summary>
[System.Serializable]
public class LeaderboardAccount
{
    public string username;
    public int gamesPlayed;
    public int gamesWon;
    public int gamesLost;
    public int level;
    public float experience;
    public int kills;
    public int deaths;
    public int zombieKills;
    public int PositionInRanking;
}

public static class AccountUtility {

    public static void GenerateGuest() {
        Account account = new Account();
        account.IsGuest = true;

        // SWAT_LastTime is set to 1 below on every guest creation, so this branch runs on later
        // calls. In it, a non-empty CustomName takes priority over the saved username.
        if(PlayerPrefs.GetInt("SWAT_LastTime") == 1)
        {
            if(PlayerPrefs.HasKey("CustomName") && !string.IsNullOrEmpty(PlayerPrefs.GetString("CustomName")))
            {
                account.username = PlayerPrefs.GetString("CustomName");
            }
            else if(PlayerPrefs.HasKey("username") && !string.IsNullOrEmpty(PlayerPrefs.GetString("username")))
            {
                // Only the text before the first '@' is kept as the display name.
                account.username = PlayerPrefs.GetString("username").Split('@')[0];
            }
            else
            {
                // Random.Range with int bounds excludes the upper bound, so any list index can be
                // drawn. An empty list makes the index access throw.
                account.username = Authentication.instance.possibleGuestNames[UnityEngine.Random.Range(0, Authentication.instance.possibleGuestNames.Count)];
            }
        }
        else
        {
            // On a first guest creation, the saved username is used only if no CustomName key
            // exists at all, even an empty one.
            if (PlayerPrefs.HasKey("username") && !string.IsNullOrEmpty(PlayerPrefs.GetString("username")) && !PlayerPrefs.HasKey("CustomName"))
            {
                account.username = PlayerPrefs.GetString("username").Split('@')[0];
            }
            else if (PlayerPrefs.HasKey("CustomName") && !string.IsNullOrEmpty(PlayerPrefs.GetString("CustomName")))
            {
                account.username = PlayerPrefs.GetString("CustomName");
            }
            else
            {
                account.username = Authentication.instance.possibleGuestNames[UnityEngine.Random.Range(0, Authentication.instance.possibleGuestNames.Count)];
            }
        }

        PlayerPrefs.SetInt("SWAT_LastTime", 1);

        if (PlayerPrefs.HasKey("GamesPlayed"))
        {
            // This goes through the property, so the loaded count is written straight back under
            // GamesPlayed.
            account.gamesPlayed = PlayerPrefs.GetInt("GamesPlayed");
        }
        // The account is assigned here before the remaining statistics are loaded, and assigned
        // again at the end.
        Authentication.instance.MyAccount = account;
        account.IsGuest = true;
        PlayerPrefs.SetInt("GuestLastTime", 1);

        // The underscore fields are set directly so loading does not write back; gamesLost is
        // recomputed from them below.
        if (PlayerPrefs.HasKey("GamesPlayed"))
        {
            account._gamesPlayed = PlayerPrefs.GetInt("GamesPlayed");
        }
        if (PlayerPrefs.HasKey("GamesWon"))
        {
            account._gamesWon = PlayerPrefs.GetInt("GamesWon");
        }
        if (PlayerPrefs.HasKey("Kills"))
        {
            account._kills = PlayerPrefs.GetInt("Kills");
        }
        if (PlayerPrefs.HasKey("Deaths"))
        {
            account._deaths = PlayerPrefs.GetInt("Deaths");
        }
        if (PlayerPrefs.HasKey("Level"))
        {
            account._level = PlayerPrefs.GetInt("Level");
        }
        if (PlayerPrefs.HasKey("Experience"))
        {
            account._experience = PlayerPrefs.GetFloat("Experience");
        }
        // Saved GamesWon is written back as read, so the next launch loads the same wins.
        PlayerPrefs.SetInt("GamesWon", account._gamesWon);
        // For example, 12 played and 5 won gives 7 lost.
        account._gamesLost = account._gamesPlayed - account._gamesWon;

        if (PlayerPrefs.HasKey("ZombieKills"))
        {
            account._zombieKills = PlayerPrefs.GetInt("ZombieKills");
        }

        Authentication.instance.MyAccount = account;
    }

    public static void ParseAccountData(Account account, string data)
    {
        account.IsGuest = false;
        // Fields are read by index: 1 token, 2 username, 3 level, 4 experience, 5 kills, 6 deaths,
        // 7 games played, 8 games won, 10 zombie kills. Indexes 0 and 9 are not read. A shorter
        // string or a non-integer field throws.
        string[] parsed = data.Split(';');

        account.token = parsed[1];
        account.username = parsed[2];

        // Each server value is applied only if it is at least the locally saved one, and the
        // setter then saves it. For example, a server level of 3 against a saved 5 leaves the
        // field as it was.
        if(int.Parse(parsed[3]) >= PlayerPrefs.GetInt("Level"))
        {
            account.level = int.Parse(parsed[3]);
        }
        // Experience is parsed as an integer, so a server value with a decimal point throws.
        if(int.Parse(parsed[4]) >= PlayerPrefs.GetFloat("Experience"))
        {
            account.experience = int.Parse(parsed[4]);
        }
        if(int.Parse(parsed[5]) >= PlayerPrefs.GetInt("Kills"))
        {
            account.kills = int.Parse(parsed[5]);
        }
        if(int.Parse(parsed[6]) >= PlayerPrefs.GetInt("Deaths"))
        {
            account.deaths = int.Parse(parsed[6]);
        }
        if(int.Parse(parsed[7]) >= PlayerPrefs.GetInt("GamesPlayed"))
        {
            account.gamesPlayed = int.Parse(parsed[7]);
        }
        if(int.Parse(parsed[8]) >= PlayerPrefs.GetInt("GamesWon"))
        {
            // gamesPlayed was already updated above, so the gamesLost recomputed by this setter
            // uses the new total.
            account.gamesWon = int.Parse(parsed[8]);
        }

        // Recomputed again because the gamesWon branch may have been skipped.
        account.gamesLost = account.gamesPlayed - account.gamesWon;
        
        if(int.Parse(parsed[10]) >= PlayerPrefs.GetInt("ZombieKills"))
        {
            account.zombieKills = int.Parse(parsed[10]);
        }

        // The Photon player name uses the username up to the first '@'.
        PhotonNetwork.player.name = account.username.Split("@".ToCharArray())[0];
    }

    public static void ParseRankingData(LeaderboardAccount account, string data)
    {
        string[] parsed = data.Split(';');

        // Field order is name, kills, deaths, level, played, won, lost, zombie kills. Experience
        // and ranking position are not filled.
        try
        {
            account.username = parsed[0].ToString();
            account.kills = int.Parse(parsed[1]);
            account.deaths = int.Parse(parsed[2]);
            account.level = int.Parse(parsed[3]);
            account.gamesPlayed = int.Parse(parsed[4]);
            account.gamesWon = int.Parse(parsed[5]);
            account.gamesLost = int.Parse(parsed[6]);
            account.zombieKills = int.Parse(parsed[7]);
        }
        catch
        {
            // A missing or non-integer field empties the username to mark the row as bad. Fields
            // parsed before the failure stay set.
            account.username = string.Empty;
        }
    }

    public static bool IsEnoughLevel(Account account, int requiredLevel)
    {
        // The check is inclusive, so level 5 meets a requirement of 5.
        return account.level >= requiredLevel;
    }
}
