using UnityEngine;
using System.Collections.Generic;

public enum ZRTaskType
{
	Main,
	Event,
	Survival,
	Tournament
}

public enum ZRTaskStatus
{
	None,
	InProgress,
	Complete,
	Fail
}

public enum ZRTaskActionType
{
	None,
	Destroy,
	Reach,
	Survive,
	Damage
}

public delegate void OnTaskStatusHandler(ZRTaskStatus status);

/// <summary>
/// A quest: what the map shows, what the battle checks (conditions, targets) and what it pays.
/// </summary>
[System.Serializable]
public class ZRTask
{
	public int id;
	/// <summary>
	/// -1: the quest appears in every act.
	/// </summary>
	public int act = -1;
	public ZRTaskType type;
	public ZRTaskActionType action;
	public string name = "Task";
	public string part = "Part 1";
	[Multiline(5)]
	public string text = string.Empty;
	[Multiline(3)]
	public string description = string.Empty;
	public Sprite screen;
	public Sprite icon;
	/// <summary>
	/// 0 or below: a random battle map.
	/// </summary>
	public int mapId;
	/// <summary>
	/// Seconds of the battle stage.
	/// </summary>
	public float time = 300f;
	public int expa;
	public int money;
	/// <summary>
	/// Keys paid to begin the quest; a negative value gives keys instead.
	/// </summary>
	public int keys;
	public ZRTaskComplexity complexity;
	public List<ZRTaskCondition> conditions = new List<ZRTaskCondition>();

	[System.NonSerialized]
	public Dictionary<ZRStatisticParam, List<ZRTaskCondition>> conds = new Dictionary<ZRStatisticParam, List<ZRTaskCondition>>();
	[System.NonSerialized]
	public Dictionary<ZRPeakParamAction, List<ZRTaskCondition>> condsComplete = new Dictionary<ZRPeakParamAction, List<ZRTaskCondition>>();
	[System.NonSerialized]
	public List<ZRTaskTarget> targets = new List<ZRTaskTarget>();

	public event OnTaskStatusHandler OnTaskStatusChangedEvent = (s) => { };

	private ZRTaskStatus currentStatus = ZRTaskStatus.None;
	private ZRTaskComplexity randomComplexity;

	/// <summary>
	/// Every change is reported through OnTaskStatusChangedEvent.
	/// </summary>
	public ZRTaskStatus status
	{
		get { return currentStatus; }
		set
		{
			if (currentStatus == value) return;
			currentStatus = value;
			OnTaskStatusChangedEvent(value);
		}
	}

	/// <summary>
	/// Pays the quest's keys (or gives them when negative); without enough keys the quest is not
	/// begun.
	/// </summary>
	public void Begin()
	{
		if (keys != 0 && !ZRPlayer.ChangeValue(ZRUserParam.Keys, -keys))
		{
			status = ZRTaskStatus.None;
			return;
		}
		targets.Clear();
		status = ZRTaskStatus.InProgress;
	}

	/// <summary>
	/// Ends the quest once: with any part of it done it is complete, with nothing done it fails.
	/// </summary>
	public void End(float percent)
	{
		if (status == ZRTaskStatus.Complete || status == ZRTaskStatus.Fail) return;
		status = percent > 0f ? ZRTaskStatus.Complete : ZRTaskStatus.Fail;
	}

	public void Fail()
	{
		status = ZRTaskStatus.Fail;
	}

	public void Award(float k)
	{
		ZRPlayer.ChangeValue(ZRUserParam.Expa, (int)(expa * k));
		ZRPlayer.ChangeValue(ZRUserParam.Money, (int)(money * k));
	}

	/// <summary>
	/// Indexes the conditions by statistic param and by peak action (both actions always present)
	/// and resets their progress.
	/// </summary>
	public void Init()
	{
		conds = new Dictionary<ZRStatisticParam, List<ZRTaskCondition>>();
		condsComplete = new Dictionary<ZRPeakParamAction, List<ZRTaskCondition>>();
		condsComplete.Add(ZRPeakParamAction.Complete, new List<ZRTaskCondition>());
		condsComplete.Add(ZRPeakParamAction.Fail, new List<ZRTaskCondition>());

		for (int i = 0; i < conditions.Count; i++)
		{
			ZRTaskCondition cond = conditions[i];
			cond.current = 0;
			if (!conds.ContainsKey(cond.param)) conds.Add(cond.param, new List<ZRTaskCondition>());
			conds[cond.param].Add(cond);
			condsComplete[cond.peakAction].Add(cond);
		}
	}

	public void AddTarget(ZRTaskTarget target)
	{
		if (!targets.Contains(target)) targets.Add(target);
	}

	public void RemoveTarget(ZRTaskTarget target)
	{
		targets.Remove(target);
	}

	/// <summary>
	/// The quest's own complexity, or one drawn at random once when it has none.
	/// </summary>
	public ZRTaskComplexity GetComplexity()
	{
		if (complexity != null) return complexity;
		if (randomComplexity == null)
		{
			randomComplexity = new ZRTaskComplexity();
			randomComplexity.complexity = GetRandomComplexity();
		}
		return randomComplexity;
	}

	public ZRComplexity GetRandomComplexity()
	{
		System.Array values = System.Enum.GetValues(typeof(ZRComplexity));
		return (ZRComplexity)values.GetValue(Random.Range(0, values.Length));
	}
}
