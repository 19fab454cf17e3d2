using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An item's level and experience. costTable[level] is the experience the next level costs.
/// </summary>
[System.Serializable]
public class ZRExpa
{
	public int level;
	public int maxLevel = 3;
	public List<int> costTable = new List<int>();

	[System.NonSerialized]
	public int value;
	[System.NonSerialized]
	public ZRItemType type;
	[System.NonSerialized]
	public string key;

	public bool maximum
	{
		get { return level >= maxLevel; }
	}

	/// <summary>
	/// Loads the experience stored under key for an item of that type.
	/// </summary>
	public void Init(string key, ZRItemType itemType)
	{
		this.key = key;
		type = itemType;
		value = PlayerPrefs.GetInt(key, 0);
	}

	/// <summary>
	/// Adds experience (never below zero) and stores it.
	/// </summary>
	public void Add(int delta)
	{
		value = Mathf.Max(0, value + delta);
		if (!string.IsNullOrEmpty(key)) PlayerPrefs.SetInt(key, value);
	}
}
