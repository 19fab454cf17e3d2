/*
 * Spawns enemy waves from this point once the game controller raises its load event. After a
 * random start delay of up to three seconds it walks the waves in order, waiting each wave's timer
 * between attempts and spawning one bot per successful attempt until the wave's count is used up.
 * In multiplayer it waits for a stage controller and only the master client spawns, using Photon
 * scene objects; in single mode prefabs come from Resources. Spawned bots join team 999 and are
 * parented under the game controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZRSpawn : MonoBehaviour
{
	public ZRPlayerMode playerMode = ZRPlayerMode.Single;

	public List<ZRWave> waves = new List<ZRWave>();

	/// <summary>
	/// Index of the wave being spawned; it only grows, so each wave runs once.
	/// </summary>
	private int wave = 0;

	void Start()
	{
		Subscribe();
	}

	private void OnLoad()
	{
		if (waves.Count == 0)
		{
			return;
		}
		playerMode = ZRGameController.instance.playerMode;
		StartCoroutine(SpawnRoutine());
	}

	private void Subscribe()
	{
		ZRGameController.OnLoadEvent += OnLoad;
		ZRGameController.OnVehicleChooseEvent += OnVehicleChooseReaction;
	}

	private void UnSubscribe()
	{
		ZRGameController.OnLoadEvent -= OnLoad;
		ZRGameController.OnVehicleChooseEvent -= OnVehicleChooseReaction;
	}

	void OnDisable()
	{
		UnSubscribe();
	}

	void OnDestroy()
	{
		UnSubscribe();
	}

	private ZRVehicle current;

	private void OnVehicleChooseReaction(ZRVehicle vehicle)
	{
		current = vehicle;
	}

	private IEnumerator SpawnRoutine()
	{
		if (playerMode == ZRPlayerMode.Multiplayer)
		{
			while (ZRStageController.instance == null)
			{
				yield return new WaitForSeconds(0.5f);
				if (playerMode == ZRPlayerMode.Single)
				{
					break;
				}
			}
			if (playerMode == ZRPlayerMode.Multiplayer)
			{
				if (!PhotonNetwork.isMasterClient)
				{
					yield break;
				}
			}
		}
		yield return new WaitForSeconds(Random.Range(0f, 3f));
		ZRVehicle veh = null;
		while (wave < waves.Count)
		{
			var currentWave = waves[wave];
			yield return new WaitForSeconds(currentWave.timer);
			// An attempt is skipped while the player is closer than checkDistance; a value of 0
			// turns the check off.
			if (currentWave.checkDistance > 0f && current != null)
			{
				if (Vector3.Distance(transform.position, current.transform.position) < currentWave.checkDistance)
				{
					continue;
				}
			}
			// With waitForDeath the previous bot from this spawner must be destroyed first; the
			// first spawn has no previous bot and goes ahead.
			if (currentWave.waitForDeath)
			{
				if (veh != null)
				{
					if (!veh.destroyed)
					{
						continue;
					}
				}
			}
			veh = Spawn(currentWave);
			veh.SetTeam(999);
			// The wave advances once its count is used up.
			currentWave.count.current--;
			if (currentWave.count <= 0f)
			{
				wave++;
			}
		}
	}

	private ZRVehicle Spawn(ZRWave currentWave)
	{
		GameObject go = null;
		Transform t = transform;
		// Wave points, when any are set, replace this spawner's own transform as a random spawn
		// location.
		if (currentWave.points.Count > 0)
		{
			t = currentWave.points.RandomIndex();
		}
		switch (playerMode)
		{
			case ZRPlayerMode.Single:
			go = (GameObject)Instantiate(Resources.Load("EnemiesSingle/" + currentWave.bot), t.position, t.rotation);
				break;
			case ZRPlayerMode.Multiplayer:
				go = PhotonNetwork.InstantiateSceneObject("Enemies/" + currentWave.bot, t.position, t.rotation, 0, null);
				break;
		}
		// A non-negative taskId marks the bot as a target of that task and keeps it active after
		// completion.
		if (currentWave.taskId >= 0)
		{
			var tt = go.AddComponent<ZRTaskTarget>();
			tt.taskId = currentWave.taskId;
			tt.title = "Испепелитель";
			tt.deactivateOnComplete = false;
		}
		go.transform.SetParent(ZRGameController.instance.transform);
		// When the task's followPlayer is set, the prefab needs a ZRAIMover and a player vehicle
		// must exist.
		if (ZRStaff.instance != null && ZRStaff.GetTask() != null && ZRStaff.GetTask().GetComplexity().followPlayer)
		{
			var ai = go.GetComponent<ZRAIMover>();
			ai.SetPlace(ZRGameController.GetController().transform);
		}
		return go.GetComponent<ZRVehicle>();
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawSphere(transform.position, 0.5f);
		// Red marks a spawner whose first wave is tied to a task.
		if (waves.Count > 0 && waves[0].taskId != -1)
		{
			Gizmos.color = Color.red;
		}
		Gizmos.DrawSphere(transform.position + Vector3.up * 4f, 3.75f);
		Gizmos.DrawLine(transform.position, transform.position + Vector3.up * 4f);
	}
}

[System.Serializable]
public class ZRWave
{
	public string bot = "Bot01";

	public ZRValue count = new ZRValue(4f);

	public int timer = 5;

	public bool waitForDeath = true;

	public float checkDistance = 30f;

	public int taskId = -1;
	
	public List<Transform> points = new List<Transform>();
}
