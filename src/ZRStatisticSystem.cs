using UnityEngine;
using System.Collections.Generic;

public enum ZRStatisticParam
{
	Damage,
	Loss,
	Deaths,
	Destroy,
	Frags,
	Target,
	Time
}

/// <summary>
/// One battle's statistics and the award they earn. expa and money are the battle's base award;
/// fKoef and dKoef give expa per frag and per point of damage.
/// </summary>
[System.Serializable]
public class ZRStatisticSystem
{
	[System.NonSerialized]
	public Dictionary<ZRStatisticParam, float> parameters = new Dictionary<ZRStatisticParam, float>();

	public int expa;
	public int money;
	public ZRValue fKoef = new ZRValue(10);
	public ZRValue dKoef = new ZRValue(0.1f);
	public int singleFragMoney = 100;
	public int multyFragMoney = 200;

	public event OnStatisticParamChangedHandler OnStatisticParamChangedEvent;

	public ZRStatisticSystem()
	{
		// Every parameter is present from the start, so reads never miss.
		System.Array all = System.Enum.GetValues(typeof(ZRStatisticParam));
		for (int i = 0; i < all.Length; i++)
		{
			parameters[(ZRStatisticParam)all.GetValue(i)] = 0f;
		}
	}

	public void AdditionParameter(ZRStatisticParam param, float value)
	{
		if (!parameters.ContainsKey(param)) parameters.Add(param, 0f);
		parameters[param] += value;

		if (OnStatisticParamChangedEvent != null)
		{
			OnStatisticParamChangedEvent(param);
		}
	}

	/// <summary>
	/// Adds the frags' and damage's expa and the frags' money (the multiplayer rate for a
	/// Tournament), scales both by the koefs and takes the transport cost off the money.
	/// </summary>
	public void CalculateAward(float expaKoef, float moneyKoef, int transportCost, ZRTaskType taskType)
	{
		float frags = parameters[ZRStatisticParam.Frags];
		float damage = parameters[ZRStatisticParam.Damage];
		int fragMoney = taskType == ZRTaskType.Tournament ? multyFragMoney : singleFragMoney;

		expa = (int)((expa + frags * fKoef + damage * dKoef) * expaKoef);
		money = (int)((money + frags * fragMoney) * moneyKoef) - transportCost;
	}

	public override string ToString()
	{
		string str = "expa: " + expa + ", money: " + money;
		foreach (KeyValuePair<ZRStatisticParam, float> pair in parameters)
		{
			str += ", " + pair.Key + ": " + pair.Value;
		}
		return str;
	}
}

public delegate void OnStatisticParamChangedHandler(ZRStatisticParam param);

// Raised by ZRTaskVisualizer when the quest's last completion condition is met.
public delegate void OnTaskEndHandler();
