using UnityEngine;
using System.Collections.Generic;

public enum ZRSetting
{
	HP,
	Armor,
	Mass,
	Speed,
	Accelerate,
	AngularSpeed,
	Damage,
	CriticalStrike,
	RPM,
	Cage,
	Spending,
	Reduction,
	Count,
	Duration,
	Scope,
	AttackLength
}

public enum ZRSetMode
{
	Addition,
	Multyply
}

public enum ZRInfluence
{
	Vehicle,
	Weapons
}

/// <summary>
/// Named values kept as two parallel serialized lists, so the engine copies them with the object.
/// The lookup is not serialized: Init builds it, and the indexer rebuilds it when the lists changed.
/// </summary>
[System.Serializable]
public class ZRSettings
{
	public List<ZRSetting> names = new List<ZRSetting>();
	public List<ZRValue> values = new List<ZRValue>();

	[System.NonSerialized]
	private Dictionary<ZRSetting, ZRValue> lookup;
	[System.NonSerialized]
	private int lookupCount = -1;

	public int count
	{
		get { return names.Count; }
	}

	public void Init()
	{
		lookup = new Dictionary<ZRSetting, ZRValue>();
		for (int i = 0; i < names.Count && i < values.Count; i++)
		{
			// The first entry of a repeated name wins.
			if (lookup.ContainsKey(names[i])) continue;
			lookup.Add(names[i], values[i]);
		}
		lookupCount = names.Count;
	}

	private Dictionary<ZRSetting, ZRValue> Lookup()
	{
		if (lookup == null || lookupCount != names.Count) Init();
		return lookup;
	}

	public bool Contains(ZRSetting setting)
	{
		return Lookup().ContainsKey(setting);
	}

	/// <summary>
	/// A missing setting reads as a fresh zero value (not stored). Setting null removes it.
	/// </summary>
	public ZRValue this[ZRSetting setting]
	{
		get
		{
			ZRValue value;
			if (Lookup().TryGetValue(setting, out value) && value != null) return value;
			return new ZRValue();
		}
		set
		{
			Set(setting, value);
		}
	}

	/// <summary>
	/// With onlyCurrent the present value keeps its min and max and takes the given current: the
	/// HP kept across a rebuild of the settings.
	/// </summary>
	public ZRValue this[ZRSetting setting, bool onlyCurrent]
	{
		set
		{
			if (onlyCurrent && value != null && Contains(setting))
			{
				this[setting].current = value.current;
				return;
			}
			Set(setting, value);
		}
	}

	private void Set(ZRSetting setting, ZRValue value)
	{
		int index = names.IndexOf(setting);
		if (value == null)
		{
			if (index >= 0)
			{
				names.RemoveAt(index);
				values.RemoveAt(index);
			}
		}
		else if (index >= 0)
		{
			values[index] = value;
		}
		else
		{
			names.Add(setting);
			values.Add(value);
		}
		Init();
	}

	public ZRSettings Clone()
	{
		ZRSettings res = new ZRSettings();
		for (int i = 0; i < names.Count && i < values.Count; i++)
		{
			res.names.Add(names[i]);
			res.values.Add(values[i] == null ? new ZRValue() : values[i].Clone());
		}
		res.Init();
		return res;
	}

	/// <summary>
	/// Each setting this has that o has too is multiplied by o's (min, max and current).
	/// </summary>
	public void Multyply(ZRSettings o)
	{
		if (o == null) return;
		for (int i = 0; i < names.Count && i < values.Count; i++)
		{
			if (!o.Contains(names[i]) || values[i] == null) continue;
			Multyply(values[i], o[names[i]]);
		}
	}

	// Weapon bonuses scale the weapon's settings as Multyply does.
	public void Koef(ZRSettings o)
	{
		Multyply(o);
	}

	/// <summary>
	/// o's values are added to those this has.
	/// </summary>
	public void Addition(ZRSettings o)
	{
		if (o == null) return;
		for (int i = 0; i < names.Count && i < values.Count; i++)
		{
			if (!o.Contains(names[i]) || values[i] == null) continue;
			ZRValue add = o[names[i]];
			values[i].min += add.min;
			values[i].max += add.max;
			values[i].current += add.current;
		}
	}

	/// <summary>
	/// o merged in: settings this lacks are added as copies, present ones are multiplied.
	/// </summary>
	public void Concat(ZRSettings o)
	{
		if (o == null) return;
		for (int i = 0; i < o.names.Count && i < o.values.Count; i++)
		{
			if (o.values[i] == null) continue;
			if (Contains(o.names[i])) Multyply(this[o.names[i]], o.values[i]);
			else Set(o.names[i], o.values[i].Clone());
		}
	}

	private static void Multyply(ZRValue value, ZRValue koef)
	{
		value.min *= koef.min;
		value.max *= koef.max;
		value.current *= koef.current;
	}
}

public delegate void OnSettingChangeHandler(ZRSetting setting, float delta, ZRVehicle performer);
