// Stored as an int under "Mode" (2 by default; ToBattle stores 3 for a Tournament).
public enum ZRPlayerMode
{
	Single = 2,
	Multiplayer = 3
}
