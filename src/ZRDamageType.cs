/// <summary>
/// Damage kinds Explosion, Fire and Ram, with None as zero and default.
/// </summary>
public enum ZRDamageType
{
	None,
	Explosion,
	Fire,
	Ram
}
