/*
 * Welcome panel singleton. SetUserInfo writes the username, experience and level into its texts
 * and picks the rank icon for the level from GameResources.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeWindowBehaviour : MonoBehaviour
{
    public static WelcomeWindowBehaviour instance;
    public Text Username;
    public Text Experience;
    public Text Level;
    public Image RankSprite;

    void Awake()
    {
        instance = this;
    }

    public void SetUserInfo(string username, float experience, int level)
    {
        Username.text = username;
        // A float's ToString follows the current culture, so 1234.5 may show with a comma as the
        // decimal mark.
        Experience.text = experience.ToString();
        Level.text = level.ToString();
        RankSprite.sprite = GameResources.instance.GetRankSpriteByLevel(level);
    }
}
