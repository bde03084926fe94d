/*
 * Handles every menu and in-game UI button: a click shrinks the button, marks it selected with its
 * handler, and runs whatever its ButtonAction names. Update eases the color toward the selected or
 * normal color and the scale back to its original size, which turns the click into a short press
 * animation. Most actions call into other singletons, such as Authentication, the login and lobby
 * interfaces, ConnectMenu, Photon, room and weapon managers, or the single-player save data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuButton : MonoBehaviour, IPointerClickHandler {

    public ButtonAction action;

    private Color NormalColor;
    public Color SelectedColor;
    private Color curColor;

    public string kind;
    public bool SetSelectedOnStart;

    private Vector3 originalScale;

    void Awake() {
        originalScale = transform.localScale;
        NormalColor = GetComponent<Image>().color;
        // A SelectedColor with zero or negative alpha would be invisible, so it falls back to
        // white.
        if (SelectedColor.a <= 0)
            SelectedColor = Color.white;
    }

    void Start() {
        // Every button starts unselected; those flagged SetSelectedOnStart are then selected
        // through the handler so other buttons of the same kind are cleared.
        SetButtonUnSelected();
        if (SetSelectedOnStart)
            MenuButtonHandler.instance.SetButton(this);
    }

    void Update() {
        // Lerp factors of 25 and 15 per second make the color settle faster than the scale; at 60
        // fps the color covers about 42% of the remaining gap each frame.
        GetComponent<Image>().color = Color.Lerp(GetComponent<Image>().color, curColor, 25 * Time.deltaTime);
        transform.localScale = Vector3.Lerp(transform.localScale, originalScale, 15 * Time.deltaTime);
    }

    public void SetButtonSelected() {
        curColor = SelectedColor;
    }

    public void SetButtonUnSelected() {
        curColor = NormalColor;
    }

    public void OnPointerClick(PointerEventData data) {
        // Shrinks every axis by 0.5; Update then grows the button back toward its original scale.
        transform.localScale += new Vector3(-0.5f, -0.5f, -0.5f);

        MenuButtonHandler.instance.SetButton(this);

        switch (action) {
            case ButtonAction.Keep:
                Authentication.instance.Keep();
                    break;
            case ButtonAction.Reset:
                Authentication.instance.Reset();
                    break;

            case ButtonAction.Recover:
                Authentication.instance.Recover(LoginInterface.instance.RecoverField.text);
                    break;

            case ButtonAction.GoLoginMain:
                LoginInterface.instance.SetScreen(0);
                break;

            case ButtonAction.ShowRegister:
                LoginInterface.instance.SetScreen(1);
                break;

            case ButtonAction.Register:
                Authentication.instance.Register(LoginInterface.instance.RegisterUsername.text, LoginInterface.instance.RegisterPassword.text, LoginInterface.instance.RegisterPasswordConfirm.text);
                break;

            case ButtonAction.Login:
                Authentication.instance.Login(LoginInterface.instance.Username.text, LoginInterface.instance.Password.text);
                break;

            case ButtonAction.PlayAsGuest:
                AccountUtility.GenerateGuest();
                UIHandler.instance.LoginInterface.SetActive(false);
                UIHandler.instance.UserInfoAndRegionSelect.SetActive(true);
                WelcomeWindowBehaviour.instance.SetUserInfo(Authentication.instance.MyAccount.username, Authentication.instance.MyAccount.experience, Authentication.instance.MyAccount.level);
                break;

            case ButtonAction.Singleplayer:
                Feedback.instance.m_loadingObject.SetActive(true);
                ConnectMenu.LoadScene("Singleplayer menu");
                break;


            case ButtonAction.JoinRegionUS:
                Feedback.instance.m_loadingObject.SetActive(true);
                Feedback.ShowPopup("Connecting to region", 1000);
                // Disconnects first so the new region connection starts from a clean state; the
                // region label is set before connecting.
                if (PhotonNetwork.connected)
                    PhotonNetwork.Disconnect();
                ConnectMenu.instance.regionConnected = "USA";
                PhotonNetwork.ConnectToRegion(CloudRegionCode.us, ConnectMenu.instance.GameVersion);
                break;

            case ButtonAction.JoinRegionEU:
                Feedback.instance.m_loadingObject.SetActive(true);
                Feedback.ShowPopup("Connecting to region", 1000);
                if (PhotonNetwork.connected)
                    PhotonNetwork.Disconnect();
                ConnectMenu.instance.regionConnected = "Europe";
                PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, ConnectMenu.instance.GameVersion);
                break;

            case ButtonAction.JoinRegionAS:
                Feedback.instance.m_loadingObject.SetActive(true);
                Feedback.ShowPopup("Connecting to region", 1000);
                if (PhotonNetwork.connected)
                    PhotonNetwork.Disconnect();
                ConnectMenu.instance.regionConnected = "Asia";
                PhotonNetwork.ConnectToRegion(CloudRegionCode.asia, ConnectMenu.instance.GameVersion);
                break;

            case ButtonAction.ShowLoadout:
                LobbyInterface.instance.SetScreen(-1);
                break;
            case ButtonAction.ShowCreate:
                LobbyInterface.instance.SetScreen(0);
                LobbyInterface.instance.UpdateMapPreview();
                break;
            case ButtonAction.ShowFind:
                LobbyInterface.instance.SetScreen(1);
                LobbyInterface.instance.FeedMatchList();
                break;
            case ButtonAction.ShowPlayers:
                // Guests see the panel only. Signed-in players also get its first child shown and
                // second hidden, and a request for the "Kills" leaderboard.
                if (Authentication.instance.MyAccount.IsGuest) {
                    LobbyInterface.instance.SetScreen(2);
                } else {
                    LobbyInterface.instance.SetScreen(2);
                    LobbyInterface.instance.Players.transform.GetChild(0).gameObject.SetActive(true);
                    LobbyInterface.instance.Players.transform.GetChild(1).gameObject.SetActive(false);

                    Authentication.instance.GetLeaderboard("Kills");
                }
                break;

            case ButtonAction.CreateRoom:
				Feedback.instance.m_loadingObject.SetActive(true);
                ConnectMenu.instance.CreateRoom();
                break;

            case ButtonAction.OpenMenuSettings:
                LobbyInterface.instance.SetScreen(3);
                break;
            case ButtonAction.OpenChangeRegion:
                LobbyInterface.instance.SetScreen(4);
                PhotonNetwork.Disconnect();
                break;

            case ButtonAction.IngameResume:
                IngameInterface.instance.SetScreen(-1);
                break;

            case ButtonAction.LogOut:

                PhotonNetwork.Disconnect();
                // Destroys the Authentication object before loading the login scene, so the next
                // login starts without an account.
                Object.Destroy(Authentication.instance.gameObject);

                Feedback.ShowPopup("LOADING", 10000);
                Application.LoadLevel("LOGIN");
                break;

            case ButtonAction.IngameChangeTeam:
                // Moves the player to whichever team it is not on now; a team name that matches
                // neither team counts as team 2 and moves the player to team 1.
                if ((string)PhotonNetwork.player.customProperties["TeamName"] == RoomMultiplayerMenu.instance.team_1.teamName) {
                    RoomMultiplayerMenu.instance.SwapTeams(RoomMultiplayerMenu.instance.team_2.teamName);
                }
                else {
                    RoomMultiplayerMenu.instance.SwapTeams(RoomMultiplayerMenu.instance.team_1.teamName);
                }
                break;
            case ButtonAction.IngameSettings:
                IngameInterface.instance.SetScreen(2);
                break;
            case ButtonAction.IngameDisconnect:
                PhotonNetwork.LeaveRoom(true);
                Application.LoadLevel("Main");
                break;

            case ButtonAction.JoinTeam:

                // TeamID 0 means team 1 and any other value means team 2. The player spawns only
                // when the team would not become unbalanced, and SwapTeams runs when no player
                // object exists after spawning.
                if (GetComponent<TeamPicker>().TeamID == 0) {
                    Debug.Log("Trying to enter team: " + RoomMultiplayerMenu.instance.team_1.teamName);
                    if (!RoomMultiplayerMenu.instance.IsDisbalanced(RoomMultiplayerMenu.instance.team_1.teamName)) {
                        RoomMultiplayerMenu.instance.SpawnPlayer(RoomMultiplayerMenu.instance.team_1.teamName);
                        RoomMultiplayerMenu.instance.gameObject.SendMessage("PlayerJoinedTeam", RoomMultiplayerMenu.instance.team_1.teamName, SendMessageOptions.DontRequireReceiver);
                        if (!RoomMultiplayerMenu.instance.Player) {
                            RoomMultiplayerMenu.instance.SwapTeams(RoomMultiplayerMenu.instance.team_1.teamName);
                        }
                    }
                    else
                        Debug.Log("Disbalanced!");
                }
                else {
                    Debug.Log("Trying to enter team: " + RoomMultiplayerMenu.instance.team_2.teamName);
                    if (!RoomMultiplayerMenu.instance.IsDisbalanced(RoomMultiplayerMenu.instance.team_2.teamName)) {
                        RoomMultiplayerMenu.instance.SpawnPlayer(RoomMultiplayerMenu.instance.team_2.teamName);
                        RoomMultiplayerMenu.instance.gameObject.SendMessage("PlayerJoinedTeam", RoomMultiplayerMenu.instance.team_2.teamName, SendMessageOptions.DontRequireReceiver);
                        if (!RoomMultiplayerMenu.instance.Player) {
                            RoomMultiplayerMenu.instance.SwapTeams(RoomMultiplayerMenu.instance.team_2.teamName);
                        }
                    }
                    else
                        Debug.Log("Disbalanced!");
                }

                break;

            case ButtonAction.HowToPlay:
                LobbyInterface.instance.SetScreen(5);
                break;

            case ButtonAction.Credits:
                LobbyInterface.instance.SetScreen(6);
                break;

            case ButtonAction.RefreshServerList:
                LobbyInterface.instance.FeedMatchList();
                break;

            case ButtonAction.SwapWeaponUiButton:
                if (AmmoDisplay.instance.mode == AmmoDisplay.AmmoDisplayMode.instant) {
                    // Finds this button's position among its siblings and adds 2 to get the weapon
                    // slot, so the third sibling (index 2) selects weapon 4. Nothing happens
                    // unless the ammo display is in instant mode.
                    for (int i = 0; i < transform.parent.childCount; i++) {
                        if (transform.parent.GetChild(i).gameObject == gameObject) {
                            i += 2;
                            WeaponManager.instance.TouchSwitchWeapon(i);
                            break;
                        }
                    }
                }
                break;

            case ButtonAction.ContinueToNextMap:
                // Carries the saved single-player settings into ConnectMenu and the AI spawner,
                // then destroys the save. With 300 seconds stored, MatchTime becomes 5.
                if (Save.Instance) {
                    ConnectMenu.instance.zombiesToKill = Save.Instance.aiToKill;
                    ConnectMenu.instance.MatchTime = Save.Instance.matchTimeInSeconds / 60;
                    DalvoMex.Utilities.Unity.Singleton.Singleton<AiSpawner>.Instance.matchTimeInSeconds = Save.Instance.matchTimeInSeconds;
                    ConnectMenu.instance.maxAi = Save.Instance.maxAi;
                    ConnectMenu.instance.objectsToFind = Save.Instance.numberOfCollectibleObjectsToSpawn;
                    
                    Destroy(Save.Instance);
                }

                // A scene loads only when the game manager names a next map.
                if (!string.IsNullOrEmpty(DalvoMex.Utilities.Unity.Singleton.Singleton<SinglePlayerGameManager>.Instance.nextMap))
                    Application.LoadLevel(DalvoMex.Utilities.Unity.Singleton.Singleton<SinglePlayerGameManager>.Instance.nextMap);
                break;
        }
    }
}
