// The multiplayer map and the networked prefabs, built in code.
public static partial class Scenes
{
	public static void MultiplayerMap() { }
}
public static partial class Prefabs
{
	static void Multiplayer() { }
}
