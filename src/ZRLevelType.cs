/// <summary>
/// What a level-up gives besides its settings: nothing more, an upgrade slot, or the unique weapon.
/// </summary>
public enum ZRLevelType
{
	Settings,
	Slot,
	Uniq
}
