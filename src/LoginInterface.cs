/*
 * Controls the login window: it prefills saved credentials, switches between the sign-in and
 * register panels, and hides itself once the account is not a guest. The button handlers read its
 * input fields through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginInterface : MonoBehaviour {
	
	public static LoginInterface instance;
	
	public Text Feedback;
	
	public GameObject Main;
	public GameObject Register;

	public InputField Username;
	public InputField Password;
	
	public InputField RegisterUsername;
	public InputField RegisterPassword;
	public InputField RegisterPasswordConfirm;
	public InputField RecoverField;

    public GameObject m_emailIsALiePopup;
    public GameObject m_keepOrReset;

	void Awake() {
		instance = this;
	}
	
	void Start() {
		// The saved password is restored only when a saved username exists.
		if(!string.IsNullOrEmpty(PlayerPrefs.GetString("username"))) {
			Username.text = PlayerPrefs.GetString("username");
			Password.text = PlayerPrefs.GetString("password");
		}
	}
	
	void OnEnable() {
		// Reads Authentication's account on every enable, so Authentication must already hold an
		// account.
		if(!Authentication.instance.MyAccount.IsGuest)
			gameObject.SetActive(false);
	}
	
	/// <summary>
	/// -1 hides both panels, 0 shows sign-in with the long notice in white, and 1 shows
	/// registration. Case 1 changes only the text and keeps whatever color Feedback already has.
	/// </summary>
	public void SetScreen(int screen){
		switch(screen) {
			case -1:
			Main.SetActive(false);
			Register.SetActive(false);
			break;
			
			case 0:
			Feedback.color = Color.white;
            Feedback.text = "Please Login To Gain Rank And Unlock Gun  or Create an Account Using Only User And Password, No Need To Write Your Email - You Are Safe Here :)) , Play As Guest is not recomendable because not be able to play with Powerful Guns !!";
			Main.SetActive(true);
			Register.SetActive(false);
			break;
			
			case 1:
			Feedback.text = "Fill all the fields to create your account";
			Main.SetActive(false);
			Register.SetActive(true);
			break;
		}
	}
}
