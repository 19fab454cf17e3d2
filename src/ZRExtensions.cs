using UnityEngine;
using System.Collections.Generic;

public static class ZRExtensions
{
	/// <summary>
	/// The Constant buffs' settings merged into one set of multipliers for the current settings.
	/// Periodic buffs are left out: they tick on their own.
	/// </summary>
	public static ZRSettings GetSettings(this List<ZRBuff> buffs)
	{
		ZRSettings res = new ZRSettings();
		for (int i = 0; i < buffs.Count; i++)
		{
			if (buffs[i] == null || buffs[i].type != ZRBuffType.Constant) continue;
			res.Concat(buffs[i].settings);
		}
		return res;
	}

	/// <summary>
	/// The element after current, wrapping to the first; the first for null; null for an empty list.
	/// </summary>
	public static T GetNext<T>(this List<T> list, T current) where T : class
	{
		if (list == null || list.Count == 0) return null;
		if (current == null) return list[0];

		int index = list.IndexOf(current) + 1;
		if (index >= list.Count) index = 0;
		return list[index];
	}

	/// <summary>
	/// The key's text in ZRLocalization's table, or the key itself when it has none.
	/// </summary>
	public static string Translate(this string key)
	{
		if (key == null || ZRLocalization.instance == null) return key;

		string text;
		if (ZRLocalization.instance.localized.TryGetValue(key, out text)) return text;
		return key;
	}

	/// <summary>
	/// Wraps text in rich text tags from a format like "color:cyan;style:b;" (style b or i).
	/// </summary>
	public static string SetFormating(this string text, string format)
	{
		if (string.IsNullOrEmpty(format)) return text;

		string[] parts = format.Split(';');
		for (int i = 0; i < parts.Length; i++)
		{
			int colon = parts[i].IndexOf(':');
			if (colon < 0) continue;

			string key = parts[i].Substring(0, colon).Trim();
			string value = parts[i].Substring(colon + 1).Trim();
			if (value.Length == 0) continue;

			switch (key)
			{
			case "color":
				text = "<color=" + value + ">" + text + "</color>";
				break;
			case "style":
				text = "<" + value + ">" + text + "</" + value + ">";
				break;
			}
		}
		return text;
	}

	/// <summary>
	/// A random element of the list (default for an empty one).
	/// </summary>
	public static T RandomIndex<T>(this IList<T> list)
	{
		if (list == null || list.Count == 0) return default(T);
		return list[Random.Range(0, list.Count)];
	}
}
