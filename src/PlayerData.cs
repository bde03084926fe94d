/*
 * Holds one scoreboard entry's kills, deaths, level and ping. The constructor stores only those
 * four of its arguments, and the kills and deaths properties simply wrap private fields.
 */
using Photon;
using UnityEngine;

[System.Serializable]
public class PlayerData {

    private int _kills;
    private int _deaths;

    public int level;
    public int ping;

    public ScorePlayerSlot scorePlayerSlot;

    public PlayerData(string name, string teamName, int kills, int deaths, int level, int ping) {
        _kills = kills;
        _deaths = deaths;

        this.level = level;
        this.ping = ping;
    }

    public int kills {
        get {
            return _kills;
        } set {
            _kills = value;
        }
    }

    public int deaths {
        get {
            return _deaths;
        } set {
            _deaths = value;
        }
    }
}
