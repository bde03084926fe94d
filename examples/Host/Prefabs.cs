// The prefabs that the code instantiates or loads by name, built in code.
public static partial class Prefabs
{
	public static void Register()
	{
		Multiplayer();
		Singleplayer();
		Lobby();
	}
}
