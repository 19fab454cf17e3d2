/*
 * Names analytics events and parameters; both sender methods only write one line to the Unity log.
 */
using UnityEngine;

public enum ZRAnalyticsEvent
{
	QuestChoose,
	BattleResult
}

public enum ZRAnalyticsParam
{
	Id,
	Money,
	Expa,
	Damage
}

/// <summary>
/// Analytics events, written as plain log lines.
/// </summary>
public static class ZRAnalytics
{
	public static void SendData(ZRAnalyticsEvent analyticsEvent, ZRAnalyticsParam param, string key, int value)
	{
		// For example, BattleResult, Money, "k", 50 logs "Analytics: BattleResult Money [k] = 50".
		Debug.Log("Analytics: " + analyticsEvent + " " + param + " [" + key + "] = " + value);
	}

	public static void SendWindow(string name)
	{
		Debug.Log("Analytics: Window " + name);
	}
}
