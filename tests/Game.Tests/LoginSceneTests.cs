using Xunit;

public class LoginSceneTests : Play
{
	[Fact]
	public void HostOpensLogin()
	{
		Boot.LoadLogin();
		Assert.Equal("LOGIN", UnityEngine.EngineHost.SceneName);
	}
}
