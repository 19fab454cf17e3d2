/*
 * Keeps its object active only for the listed task ids. On Start it reads the current task and, if
 * its id is listed, waits for that task to complete or fail, then deactivates the object when
 * deactivateOnEnd is set and unsubscribes; otherwise it deactivates itself at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRTaskReactor : MonoBehaviour
{
	private ZRTask task;

	public List<int> tasks = new List<int>();

	public bool deactivateOnEnd = true;

	void Start()
	{
		if (Init())
		{
			Subscribe();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	private bool Init()
	{
		if (ZRStaff.instance == null)
		{
			return false;
		}
		task = ZRStaff.GetTask();
		if (!tasks.Contains(task.id))
		{
			return false;
		}
		Debug.Log("Init TaskReactor", this);

		return true;
	}

	void OnDestroy()
	{
		UnSubscribe();
	}

	private void Subscribe()
	{
		if (task != null)
		{
			task.OnTaskStatusChangedEvent += OnTaskStatusChangedHandler;
		}
	}

	private void OnTaskStatusChangedHandler(ZRTaskStatus status)
	{
		switch (status)
		{
			case ZRTaskStatus.Complete:
			case ZRTaskStatus.Fail:
				Complete();
				break;
		}
	}

	private void UnSubscribe()
	{
		if (task != null)
		{
			task.OnTaskStatusChangedEvent -= OnTaskStatusChangedHandler;
		}
	}

	public void Complete()
	{
		if (deactivateOnEnd)
		{
			gameObject.SetActive(false);
		}
		UnSubscribe();
	}
}
