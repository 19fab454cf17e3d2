/// <summary>
/// Four slot values; Default is zero, so an unset field holds it.
/// </summary>
public enum ZRBattleSlot
{
	Default,
	Main,
	Additional,
	Unique
}
