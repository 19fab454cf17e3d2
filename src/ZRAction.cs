// The screen buttons send the action as an int, so the order is fixed.
public enum ZRAction
{
	Shoot,
	Alternative,
	Ability,
	Respawn
}

// Down while a button is held, Up on its release.
public enum ZRActionMode
{
	Down,
	Up
}
