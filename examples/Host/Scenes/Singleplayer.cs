// The Singleplayer menu and the single-player map with their prefabs, built in code.
public static partial class Scenes
{
	public static void SingleplayerMenu() { }
	public static void SingleplayerMap() { }
}
public static partial class Prefabs
{
	static void Singleplayer() { }
}
