// The accounts on the host's LOGIN and Main scenes against the sign-in stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts the LOGIN scene with Boot.LoadLogin, drives the interface by object paths and
/// then checks Authentication.instance.MyAccount, the saved PlayerPrefs and the ranking rows of the
/// lobby.
/// </summary>
public class AccountTests : Play
{
	// Accounts live for the whole test run: each test makes its own.
	static string NewAddress() { return Guid.NewGuid().ToString("N").Substring(0, 8) + "@test.example"; }

	// An account already on the server with the password "pw", registered as the game sends it (an old one need not be an address).
	static string Account(string name = null)
	{
		// Without a name the account gets a fresh address; tests pass a name such as "old" plus a
		// Guid, which has no '@', to get an account that is not an address.
		name = name ?? NewAddress();
		WWWForm form = new WWWForm();
		form.AddField("username", name);
		form.AddField("password", Encryption.Encrypt("pw"));
		// A failed registration stops the test here, before any login step could fail for a less
		// clear reason.
		Assert.Equal("Registered Successfully", new WWW(Authentication.instance.NameServer + "register.php", form).text);
		return name;
	}

	static string LogIn(string name, string password = "pw")
	{
		Type("Canvas/Login/Main/Username", name);
		Type("Canvas/Login/Main/Password", password);
		Click("Canvas/Login/Main/Login");
		// The message is read right after the click and before the one-second wait, so callers get
		// the feedback that this attempt produced.
		string feedback = TextAt("Canvas/Login/Feedback");
		Seconds(1);
		return feedback;
	}

	// On the register screen.
	static string Register(string name, string password = "pw", string confirm = "pw")
	{
		Type("Canvas/Login/Register/Email", name);
		Type("Canvas/Login/Register/Password", password);
		Type("Canvas/Login/Register/Confirm", confirm);
		Click("Canvas/Login/Register/Create");
		// Unlike LogIn this does not wait, so callers that need the outcome add their own Seconds
		// call.
		return TextAt("Canvas/Login/Feedback");
	}

	/// <summary>
	/// The rows come in child order, and the tests read the first row as rank 1.
	/// </summary>
	static RankingPlayerSpot[] Rows() { return LobbyInterface.instance.RankingScrollRectContent.GetComponentsInChildren<RankingPlayerSpot>(); }

	[Fact]
	public void LogInFillsTheAccountAndShowsThePlayedRanking()
	{
		Boot.LoadLogin();
		Assert.Contains("Canvas/Login/Main/Login/LoginLabel: Log in", Screen());
		string me = Account();
		LogIn(me);
		Assert.False(Authentication.instance.MyAccount.IsGuest);
		Assert.Null(EngineHost.Find("Canvas/Login"));
		Assert.Equal(me.Split('@')[0], At("Canvas/Lobby/User/Name").GetComponent<InputField>().text);
		Assert.StartsWith("Rank: #", TextAt("Canvas/Lobby/User/Rank"));
		Assert.Contains(Rows(), r => r.Username.text == me);
		// The password kept on the device must not be the plain one typed.
		Assert.NotEqual("pw", PlayerPrefs.GetString("password"));
	}

	// The device's account keeps its progress on the server: the merge takes its own values when they equal the device's.
	[Fact]
	public void RegisteringOnADeviceWithAnAccountLogsInAtOnce()
	{
		Boot.LoadLogin();
		string old = Account();
		LogIn(old);
		Authentication.instance.MyAccount.kills = 12;
		// Pushing before logging out stores the 12 kills on the server; the final assertion reads
		// them back from the old account's ranking row.
		Click("Canvas/Lobby/User/Push");
		Click("Canvas/Lobby/Menu/LogOut");
		Click("Canvas/Login/Main/SignUp");
		string me = NewAddress();
		// This message only appears because the device already holds an account, so no Keep or
		// Reset choice is asked for here.
		Assert.Equal("Account created!\nLogging in automatically...", Register(me));
		Seconds(2);
		Assert.Equal(me, Authentication.instance.MyAccount.username);
		Assert.Contains(Rows(), r => r.Username.text == me);
		Assert.Equal(12, Rows().Single(r => r.Username.text == old).account.kills);
	}

	[Theory, InlineData("Keep", "3"), InlineData("Reset", "1")]
	public void KeepOrResetTheProgressSavedOnTheDevice(string choice, string level)
	{
		PlayerPrefs.SetInt("Level", 3); // a guest reached level 3 here
		Boot.LoadLogin();
		Click("Canvas/Login/Main/SignUp");
		Register(NewAddress());
		// With Level 3 saved before the start, Keep leaves the guest at level 3 and Reset brings
		// it back to 1.
		Click("Canvas/Login/KeepOrReset/" + choice);
		Seconds(1);
		Click("Canvas/Lobby/Menu/LogOut");
		// Going in as a guest opens the Welcome window, which shows the level now saved on the
		// device.
		Click("Canvas/Login/Main/Guest");
		Assert.Equal(level, TextAt("Canvas/Welcome/Window/Level"));
	}

	[Fact]
	public void RecoverMailsAKnownAddress()
	{
		Boot.LoadLogin();
		Type("Canvas/Login/Main/RecoverEmail", Account());
		Click("Canvas/Login/Main/Recover");
		Assert.Equal("We have sent you a recovery email please check your inbox/spam folders.", TextAt("Feedback/Popup/Text"));
	}

	[Fact]
	public void GuestSeesTheSavedProgressInTheWelcomeWindow()
	{
		PlayerPrefs.SetString("username", "kim@test.example");
		PlayerPrefs.SetInt("Level", 4);
		PlayerPrefs.SetFloat("Experience", 30f);
		PlayerPrefs.SetInt("GamesWon", 3);
		Boot.LoadLogin();
		Click("Canvas/Login/Main/Guest");
		Assert.Equal(3, PlayerPrefs.GetInt("GamesWon")); // for the next start
		Assert.Null(EngineHost.Find("Canvas/Login"));
		Assert.Equal(new[] { "kim", "30", "4" }, new[] { "Username", "Experience", "Level" }.Select(t => TextAt("Canvas/Welcome/Window/" + t)));
	}

	[Fact]
	public void OldAccountResubmitsItsEmail()
	{
		Boot.LoadLogin();
		// An account name without '@' makes the lobby ask for an email address in the EmailPopup.
		LogIn(Account("old" + Guid.NewGuid().ToString("N")));
		string me = NewAddress();
		Type("Canvas/EmailPopup/Email", me);
		Click("Canvas/EmailPopup/Submit");
		Assert.Null(EngineHost.Find("Canvas/EmailPopup"));
		// After the address is submitted, it replaces the stored username, the lobby name and the
		// name in the ranking.
		Assert.Equal(me, PlayerPrefs.GetString("username"));
		Assert.Equal(me.Split('@')[0], At("Canvas/Lobby/User/Name").GetComponent<InputField>().text);
		Assert.Contains(Rows(), r => r.Username.text == me);
	}

	[Fact]
	public void PushedProgressShowsInTheRankingAndAfterLogin()
	{
		Boot.LoadLogin();
		string me = Account();
		LogIn(me);
		Authentication.instance.MyAccount.kills = 500; // as kills in matches add up
		Click("Canvas/Lobby/User/Push");
		Click("Canvas/Lobby/Players/Ranking/Kills");
		// With 500 kills pushed and the Kills ranking chosen, the new account is expected in the
		// first row.
		Assert.Equal(new[] { "1", me, "500" }, new[] { Rows()[0].Rank.text, Rows()[0].Username.text, Rows()[0].Kills.text });
		Authentication.instance.MyAccount.deaths = 40;
		// Deaths are set after the last push, yet they must show after logging in again, so this
		// key press and the following frames are expected to save them.
		EngineHost.Key(KeyCode.Space);
		Frames(3);
		Click("Canvas/Lobby/Menu/LogOut");
		LogIn(me);
		Assert.Equal("Rank: #1", TextAt("Canvas/Lobby/User/Rank"));
		Assert.Equal("Deaths: 40", TextAt("Canvas/Lobby/User/Stats/Deaths"));
	}

	[Fact]
	public void LeaderboardsRankPlayersByGamesPlayedAndByKills()
	{
		Boot.LoadLogin();
		string me = Account();
		LogIn(me);
		Authentication.instance.MyAccount.gamesPlayed = 900;
		Click("Canvas/Lobby/User/Push");
		Click("Canvas/Lobby/Players/Ranking/Played");
		Assert.Equal(new[] { "1", me, "900" }, new[] { Rows()[0].Rank.text, Rows()[0].Username.text, Rows()[0].GamesPlayed.text });
		Click("Canvas/Lobby/Menu/Players");
		RankingPlayerSpot[] rows = Rows();
		// On the Players page the ranks must run 1, 2, 3 and so on with no gaps, and kills must
		// never rise further down the list.
		Assert.Equal(Enumerable.Range(1, rows.Length).Select(i => i.ToString()), rows.Select(r => r.Rank.text));
		Assert.Equal(rows.Select(r => r.account.kills).OrderByDescending(k => k), rows.Select(r => r.account.kills));
		// The 900 games played do not lead this list, because it is ordered by kills.
		Assert.NotEqual(me, rows[0].Username.text);
	}

	[Fact]
	public void LogOutFromTheLobbyGoesBackToLogin()
	{
		Boot.LoadLogin();
		string me = Account();
		LogIn(me);
		Click("Canvas/Lobby/Menu/Region");
		Click("Canvas/Lobby/Region/EU");
		// Choosing a region keeps the lobby's Main scene loaded.
		Assert.Equal("Main", EngineHost.SceneName);
		Click("Canvas/Lobby/Menu/LogOut");
		Assert.Equal("LOGIN", EngineHost.SceneName);
		Assert.True(Authentication.instance.MyAccount.IsGuest);
		// After logging out the account is a guest again, but the username field still holds the
		// last name.
		Assert.Equal(me, At("Canvas/Login/Main/Username").GetComponent<InputField>().text);
		Click("Canvas/Login/Main/Login"); // with the remembered password
		Seconds(1);
		Assert.Equal(me, Authentication.instance.MyAccount.username);
	}

	[Fact]
	public void AccountMistakesShowTheirMessages()
	{
		Boot.LoadLogin();
		// Two accounts are needed: me for the duplicate checks and old, which has no '@', to reach
		// the EmailPopup.
		string me = Account(), old = Account("old" + Guid.NewGuid().ToString("N"));
		// Each LogIn returns the feedback line, so one attempt checks one rule: an empty name, an
		// empty password, then a wrong password.
		Assert.Equal("Invalid Username.", LogIn(""));
		Assert.Equal("Invalid Password", LogIn(me, ""));
		Assert.Equal("Incorrect Credentials", LogIn(me, "wrong"));
		Type("Canvas/Login/Main/RecoverEmail", NewAddress());
		Click("Canvas/Login/Main/Recover");
		Assert.Equal("We could not find an account with that email address.", TextAt("Feedback/Popup/Text"));
		Type("Canvas/Login/Main/RecoverEmail", "kim");
		Click("Canvas/Login/Main/Recover");
		Assert.Equal("Please enter a valid email address!", TextAt("Feedback/Popup/Text"));
		Click("Canvas/Login/Main/SignUp");
		// "kim" has no '@' and is refused as an address, while an empty password and a mismatched
		// confirmation each get their own message.
		Assert.Equal("Invalid Email.\nPlease enter a valid Email.", Register("kim"));
		Assert.Equal("Invalid Password.", Register(NewAddress(), ""));
		Assert.Equal("Passwords doesn't match!", Register(NewAddress(), "pw", "other"));
		Assert.Equal("An account with that Username already exists.", Register(me));
		// Back returns to the main login screen so old can log in and open the EmailPopup.
		Click("Canvas/Login/Register/Back");
		LogIn(old);
		Type("Canvas/EmailPopup/Email", "kim");
		Click("Canvas/EmailPopup/Submit");
		Assert.Equal("The email you entered is invalid.", TextAt("Canvas/EmailPopup/Feedback"));
		Type("Canvas/EmailPopup/Email", me);
		Click("Canvas/EmailPopup/Submit");
		// An address that already belongs to an account is refused in the shared popup, not in the
		// EmailPopup's own feedback line.
		Assert.Equal("The email you entered is already in use.", TextAt("Feedback/Popup/Text"));
	}
}
