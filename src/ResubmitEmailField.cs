/*
 * Lets a player attach an email to their current account token. Resubmit validates the address,
 * then Submit posts it to the name server's pushemail.php endpoint. On a "success" reply, the
 * email becomes the saved username and the lobby switches to screen 2 with the leaderboard loaded.
 * Any other reply shows an in-use popup, and network errors are logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResubmitEmailField : MonoBehaviour {

    public InputField m_inputField;

    public Text feedback;

    public void Resubmit()
    {
        if (Authentication.IsValidEmail(m_inputField.text))
        {
            StartCoroutine(Submit());
        }
        else
        {
            feedback.text = "The email you entered is invalid.";
        }
    }

    IEnumerator Submit()
    {
        WWWForm form = new WWWForm();
        form.AddField("token", Authentication.instance.MyAccount.token);
        form.AddField("email", m_inputField.text);
        WWW www = new WWW(Authentication.instance.NameServer + "pushemail.php", form);
        yield return www;
        // Only the exact body "success" counts. Any other reply without a network error is treated
        // as the email already being taken.
        if (string.IsNullOrEmpty(www.error) && www.text == "success")
        {
            Authentication.instance.MyAccount.username = m_inputField.text;
            PlayerPrefs.SetString("username", Authentication.instance.MyAccount.username);
            LobbyInterface.instance.Feed();

            // This field and the login screen are hidden before the lobby screen is shown.
            gameObject.SetActive(false);
            LoginInterface.instance.gameObject.SetActive(false);
            LobbyInterface.instance.SetScreen(2);
            LobbyInterface.instance.Players.transform.GetChild(0).gameObject.SetActive(true);
            LobbyInterface.instance.Players.transform.GetChild(1).gameObject.SetActive(false);
            Authentication.instance.GetLeaderboard("Kills");
        }
        else if (string.IsNullOrEmpty(www.error))
        {
            Feedback.ShowPopup("The email you entered is already in use.", 2f);
        }
        else
        {
            Debug.LogError(www.error);
        }
    }
}
