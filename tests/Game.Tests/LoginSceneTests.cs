using Xunit;

public class LoginSceneTests : Play
{
	[Fact]
	public void LoginShowsItsFieldsAndButtons()
	{
		Boot.LoadLogin();
		string screen = Screen();
		Assert.Contains("Canvas/Login/Main/Username []", screen);
		Assert.Contains("Canvas/Login/Main/Password []", screen);
		Assert.Contains("Canvas/Login/Main/Login/LoginLabel: Log in", screen);
		Assert.Contains("Canvas/Login/Main/Guest/GuestLabel: Play as guest", screen);
	}
}
