using UnityEngine;

/// <summary>
/// A ranged value: min and max bound it, current is what the game reads (the implicit float).
/// </summary>
[System.Serializable]
public class ZRValue
{
	public float min;
	public float max;
	public float current;

	public ZRValue()
	{
	}

	public ZRValue(float value)
	{
		max = value;
		current = value;
	}

	public ZRValue(float min, float max)
	{
		this.min = min;
		this.max = max;
		current = max;
	}

	public bool peaked
	{
		get { return current >= max; }
	}

	public bool minimum
	{
		get { return current <= min; }
	}

	// 0 when max is 0, so an unset value never divides by zero.
	public float percent
	{
		get { return max == 0 ? 0f : current / max; }
	}

	public void Refresh()
	{
		current = max;
	}

	public void Reset()
	{
		current = min;
	}

	public float RandomValue()
	{
		return Random.Range(min, max);
	}

	public ZRValue Clone()
	{
		ZRValue value = new ZRValue(min, max);
		value.current = current;
		return value;
	}

	public static implicit operator float(ZRValue value)
	{
		return value == null ? 0f : value.current;
	}

	// value += f adds to current and keeps min and max.
	public static ZRValue operator +(ZRValue value, float delta)
	{
		ZRValue res = value == null ? new ZRValue() : value.Clone();
		res.current += delta;
		return res;
	}
}
