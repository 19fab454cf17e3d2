/// <summary>
/// Two account values: Base, which is zero and the default, and VIP.
/// </summary>
public enum ZRAccountType
{
	Base,
	VIP
}
