/*
 * Persistent holder of the player's statistics. A battle stores a change set through
 * ChangeStatistic; when level 0 loads, the change set is filled with the current totals and
 * coefficients and shown with the current task in the result window, and loading any other level
 * clears it.
 */
using UnityEngine;

public class ZRStatistic : MonoBehaviour
{
	public static ZRStatistic instance;

	public ZRStatisticSystem statistic;

	[System.NonSerialized]
	public ZRStatisticSystem delta = null;

	private ZRTask task;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		Debug.Log("Statistic Start!".SetFormating("color:cyan"));
	}

	/// <summary>
	/// Ignored when no statistic object exists yet.
	/// </summary>
	public static void SetTask(ZRTask newTask)
	{
		if (instance != null)
		{
			instance.task = newTask;
		}
	}

	void OnLevelWasLoaded(int id)
	{
		Init(id);
	}

	private void Init(int level)
	{
		if (level == 0)
		{
			ShowTable();
		}
		else
		{
			delta = null;
		}
	}

	public static void ChangeStatistic(ZRStatisticSystem val)
	{
		Debug.Log("ChangeStatistic " + val.ToString());
		instance.delta = val;
	}

	public void ShowTable()
	{
		if (delta == null)
		{
			Debug.Log("Delta is null".SetFormating("color:red"));
			return;
		}
		delta.expa = statistic.expa;
		delta.money = statistic.money;
		delta.fKoef = statistic.fKoef.Clone();
		delta.dKoef = statistic.dKoef.Clone();
		delta.singleFragMoney = statistic.singleFragMoney;
		delta.multyFragMoney = statistic.multyFragMoney;

		ZRWindowResult.Show(delta, task);
	}
}
