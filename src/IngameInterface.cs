/*
 * Drives the in-match HUD and menus for a Photon room. It spawns the local player at start,
 * toggles a scoreboard with the Tab and E keys, rebuilds scoreboard rows from Photon player custom
 * properties, and switches panels by screen number. At every step, the room's "GameMode" custom
 * property chooses between the team board (TDM) and the free-for-all board (DM, Survival,
 * YouVsBots). The class shares state with RoomMultiplayerMenu.instance (pause flag, buy menus,
 * team scores) and GameResources.instance (cursor lock). curScreen holds the last SetScreen
 * argument so that Update can toggle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IngameInterface: MonoBehaviour
{
    public eztimer restartTimer;
    public Text deathUIText;
    public Text expForKillText;
    public Text leadingPlayerScore;
    public Text upgradePointsText;
    /// <summary>
    /// Set before a point gain. The next increase of upgradePoints appends a HEADSHOT tag to its
    /// popup and clears the flag, so one set flag marks one reward.
    /// </summary>
    public bool headshot;

    public Text ffaJoinButtonText;
    /// <summary>
    /// Assigned in Awake before the room check, so it points at this component even when the
    /// component disables itself outside a room.
    /// </summary>
    public static IngameInterface instance;
    public GameObject Menu;
    public GameObject Scores;
    public GameObject ScoresDM;
    public GameObject Settings;
    public GameObject TimeAndScoresTDM;
    public GameObject TimeAndScoresDM;
    public GameObject WinMatch, LoseMatch, DrawMatch, WinScreen;
    public ScoreBoard ScoreBoard;
    public ScoreboardDM DMBoard;
    public Text Time;
    public Text TeamAScore;
    public Text TeamBScore;
    public Text TimeDM;
    public Text BestPlayerScore;
    public Text QualityLevel;
    public Slider Sensitivity;
    public Text nadeCount;
    public Text WinText;
    public AudioClip WinSound, LoseSound, DrawSound;

    public GameObject waveModeUiParent;

    /// <summary>
    /// Records whether a buy menu was active at the end of the previous Update. E closes the buy
    /// menus only when they were already open in the previous frame, while Tab closes them at once.
    /// </summary>
    private bool buyOpenLastFrame;

    /// <summary>
    /// Backing field with a starting value of 1000. Writing to it directly skips the popup and the
    /// label refresh that the upgradePoints setter does.
    /// </summary>
    public int _upgradePoints = 1000;
    /// <summary>
    /// An increase shows a "+$" popup with the difference: going from 1000 to 1150 shows "+$150". A
    /// decrease or an equal value only rewrites the label.
    /// </summary>
    public int upgradePoints
    {
        get
        {
            return _upgradePoints;
        }
        set
        {
            if (value > _upgradePoints)
            {
                if (headshot)
                {
                    // The difference is taken against the old field value, which is still stored
                    // because the field is only updated at the end of the setter.
                    expForKillText.text = "+$" + (value - _upgradePoints).ToString() + "<color=red> HEADSHOT !!!</color>";
                    headshot = false;
                }
                else
                {
                    expForKillText.text = "+$" + (value - _upgradePoints).ToString();
                }
                expForKillText.gameObject.SetActive(true);
                // Hides the popup through HideExpForKillPopup after a coroutine from
                // SinglePlayerGameManager, started with an argument of 2.
                StartCoroutine(SinglePlayerGameManager.WaitForSecondsRealtime(2, HideExpForKillPopup));
            }
            upgradePointsText.text = "Upgrade points: " + value.ToString();
            // Stored last, so both popup branches above can still read the previous total.
            _upgradePoints = value;
        }
    }

    /// <summary>
    /// Only deactivates the popup object; its text stays until the next increase overwrites it.
    /// </summary>
    void HideExpForKillPopup()
    {
        expForKillText.gameObject.SetActive(false);
    }

    private void Awake()
    {
        instance = this;
        // Outside a room, PhotonNetwork.room is null, and every other method here reads room
        // custom properties. Disabling the component stops Update, and Unity also skips Start
        // while the component is disabled.
        if (PhotonNetwork.room == null)
        {
            enabled = false;
            return;
        }
        // Survival is the only mode that relabels the join button; other modes keep the text set
        // in the scene.
        if (PhotonNetwork.room.customProperties["GameMode"].ToString() == "Survival")
        {
            ffaJoinButtonText.text = "Survival - Join";
        }
    }
    /// <summary>
    /// Writes each team header as "name: count". If team_1 were named "Alpha" and Team1Count
    /// returned 3, the header would read "Alpha: 3".
    /// </summary>
    private void UpdatePlayerCount()
    {
        ScoreBoard.TeamAName.text = RoomMultiplayerMenu.instance.team_1.teamName + ": " + RoomMultiplayerMenu.instance.Team1Count();
        ScoreBoard.TeamBName.text = RoomMultiplayerMenu.instance.team_2.teamName + ": " + RoomMultiplayerMenu.instance.Team2Count();
    }
    /// <summary>
    /// In the four listed modes, the local player joins team_1 unless IsDisbalanced reports that
    /// team, in which case the player joins team_2. Any other mode opens screen 1 instead of
    /// spawning. Either way, the scoreboard is filled once at the end.
    /// </summary>
    private void Start()
    {
        if ((string)PhotonNetwork.room.customProperties["GameMode"] == "Survival"
            || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots"
            || (string)PhotonNetwork.room.customProperties["GameMode"] == "TDM"
            || (string)PhotonNetwork.room.customProperties["GameMode"] == "DM")
        {
            if (!RoomMultiplayerMenu.instance.IsDisbalanced(RoomMultiplayerMenu.instance.team_1.teamName))
            {
                RoomMultiplayerMenu.instance.SpawnPlayer(RoomMultiplayerMenu.instance.team_1.teamName);
            }
            else
            {
                RoomMultiplayerMenu.instance.SpawnPlayer(RoomMultiplayerMenu.instance.team_2.teamName);
            }

        }
        else
        {
            SetScreen(1);
        }
        FeedScoreboard();

    }
    void Update()
    {
        // Each key toggles the scoreboard while no buy menu is open; while a buy menu is open, the
        // keys close it instead.
        if (CFInput.GetKeyDown(KeyCode.Tab) || CFInput.GetKeyDown(KeyCode.E))
        {
            // Once the round has ended, these keys do nothing here.
            if (RoomMultiplayerMenu.instance.roundEnded == false)
            {
                if (!RoomMultiplayerMenu.instance.buyMenu.activeInHierarchy && !RoomMultiplayerMenu.instance.buyGunMenu.activeInHierarchy)
                {
                    // From any screen other than 1, such as -1, 0 or 2, the key opens a freshly
                    // filled scoreboard and pauses. Only screen 1 goes back to play.
                    if (curScreen != 1)
                    {
                        FeedScoreboard();
                        RoomMultiplayerMenu.instance.isPaused = true;
                        SetScreen(1);
                    }
                    else
                    {
                        RoomMultiplayerMenu.instance.isPaused = false;
                        GameResources.instance.CursorLocked = true;
                        SetScreen(-1);
                    }
                }
                else if (CFInput.GetKeyDown(KeyCode.Tab) || (CFInput.GetKeyDown(KeyCode.E) && buyOpenLastFrame))
                {
                    if (MultiplayerBuyGunMenu.Instance)
                    {
                        MultiplayerBuyGunMenu.Instance.HideMenu();
                    }
                    if (MultiplayerBuyAmmoAndHp.Instance)
                    {
                        MultiplayerBuyAmmoAndHp.Instance.HideMenu();
                    }
                }
            }
        }
        // Player is passed where SetActive expects a bool, so the weapons grid is active exactly
        // when Player converts to true.
        RoomMultiplayerMenu.instance.weaponsAvailableGrid.SetActive(RoomMultiplayerMenu.instance.Player);
        // Recorded after the key handling, so the next frame's E check sees this frame's menu
        // state.
        if (RoomMultiplayerMenu.instance.buyMenu.activeInHierarchy || RoomMultiplayerMenu.instance.buyGunMenu.activeInHierarchy)
        {
            buyOpenLastFrame = true;
        }
        else
        {
            buyOpenLastFrame = false;
        }
    }
    /// <summary>
    /// Clears every row from both team containers and the free-for-all container, then adds a row
    /// for each qualifying player. Unity's Destroy takes effect at the end of the frame, so the old
    /// rows still exist while the new ones are added in the same call.
    /// </summary>
    public void FeedScoreboard()
    {
        foreach (Transform child in ScoreBoard.TeamAContent)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in ScoreBoard.TeamBContent)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in DMBoard.ScrollContent)
        {
            Destroy(child.gameObject);
        }
        //We go through the players list

        for (int i = 0; i < PhotonNetwork.otherPlayers.Length; i++)
        {
            // TDM rows go to the team board, with the team name passed first.
            if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
            {
                if (!string.IsNullOrEmpty(PhotonNetwork.otherPlayers[i].name))
                {
                    if (PhotonNetwork.otherPlayers[i].customProperties["TeamName"] != null)
                    {
                        if (PhotonNetwork.otherPlayers[i].customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_1.teamName || PhotonNetwork.otherPlayers[i].customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_2.teamName)
                        {
                            if (PhotonNetwork.otherPlayers[i].customProperties["level"] != null && !string.IsNullOrEmpty(PhotonNetwork.otherPlayers[i].name) && PhotonNetwork.otherPlayers[i].customProperties["Kills"] != null && PhotonNetwork.otherPlayers[i].customProperties["Deaths"] != null && PhotonNetwork.otherPlayers[i].customProperties["Ping"] != null)
                            {
                                ScoreBoard.AddPlayerSlot(PhotonNetwork.otherPlayers[i].customProperties["TeamName"].ToString(), (int)PhotonNetwork.otherPlayers[i].customProperties["level"], PhotonNetwork.otherPlayers[i].name, PhotonNetwork.otherPlayers[i].customProperties["Kills"].ToString(), PhotonNetwork.otherPlayers[i].customProperties["Deaths"].ToString(), PhotonNetwork.otherPlayers[i].customProperties["Ping"].ToString());
                            }
                        }
                    }
                }
            }
            else
            if (!string.IsNullOrEmpty(PhotonNetwork.otherPlayers[i].name)
                && ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM"
                || (string)PhotonNetwork.room.customProperties["GameMode"] == "Survival"
                || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots"))
            {
                if (PhotonNetwork.otherPlayers[i].customProperties["TeamName"] != null)
                {
                    if (PhotonNetwork.otherPlayers[i].customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_1.teamName || PhotonNetwork.otherPlayers[i].customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_2.teamName)
                    {
                        if (PhotonNetwork.otherPlayers[i].customProperties["level"] != null && !string.IsNullOrEmpty(PhotonNetwork.otherPlayers[i].name) && PhotonNetwork.otherPlayers[i].customProperties["Kills"] != null && PhotonNetwork.otherPlayers[i].customProperties["Deaths"] != null && PhotonNetwork.otherPlayers[i].customProperties["Ping"] != null)
                        {
                            DMBoard.AddPlayerSlot(PhotonNetwork.otherPlayers[i].customProperties["TeamName"].ToString(), (int)PhotonNetwork.otherPlayers[i].customProperties["level"], PhotonNetwork.otherPlayers[i].name, PhotonNetwork.otherPlayers[i].customProperties["Kills"].ToString(), PhotonNetwork.otherPlayers[i].customProperties["Deaths"].ToString(), PhotonNetwork.otherPlayers[i].customProperties["Ping"].ToString());
                        }
                    }
                }
            }
        }
        // The local player is added last, with the same rules as the other players.
        if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
        {
            if (PhotonNetwork.player.customProperties["TeamName"] != null)
            {
                if (PhotonNetwork.player.customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_1.teamName || PhotonNetwork.player.customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_2.teamName)
                {
                    if (PhotonNetwork.player.customProperties["level"] != null && !string.IsNullOrEmpty(PhotonNetwork.player.name) && PhotonNetwork.player.customProperties["Kills"] != null && PhotonNetwork.player.customProperties["Deaths"] != null && PhotonNetwork.player.customProperties["Ping"] != null)
                    {
                        ScoreBoard.AddPlayerSlot(PhotonNetwork.player.customProperties["TeamName"].ToString(), (int)PhotonNetwork.player.customProperties["level"], PhotonNetwork.player.name, PhotonNetwork.player.customProperties["Kills"].ToString(), PhotonNetwork.player.customProperties["Deaths"].ToString(), PhotonNetwork.player.customProperties["Ping"].ToString());
                    }
                }
            }
        }
        else
        if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM"
            || (string)PhotonNetwork.room.customProperties["GameMode"] == "Survival"
            || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
        {
            if (PhotonNetwork.player.customProperties["TeamName"] != null)
            {
                if (PhotonNetwork.player.customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_1.teamName || PhotonNetwork.player.customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_2.teamName)
                {
                    if (PhotonNetwork.player.customProperties["level"] != null && !string.IsNullOrEmpty(PhotonNetwork.player.name) && PhotonNetwork.player.customProperties["Kills"] != null && PhotonNetwork.player.customProperties["Deaths"] != null && PhotonNetwork.player.customProperties["Ping"] != null)
                    {
                        DMBoard.AddPlayerSlot(PhotonNetwork.player.customProperties["TeamName"].ToString(), (int)PhotonNetwork.player.customProperties["level"], PhotonNetwork.player.name, PhotonNetwork.player.customProperties["Kills"].ToString(), PhotonNetwork.player.customProperties["Deaths"].ToString(), PhotonNetwork.player.customProperties["Ping"].ToString());
                    }
                }
            }
        }
        // Team headers are refreshed after the rows, whatever the mode.
        UpdatePlayerCount();
    }

    /// <summary>
    /// -1 means no overlay. Because it starts at -1, the first Tab or E press opens the scoreboard.
    /// </summary>
    int curScreen = -1;

    /// <summary>
    /// Screen codes: -1 is play, showing the mode's time and score strip, unpausing and locking the
    /// cursor; 0 is the pause menu, which unlocks the cursor and pauses; 1 is the scoreboard; 2 is
    /// settings; 3 hides every panel; 4 is the end-of-match screen. Screens 1 to 4 leave isPaused
    /// unchanged. Screens 2, 3 and 4 also leave the cursor lock as it was. Any other value only
    /// updates curScreen.
    /// </summary>
    public void SetScreen(int screen)
    {
        curScreen = screen;
        switch (screen)
        {
            case -1:

                Menu.SetActive(false);
                Settings.SetActive(false);
                // TDM shows the team strip and the other three modes show the free-for-all strip.
                // In any other mode, neither strip nor either score panel is touched.
                if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(true);
                    TimeAndScoresDM.SetActive(false);
                }
                else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM"
                    || (string)PhotonNetwork.room.customProperties["GameMode"] == "Survival"
                    || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(true);
                }
                WinScreen.SetActive(false);
                // Play always ends the pause and locks the cursor, even when called from Update,
                // which already set both.
                RoomMultiplayerMenu.instance.isPaused = false;
                GameResources.instance.CursorLocked = true;
                break;
            case 0:
                GameResources.instance.CursorLocked = false;
                Menu.SetActive(true);
                Scores.SetActive(false);
                Settings.SetActive(false);
                if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);
                }
                else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM"
                    || (string)PhotonNetwork.room.customProperties["GameMode"] == "Survival"
                    || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);
                }
                WinScreen.SetActive(false);
                // isPaused is set here, unlike in case 1, where Update sets it before calling.
                RoomMultiplayerMenu.instance.isPaused = true;
                break;
            case 1:
                Menu.SetActive(true);
                // Scores is switched on before the mode check; for DM, Survival and YouVsBots the
                // mode block then turns it off again and shows ScoresDM. The mode block decides
                // the final state.
                Scores.SetActive(true);
                Settings.SetActive(false);
                GameResources.instance.CursorLocked = false;
                if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
                {
                    Scores.SetActive(true);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);
                }
                else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM"
                    || (string)PhotonNetwork.room.customProperties["GameMode"] == "Survival"
                    || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(true);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);
                }
                WinScreen.SetActive(false);
                break;
            case 2:
                Menu.SetActive(false);
                Scores.SetActive(false);
                // Settings replaces the menu and both score panels; the time strips are hidden in
                // the four known modes.
                Settings.SetActive(true);
                if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);
                }
                else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM"
                    || (string)PhotonNetwork.room.customProperties["GameMode"] == "Survival"
                    || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);
                }
                WinScreen.SetActive(false);
                break;
            // Hides the menu, settings, score panels and the end screen together, leaving only the
            // parts of the scene this class does not manage.
            case 3:
                Menu.SetActive(false);
                Scores.SetActive(false);
                Settings.SetActive(false);

                if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);
                }
                else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM"
                    || (string)PhotonNetwork.room.customProperties["GameMode"] == "Survival"
                    || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);
                }
                WinScreen.SetActive(false);
                break;
            // The end screen starts with all three result objects off, so at most one is shown. In
            // a mode not listed below, none is shown and WinText is left unchanged.
            case 4:
                Menu.SetActive(false);
                Scores.SetActive(false);
                Settings.SetActive(false);
                WinScreen.SetActive(true);
                WinMatch.SetActive(false);
                LoseMatch.SetActive(false);
                DrawMatch.SetActive(false);
                // Team 1 is taken as the local side here. A score of 5 to 3 shows "Your Team
                // Won!", 3 to 5 shows "Your Team Lost", and an equal score shows "Draw!".
                if ((string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);

                    if (RoomMultiplayerMenu.instance.team1Score > RoomMultiplayerMenu.instance.team2Score)
                    {
                        WinText.text = "Your Team Won!";
                        WinMatch.SetActive(true);
                    }
                    else if (RoomMultiplayerMenu.instance.team1Score < RoomMultiplayerMenu.instance.team2Score)
                    {
                        WinText.text = "Your Team Lost";
                        LoseMatch.SetActive(true);
                    }
                    else
                    {
                        WinText.text = "Draw!";
                        DrawMatch.SetActive(true);
                    }
                }
                else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "TDM")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);

                    if (RoomMultiplayerMenu.instance.team1Score > RoomMultiplayerMenu.instance.team2Score)
                    {
                        if (PhotonNetwork.player.customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_1.teamName)
                        {
                            WinText.text = "Your Team Won!";
                            WinMatch.SetActive(true);
                        }
                        else
                        {
                            WinText.text = "Your Team Lost";
                            LoseMatch.SetActive(true);
                        }
                    }
                    else if (RoomMultiplayerMenu.instance.team2Score > RoomMultiplayerMenu.instance.team1Score)
                    {
                        if (PhotonNetwork.player.customProperties["TeamName"].ToString() == RoomMultiplayerMenu.instance.team_2.teamName)
                        {
                            WinText.text = "Your Team Won!";
                            WinMatch.SetActive(true);
                        }
                        else
                        {
                            WinText.text = "Your Team Lost";
                            LoseMatch.SetActive(true);
                        }
                    }
                    else
                    {
                        WinText.text = "Draw!";
                        DrawMatch.SetActive(true);
                    }
                }
                else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);

                    if (PhotonNetwork.player.name == RoomMultiplayerMenu.instance.leadingPlayer)
                    {
                        WinMatch.SetActive(true);
                        WinText.text = RoomMultiplayerMenu.instance.leadingPlayer + " won!";
                    }
                    else
                    {
                        LoseMatch.SetActive(true);
                        WinText.text = RoomMultiplayerMenu.instance.leadingPlayer + " won!";
                    }
                }
                else if ((string)PhotonNetwork.room.customProperties["GameMode"] == "Survival")
                {
                    Scores.SetActive(false);
                    ScoresDM.SetActive(false);
                    TimeAndScoresTDM.SetActive(false);
                    TimeAndScoresDM.SetActive(false);
                    if (WaveHumanSpectatorManager.instance.players.Count == 0)
                    {
                        WinText.text = "Your Team Lost";
                        LoseMatch.SetActive(true);
                    }
                    else
                    {
                        WinText.text = "Your Team Won!";
                        WinMatch.SetActive(true);
                    }
                    WinText.text = RoomMultiplayerMenu.instance.leadingPlayer + " won!";
                }
                break;
            // Unknown screen codes keep every panel as it was; only curScreen changes.
            default:
                break;
        }
    }
}
