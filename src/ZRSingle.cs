/*
 * Runs a single-player stage. On Start it groups respawn points by team, spawns the chosen vehicle
 * at a random team -1 point and makes it the controlled one, and takes the stage length from the
 * current task when one exists. It then counts down once per second on the Timer text until the
 * battle ends and level 0 loads; ending a task cuts the remaining time to six seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ZRSingle : MonoBehaviour
{
	public static ZRSingle instance;

	private JNVehicle vehicle;

	public ZRNetRespawn[] resps;

	public Dictionary<int, List<ZRNetRespawn>> respsD = new Dictionary<int, List<ZRNetRespawn>>();

	void Start()
	{
		instance = this;
		if (timer == null)
		{
			timer = GameObject.Find("Timer").GetComponent<Text>();
		}
		resps = FindObjectsOfType<ZRNetRespawn>();
		for (int i = 0; i < resps.Length; i++)
		{
			if (!respsD.ContainsKey(resps[i].team))
			{
				respsD.Add(resps[i].team, new List<ZRNetRespawn>());
			}
			respsD[resps[i].team].Add(resps[i]);
		}
		Init();
		StartCoroutine(StageTimer());
		ZRTaskVisualizer.OnTaskEnd += OnTaskEndReaction;
	}

	void OnDestroy()
	{
		ZRTaskVisualizer.OnTaskEnd -= OnTaskEndReaction;
	}

	public float stageTimer = 60f;

	private float startStageTimer = 60f;

	private IEnumerator StageTimer()
	{
		// stageTimer drops by one each second; from 65 it shows 1:04, then 1:03, and from 5 down
		// the text turns red and beeps.
		while (stageTimer > 0)
		{
			yield return new WaitForSeconds(1);
			stageTimer--;
			if (stageTimer <= 0)
			{
				EndGame();
				stageTimer = 0f;
				break;
			}
			if (timer != null)
			{
				int minutes = (int)stageTimer / 60;
				int seconds = (int)stageTimer % 60;
				// The stage's starting length is credited to the player's Time statistic once,
				// when five seconds remain.
				if ((int)stageTimer == 5)
				{
					ZRGameController.GetController().commonSettings.statistic.AdditionParameter(ZRStatisticParam.Time, startStageTimer);
				}
				if (stageTimer <= 5f)
				{
					timer.color = Color.red;
					ZRSounds.PlaySelf("Beep");
				}
				var tVal = minutes.ToString() + ":" + (seconds < 10 ? "0" : string.Empty) + seconds.ToString();
				if (timer.text != tVal)
				{
					timer.text = tVal;
				}
			}
		}
	}

	public Text timer;

	private void OnTaskEndReaction()
	{
		// Only shortens: a timer already at or under six is left as is.
		if (stageTimer > 6f)
		{
			stageTimer = 6f;
		}
	}

	private void EndGame()
	{
		ZRGameController.EndBattle();
		Application.LoadLevel(0);
	}

	private void Init()
	{
		// The stored integer maps to a JNVehicle, whose name picks the prefab under
		// VehiclesSingle.
		vehicle = (JNVehicle)PlayerPrefs.GetInt("Vehicle", 0);
		CreateVehicle();
		if (ZRStaff.instance != null && ZRStaff.GetTask() != null)
		{
			stageTimer = ZRStaff.GetTask().time;
			startStageTimer = stageTimer;
		}
	}

	private void CreateVehicle()
	{
		ZRNetRespawn resp = respsD[-1].RandomIndex();
		var go = (GameObject)Instantiate(Resources.Load("VehiclesSingle/" + vehicle.ToString()),
			resp.transform.position,
			resp.transform.rotation);
		var vh = go.GetComponent<ZRVehicle>();
		vh.Subscribe(false);
		ZRCamera.SetTarget(go.transform);
		ZRGameController.SetController(vh);
	}
}
