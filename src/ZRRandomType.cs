// How ZRBonusSystem picks the bonus a destroyed vehicle drops.
public enum ZRRandomType
{
	Alternatelly,
	Weight
}
