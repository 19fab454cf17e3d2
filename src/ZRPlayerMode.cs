// Stored as an int under "Mode" (Single by default; ToBattle stores Multiplayer for a Tournament).
public enum ZRPlayerMode
{
	Single = 2,
	Multiplayer = 3
}
