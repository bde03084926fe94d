/*
 * Team scoreboard. AddPlayerSlot spawns a PlayerSlot row under one of two team lists and fills it
 * through ScorePlayerSlot.Feed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoard : MonoBehaviour
{
    public Text TeamAName;
    public Text TeamBName;
    public Transform TeamAContent;
    public Transform TeamBContent;
    public GameObject PlayerSlot;

    public void AddPlayerSlot(string team, int level, string name, string kills, string deaths, string ping)
    {
        // Only an exact match with team_1's name goes to team A. Any other string, null included,
        // goes to team B.
        Transform content = team == RoomMultiplayerMenu.instance.team_1.teamName ? TeamAContent : TeamBContent;
        Instantiate(PlayerSlot, content).GetComponent<ScorePlayerSlot>().Feed(level, name, kills, deaths, ping);
    }
}
