/*
 * Fills one scoreboard row. The rank icon comes from GameResources by level, and kills, deaths and
 * ping show exactly as the caller formatted them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScorePlayerSlot : MonoBehaviour
{
    public Image RankSprite;
    public Text Level;
    public Text PlayerName;
    public Text Kills;
    public Text Deaths;
    public Text Ping;

    public void Feed(int level, string name, string kills, string deaths, string ping)
    {
        RankSprite.sprite = GameResources.instance.GetRankSpriteByLevel(level);
        Level.text = level.ToString();
        PlayerName.text = name;
        Kills.text = kills;
        Deaths.text = deaths;
        Ping.text = ping;
    }
}
