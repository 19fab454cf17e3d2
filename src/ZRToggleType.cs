/// <summary>
/// Two toggle kinds, Weapon (zero, the default) and Ability.
/// </summary>
public enum ZRToggleType
{
	Weapon,
	Ability
}
