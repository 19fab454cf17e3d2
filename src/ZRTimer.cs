using UnityEngine;
using System;

/// <summary>
/// A countdown on real time (UTC). Its start is stored under key, so a started timer goes on
/// across restarts.
/// </summary>
[System.Serializable]
public class ZRTimer
{
	/// <summary>
	/// Seconds.
	/// </summary>
	public int duration = 3600;

	[NonSerialized]
	public string key;
	[NonSerialized]
	public bool started;
	[NonSerialized]
	public int left;

	private DateTime start;

	/// <summary>
	/// Loads a started timer from its stored start.
	/// </summary>
	public void Init()
	{
		started = false;
		if (!string.IsNullOrEmpty(key))
		{
			string stored = PlayerPrefs.GetString(key, string.Empty);
			long ticks;
			if (long.TryParse(stored, out ticks))
			{
				start = new DateTime(ticks, DateTimeKind.Utc);
				started = true;
			}
		}
		Update();
	}

	public void Start()
	{
		start = DateTime.UtcNow;
		started = true;
		left = duration;
		if (!string.IsNullOrEmpty(key)) PlayerPrefs.SetString(key, start.Ticks.ToString());
	}

	/// <summary>
	/// Updates left; true while time is left.
	/// </summary>
	public bool Update()
	{
		if (started)
		{
			int passed = (int)(DateTime.UtcNow - start).TotalSeconds;
			left = Mathf.Max(0, duration - passed);
		}
		else
		{
			left = duration;
		}
		return left > 0;
	}

	public void Complete()
	{
		started = false;
		left = 0;
		if (!string.IsNullOrEmpty(key)) PlayerPrefs.SetString(key, string.Empty);
	}

	public override string ToString()
	{
		Update();
		return Format(left);
	}

	public string DurationToString()
	{
		return Format(duration);
	}

	static string Format(int seconds)
	{
		int days = seconds / 86400;
		string time = (seconds / 3600 % 24).ToString("00") + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
		return days > 0 ? days + ZRExtensions.Translate("lblDay") + " " + time : time;
	}
}
