/// <summary>
/// Names two room settings: the round duration and the player limit.
/// </summary>
public enum SettingType
{
    RoundDuration,
    MaxPlayers,
}
