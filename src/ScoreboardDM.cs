/*
 * Single-list scoreboard. AddPlayerSlot takes the same arguments as ScoreBoard's, but ignores team
 * and adds every row under ScrollContent.
 */
using UnityEngine;

public class ScoreboardDM : MonoBehaviour
{
    public Transform ScrollContent;
    public GameObject PlayerSlot;

    public void AddPlayerSlot(string team, int level, string name, string kills, string deaths, string ping)
    {
        Instantiate(PlayerSlot, ScrollContent).GetComponent<ScorePlayerSlot>().Feed(level, name, kills, deaths, ping);
    }
}
