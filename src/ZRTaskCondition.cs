using UnityEngine;

public enum ZRPeakParamAction
{
	Complete,
	Fail
}

/// <summary>
/// A quest condition: when the statistic param reaches value, the quest completes or fails.
/// </summary>
[System.Serializable]
public class ZRTaskCondition
{
	public ZRStatisticParam param;
	public int value = 1;
	[System.NonSerialized]
	public int current;
	public ZRPeakParamAction peakAction;

	public bool maximum
	{
		get { return current >= value; }
	}
}
