/*
 * In-game pause menu singleton toggled by Tab. Showing it unlocks the cursor, and while it is
 * active it keeps the cursor unlocked and disables the weapon crosshair. Continue restores the
 * time scale, shows the weapons grid and relocks the cursor. DisConn runs a coroutine on the
 * single-player game manager that exits any current vehicle, waits one real-time second, leaves
 * the Photon room and loads a menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DalvoMex.Utilities.Unity.Singleton;

public class tabmenusp : Singleton<tabmenusp> {

    public void Awake() {
        // Instance is read before the object hides itself, so the menu starts hidden.
        tabmenusp instance = Singleton<tabmenusp>.Instance;

        gameObject.SetActive(false);
    }

    public void OnEnable()
    {
        try
        {
            // All errors, such as a missing WeaponManager, are swallowed, so enabling the menu is
            // not interrupted.
            WeaponManager.instance.GetComponent<WeaponCrosshair>().enabled = false;
        }
        catch { }
    }

    public void OnDisable()
    {
        try
        {
            WeaponManager.instance.GetComponent<WeaponCrosshair>().enabled = true;
        }
        catch { }
    }

    public void Show() {
        gameObject.SetActive(true);
        GameResources.instance.CursorLocked = false;
    }

    public void Continue() {
        Time.timeScale = 1;
        Singleton<SinglePlayerGameManager>.Instance.weaponsAvailableGrid.SetActive(true);

        gameObject.SetActive(false);
        GameResources.instance.CursorLocked = true;
    }

    public void Update() {
        if (gameObject.activeInHierarchy) {
            GameResources.instance.CursorLocked = false;

            // The same key that opens the menu closes it here through Continue.
            if (CFInput.GetKeyDown(KeyCode.Tab)) {
                Continue();
            }
        }
    }

    public void DisConn() {
        // Runs on the game manager because a coroutine stops when the menu object it runs on is
        // deactivated.
        Singleton<SinglePlayerGameManager>.Instance.StartCoroutine(_IngameDisconnect());
    }

    public IEnumerator _IngameDisconnect()
    {
        Feedback.ShowPopup("Loading...", 10f);
        Feedback.instance.m_loadingObject.SetActive(true);

        try
        {
            if (VehicleDetector.instance != null && VehicleDetector.instance.CurrentVehicle != null)
            {
                if (VehicleDetector.instance.CurrentVehicle.GetComponent<VehicleBehaviour>() != null)
                {
                    VehicleDetector.instance.CurrentVehicle.GetComponent<VehicleBehaviour>().ExitVehicle();
                }
                if (VehicleDetector.instance.CurrentVehicle.GetComponent<HelicopterBehaviour>() != null)
                {
                    VehicleDetector.instance.CurrentVehicle.GetComponent<HelicopterBehaviour>().ExitVehicle();
                }
            }
        }
        catch { }

        // WaitForSecondsRealtime still ends when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1f);

        PhotonNetwork.LeaveRoom(true);

        // The bool cast uses Unity's object check, so a destroyed manager counts as absent.
        if ((bool)Singleton<SinglePlayerGameManager>.Instance)
        {
            Application.LoadLevel("Singleplayer menu");
        }
        else
        {
            Application.LoadLevel("Main");
        }

        // The scene load takes effect later, so time and cursor state are still reset after the
        // request.
        Time.timeScale = 1;
        GameResources.instance.CursorLocked = false;
    }
}
