/*
 * Represents one listed room in the Find screen. It keeps the room, re-reads its name, map and
 * player count every physics step, and shows a lock when the room has a password. JoinMatch is the
 * entry point: it runs guard checks and then either joins the room directly or asks for the
 * password first. A second call after the password field is open checks the typed password.
 * Survival rooms swap the player's loadout for the first three game weapons before joining, and
 * keep the old loadout on ConnectMenu.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using UnityEngine.EventSystems;

public class MatchSpot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	private Color originalColor;

	public Color HoverColor;

	public RoomInfo room;
	public Text MatchName, MapName, Players;
	public GameObject PassObject;
	public GameObject lockObject;
	public Text PasswordAdvice;
	public InputField PasswordInput;

	void Awake() {
		// Saved so OnPointerExit can restore the tint that the slot had at startup.
		originalColor = GetComponent<Image>().color;
	}

	void LateUpdate() {
		// Keeps the slot at unit scale every frame, whatever scale it picks up when it is parented
		// into the list.
		transform.localScale = new Vector3(1,1,1);
	}

	void FixedUpdate() {
		// Re-runs Feed each physics step from the stored room, so room must be set before the
		// first FixedUpdate.
		Feed(room);
	}

	public void Feed(RoomInfo roomInfo) {
		room = roomInfo;
		MatchName.text = room.name;
		// Assumes the room carries "MapName" and "Password" custom properties as strings.
		MapName.text = (string)room.customProperties["MapName"];
		Players.text = room.playerCount + "/" + room.maxPlayers;

		if((string)room.customProperties["Password"] != string.Empty)
			this.lockObject.SetActive(true);
	}

	public void JoinMatch() {
		// Checks run in a fixed order: full room, then a newer room version, then an empty
		// loadout, then the password. The first one that fails stops the join.
		if (this.room.playerCount == this.room.maxPlayers) {
			Feedback.ShowPopup("Room full!", 2);
			return;
		}
		
		// A room version above this client's version opens the update popup and hides the whole
		// lobby. Rooms without a "Version" property skip this check.
		if(room.customProperties["Version"] != null && int.Parse(room.customProperties["Version"].ToString()) > VersionChecker.instance.currentVersion) {
			VersionChecker.instance.popup.SetActive(true);
			LobbyInterface.instance.gameObject.SetActive(false);
			return;
		}

		if(ConnectMenu.instance.Loadout.Count == 0) {
			Feedback.ShowPopup("Select at least one weapon on your loadout before entering a match!", 5f);
			return;
		}
		



		if((string)room.customProperties["Password"] == string.Empty) {
			Feedback.instance.m_loadingObject.SetActive(true);

			if((string)this.room.customProperties["GameMode"] == "Survival")
			{
				// Each entry is looked up in GameWeapons by IndexOf, so the copy holds the same
				// weapon objects as the loadout.
				List<Weapon> oldLoadout = new List<Weapon>();
				foreach(Weapon weapon in ConnectMenu.instance.Loadout)
					oldLoadout.Add(GameResources.instance.GameWeapons[GameResources.instance.GameWeapons.IndexOf(weapon)]);
				ConnectMenu.instance.oldLoadout = oldLoadout;
				
				ConnectMenu.instance.Loadout.Clear();

				// Survival matches always start with GameWeapons 0, 1 and 2, whatever the player
				// had selected.
				ConnectMenu.instance.Loadout.Add(GameResources.instance.GameWeapons[0]);
				ConnectMenu.instance.Loadout.Add(GameResources.instance.GameWeapons[1]);
				ConnectMenu.instance.Loadout.Add(GameResources.instance.GameWeapons[2]);
			}
			PhotonNetwork.JoinRoom(room.name);
		}
		else {
			// The first call only reveals the password field and pauses the lobby's automatic list
			// refresh so this slot survives.
			if(!PassObject.gameObject.activeInHierarchy){
				PassObject.SetActive(true);
				LobbyInterface.instance.isEnteringPassword = true;
			}
			else {
				// Compared as an exact, case-sensitive string match.
				if(PasswordInput.text == (string)room.customProperties["Password"]) {
					Feedback.instance.m_loadingObject.SetActive(true);

					if((string)this.room.customProperties["GameMode"] == "Survival")
					{
						List<Weapon> oldLoadout = new List<Weapon>();
						foreach(Weapon weapon in ConnectMenu.instance.Loadout)
							oldLoadout.Add(GameResources.instance.GameWeapons[GameResources.instance.GameWeapons.IndexOf(weapon)]);
						ConnectMenu.instance.oldLoadout = oldLoadout;
						
						ConnectMenu.instance.Loadout.Clear();

						ConnectMenu.instance.Loadout.Add(GameResources.instance.GameWeapons[0]);
						ConnectMenu.instance.Loadout.Add(GameResources.instance.GameWeapons[1]);
						ConnectMenu.instance.Loadout.Add(GameResources.instance.GameWeapons[2]);
					}


					PhotonNetwork.JoinRoom(room.name);
				}
				else {
					PasswordAdvice.text = "Incorrect Password!";
				}
			}
		}
	}

	public void OnPointerEnter(PointerEventData data) {
		GetComponent<Image>().color = HoverColor;
	}

	public void OnPointerExit(PointerEventData data) {
		GetComponent<Image>().color = originalColor;
	}
}
