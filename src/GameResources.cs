/*
 * Persistent store of shared game data: weapons, vehicles, and a rank list for levels 1 to 50
 * built in Awake, with a cursor lock toggle. GetExp adds experience to the logged-in account,
 * levels it up past a threshold, pushes the new level to the server and to the Photon player
 * properties, then announces kill streaks from the time since the previous call.
 * GetRankSpriteByLevel maps a level to its icon and falls back to the first rank's icon.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameResources : MonoBehaviour
{
    public static GameResources instance;
    /// <summary>
    /// Experience per level: the level-up threshold is baseExp times the current level.
    /// </summary>
    public float baseExp = 1.5f;
    public AudioClip levelUpClip;
    public float ExpForKill;
    public List<Weapon> GameWeapons = new List<Weapon>();
    public List<GameObject> GameVehicles = new List<GameObject>();
    public List<GameRank> Ranks = new List<GameRank>();
    /// <summary>
    /// Backing field for CursorLocked.
    /// </summary>
    private bool m_cursorLocked;
    /// <summary>
    /// Seconds since the last GetExp call; Update adds frame time and GetExp sets it back to 0.
    /// </summary>
    private float KillingSpreeTimer;
    /// <summary>
    /// Streak count; values 1 to 10 pick the matching KillSpreeClips entry, so that array needs at
    /// least 10 clips.
    /// </summary>
    private int killingSpreeMultiplier;
    public AudioClip[] KillSpreeClips;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        // Adds levels 1 to 50, loading each icon from Resources at "icons/" plus the number, e.g.
        // "icons/7"; a missing asset leaves rankIco null.
        for (int i = 1; i < 51; i++)
        {
            GameRank rank = new GameRank();
            rank.level = i;
            rank.rankIco = Resources.Load<Sprite>("icons/" + i);
            Ranks.Add(rank);
        }
    }

    /// <summary>
    /// Setting true locks and hides the cursor; setting false frees and shows it.
    /// </summary>
    public bool CursorLocked
    {
        get
        {
            return m_cursorLocked;
        }
        set
        {
            m_cursorLocked = value;
            if (value)
            {
                Cursor.lockState = CursorLockMode.Locked;
            }
            else
            {
                Cursor.lockState = CursorLockMode.None;
            }
            Cursor.visible = !value;
        }
    }

    private void Update()
    {
        KillingSpreeTimer += Time.deltaTime;
    }

    /// <summary>
    /// With baseExp 1.5 at level 4 the threshold is 6: 5 + 2 = 7 levels up to 5 with experience
    /// reset to 0, dropping the excess, while 5 + 1 = 6 just stores 6. At level 50 a gain past the
    /// threshold is dropped.
    /// </summary>
    public void GetExp(float exp)
    {
        float neededExperience = baseExp * Authentication.instance.MyAccount.level;
        if (Authentication.instance.MyAccount.experience + exp > neededExperience)
        {
            if (Authentication.instance.MyAccount.level != 50)
            {
                RoomMultiplayerMenu.instance.rankUpText.SetActive(true);
                Audio.instance.PlaySound(levelUpClip, 1f, transform.position);
                Authentication.instance.MyAccount.level++;
                Authentication.instance.MyAccount.experience = 0;
                Authentication.instance.PushProgress();
                Hashtable hashtable = new Hashtable();
                hashtable.Add("level", Authentication.instance.MyAccount.level);
                // Also sends the new level to the other players as the "level" property of this
                // Photon player.
                PhotonNetwork.player.SetCustomProperties(hashtable, null, false);
            }
        }
        else
        {
            Authentication.instance.MyAccount.experience += exp;
        }

        // Kills within 30 seconds of the last call extend the streak. Past 10 the count keeps
        // rising but plays nothing, and a longer gap restarts at 1 with "First Blood!".
        if (KillingSpreeTimer <= 30)
        {
            killingSpreeMultiplier++;
            if (killingSpreeMultiplier == 1)
            {
                Audio.instance.PlaySound(KillSpreeClips[0], 1f, transform.position);
                PopupInfoMessage.instance.ShowMessage("First Blood!", Color.red);
            }
            else if (killingSpreeMultiplier == 2)
            {
                Audio.instance.PlaySound(KillSpreeClips[1], 1f, transform.position);
                PopupInfoMessage.instance.ShowMessage("Double Kill!", Color.red);
            }
            else if (killingSpreeMultiplier == 3)
            {
                Audio.instance.PlaySound(KillSpreeClips[2], 1f, transform.position);
                PopupInfoMessage.instance.ShowMessage("Killing Spree!", Color.red);
            }
            else if (killingSpreeMultiplier == 4)
            {
                Audio.instance.PlaySound(KillSpreeClips[3], 1f, transform.position);
                PopupInfoMessage.instance.ShowMessage("Triple Spree!", Color.red);
            }
            else if (killingSpreeMultiplier == 5)
            {
                Audio.instance.PlaySound(KillSpreeClips[4], 1f, transform.position);
                PopupInfoMessage.instance.ShowMessage("Mega Kill!", Color.red);
            }
            else if (killingSpreeMultiplier == 6)
            {
                Audio.instance.PlaySound(KillSpreeClips[5], 1f, transform.position);
                PopupInfoMessage.instance.ShowMessage("Ultra Kill!", Color.red);
            }
            else if (killingSpreeMultiplier == 7)
            {
                Audio.instance.PlaySound(KillSpreeClips[6], 1f, transform.position);
                PopupInfoMessage.instance.ShowMessage("Whicked Sick!", Color.red);
            }
            else if (killingSpreeMultiplier == 8)
            {
                Audio.instance.PlaySound(KillSpreeClips[7], 1f, transform.position);
                PopupInfoMessage.instance.ShowMessage("Monster Kill!", Color.red);
            }
            else if (killingSpreeMultiplier == 9)
            {
                Audio.instance.PlaySound(KillSpreeClips[8], 1f, transform.position);
                PopupInfoMessage.instance.ShowMessage("Holly Shit!", Color.red);
            }
            else if (killingSpreeMultiplier == 10)
            {
                Audio.instance.PlaySound(KillSpreeClips[9], 1f, transform.position);
                PopupInfoMessage.instance.ShowMessage("RAMPAGE!", Color.red);
            }
        }
        else
        {
            killingSpreeMultiplier = 1;
            Audio.instance.PlaySound(KillSpreeClips[0], 1f, transform.position);
            PopupInfoMessage.instance.ShowMessage("First Blood!", Color.red);
        }
        // Reset after every call, so the 30-second window always counts from the latest kill.
        KillingSpreeTimer = 0f;
    }

    /// <summary>
    /// A level missing from Ranks makes Find return null, and reading rankIco then throws, which
    /// the catch turns into the first entry's icon; a null icon falls back the same way.
    /// </summary>
    public Sprite GetRankSpriteByLevel(int level)
    {
        try
        {
            Sprite rankIcon = Ranks.Find((GameRank rank) => { return rank.level == level; }).rankIco;
            if (rankIcon != null)
            {
                return rankIcon;
            }
            else
            {
                return Ranks[0].rankIco;
            }
        }
        catch
        {
            return Ranks[0].rankIco;
        }
    }
}

/// <summary>
/// One entry of the rank list: a level and its icon sprite.
/// </summary>
[Serializable]
public class GameRank
{
    public int level;
    public Sprite rankIco;
}
