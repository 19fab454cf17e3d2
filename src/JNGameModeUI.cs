/// <summary>
/// Two values, None (zero, so the default) and Battle.
/// </summary>
public enum JNGameModeUI
{
	None,
	Battle
}
