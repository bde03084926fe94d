/*
 * Holds one player's identity and statistics as serializable public fields. The property setters
 * for most statistics also copy the value into PlayerPrefs, so it persists locally. The underscore
 * fields can be written directly to load values without writing anything back. Setting gamesWon
 * also recomputes gamesLost from gamesPlayed, so gamesPlayed should be set first.
 */
using UnityEngine;

[System.Serializable]
public class Account {

    public string token;
    public string username;

    public int _gamesPlayed;
    public int _gamesWon;
    public int _gamesLost;

    /// <summary>
    /// Starts at 1, so a new account is level 1 until a saved or server level is assigned.
    /// </summary>
    public int _level = 1;
    public float _experience;

    public int _kills;
    public int _deaths;
    public int _zombieKills;

    public bool IsGuest;
    public int PositionInRanking;

    public int gamesPlayed {
        get {
            return _gamesPlayed;
        }
        set {
            _gamesPlayed = value;
            PlayerPrefs.SetInt("GamesPlayed", _gamesPlayed);
        }
    }

    public int gamesWon {
        get {
            return _gamesWon;
        }
        set {
            _gamesWon = value;
            PlayerPrefs.SetInt("GamesWon", _gamesWon);
            // gamesLost is derived here: with 10 played and 4 won it becomes 6. Changing
            // gamesPlayed alone does not update it.
            gamesLost = gamesPlayed - gamesWon;
        }
    }

    public int gamesLost {
        get {
            return _gamesLost;
        }
        set {
            // Unlike the other setters, this one writes nothing to PlayerPrefs. The loss count is
            // recomputed from played and won instead of being loaded.
            _gamesLost = value;
        }
    }

    public int level {
        get {
            return _level;
        }
        set {
            _level = value;
            PlayerPrefs.SetInt("Level", _level);
        }
    }

    public float experience {
        get {
            return _experience;
        }
        set {
            _experience = value;
            PlayerPrefs.SetFloat("Experience", _experience);
        }
    }

    public int kills {
        get {
            return _kills;
        }
        set {
            _kills = value;
            PlayerPrefs.SetInt("Kills", _kills);
        }
    }

    public int deaths {
        get {
            return _deaths;
        }
        set {
            _deaths = value;
            PlayerPrefs.SetInt("Deaths", _deaths);
        }
    }

    public int zombieKills {
        get {
            return _zombieKills;
        }
        set {
            _zombieKills = value;
            PlayerPrefs.SetInt("ZombieKills", _zombieKills);
        }
    }
}
