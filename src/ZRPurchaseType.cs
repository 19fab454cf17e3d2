/// <summary>
/// Three purchase kinds; Money is zero, the value an unset field holds.
/// </summary>
public enum ZRPurchaseType
{
	Money,
	Premium,
	Vehicle
}
