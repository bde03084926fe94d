/*
 * Runs in-room text chat. Return opens the input field, and losing focus sends its text to
 * everyone through an RPC along with the sender's team. Each client adds a line colored by team
 * and trims the oldest lines to fit the scroll view. The component switches itself off outside
 * rooms and back on through the room callbacks.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class MultiplayerChat : Photon.MonoBehaviour {

	public static MultiplayerChat SP;
	public ScrollRect chatScrollRect;
	public InputField chatInputField;
	public GameObject chatMessagePrefab;
	bool wasSelectedLastFrame;

	void Awake(){
		SP = this;
		if (PhotonNetwork.room == null) {
			enabled = false;
			return;
		}
	}
	
	void Update () {
		if (!chatInputField.isFocused && !wasSelectedLastFrame && CFInput.GetKeyDown(KeyCode.Return)) {
			chatInputField.gameObject.SetActive(true);
			chatInputField.ActivateInputField();
			return;
		}

		// Leaving the field, for example by pressing Return again, sends its text and hides it.
		if (wasSelectedLastFrame && !chatInputField.isFocused) {
			SendChat(PhotonTargets.All);
			chatInputField.DeactivateInputField();
			chatInputField.gameObject.SetActive(false);
		}
		wasSelectedLastFrame = chatInputField.isFocused;
	}

	void SendChat(PhotonTargets target){
		if (!string.IsNullOrEmpty(chatInputField.text)) {
			string message = " " + chatInputField.text;
			// Sends the team stored in the player's custom properties, so receivers color the line
			// by the sender's team.
			photonView.RPC("SendChatMessage", target, message, (string)PhotonNetwork.player.customProperties["TeamName"]);
			chatInputField.text = string.Empty;
		}
	}

	[PunRPC]
	void SendChatMessage(string text, string teamName, PhotonMessageInfo info){
		AddMessage("  " + info.sender + ": ", text, teamName);
	}

	void AddMessage(string name, string text, string teamName){
		Color teamColor = new Color ();
		// Any team name other than team_1's gets team_2's color.
		if (teamName == RoomMultiplayerMenu.instance.team_1.teamName) {
			teamColor = RoomMultiplayerMenu.instance.team_1_Color;
		} else {
			teamColor = RoomMultiplayerMenu.instance.team_2_Color;
		}

		GameObject go = Instantiate(chatMessagePrefab, chatScrollRect.content);
		go.GetComponent<Text>().text = "<color=#" + ColorUtility.ToHtmlStringRGB(teamColor) + ">" + name + "</color>" + "<color=white>" + text + "</color>";
		// How many lines fit, plus one. A 300-high content area with 30-high lines gives 11, so
		// once 11 children exist the child at index 0, the oldest, is destroyed.
		int tooMany = Mathf.FloorToInt(chatScrollRect.content.rect.height / chatMessagePrefab.GetComponent<RectTransform>().rect.height) + 1;
		if (chatScrollRect.content.childCount >= tooMany) {
			Destroy(chatScrollRect.content.GetChild(chatScrollRect.content.childCount - tooMany).gameObject);
		}
	}

	void OnLeftRoom () {
		enabled = false;
	}

	void OnJoinedRoom () {
		enabled = true;
	}

	void OnCreatedRoom () {
		enabled = true;
	}

	IEnumerator ClearChat () {
		yield return new WaitForSeconds (0.01f);
	}
}
