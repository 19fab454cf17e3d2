/// <summary>
/// Kinds of scene, as a clip's settings list where it plays.
/// </summary>
public enum ZRLevel
{
	Hangar,
	Battle
}
