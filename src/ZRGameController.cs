/*
 * Central scene controller reached through a static instance. Load reads the stored play mode,
 * creates the single or multiplayer setup and the statistic object if absent, gathers respawn
 * points, then raises OnLoadEvent. Static helpers pick respawn points from the per-team tables
 * held by ZRConnector or ZRSingle depending on mode, register the player's vehicle and other
 * vehicles, and forward battle-end and vehicle-death notifications. Explosion hands blast data to
 * each ZRCommonSettings inside the blast radius.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRGameController : MonoBehaviour
{
	public static ZRGameController instance;

	/// <summary>
	/// Events initialised with an empty delegate can be raised without a null check; the two below
	/// start null, so their raisers check first.
	/// </summary>
	public static event OnVehicleStatusHandler OnVehicleInstantiatedEvent = delegate{};
	public static event OnVehicleStatusHandler OnVehicleChooseEvent = delegate{};
	public static event OnLoadHandler OnLoadEvent = delegate{};
	public static event OnBattleEndedHandler OnBattleEndedEvent;
	public static event OnVehicleDeathHandler OnVehicleDestroyedEvent;

	public ZRVehicle controller;

	public GameObject single;
	public GameObject multiplayer;

	public GameObject singleBonuses;
	public GameObject multiplayerBonuses;

	public ZRNetRespawn[] resps;

	public float respawnTime = 7f;
	public float hellTime = 3f;

	public int lives = 5;

	public Color laserStartColor = Color.red;
	public Color laserEndColor = Color.red;
	public Color hpBarEnemy = Color.red;
	public Color hpBarAlly = Color.green;
	public Color hpBarBot = Color.yellow;

	public float laserStartWidth = 0.2f;
	public float laserEndWidth = 0.2f;

	public Material laserMaterial;

	public ZRPlayerMode playerMode = ZRPlayerMode.Multiplayer;

	private Dictionary<int, List<ZRNetRespawn>> respsD = new Dictionary<int, List<ZRNetRespawn>>();

	public List<ZRCommonSettings> allTargets = new List<ZRCommonSettings>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Load needs Awake to have set instance first.
	/// </summary>
	public static void Load()
	{
		instance.Loading();
	}

	private void Loading()
	{
		if (FindObjectOfType<ZRStatistic>() == null)
		{
			Instantiate((GameObject)Resources.Load("System/Statistic"));
		}
		// The stored mode (Single by default) is cast straight to ZRPlayerMode; single mode always
		// instantiates, multiplayer only when no connector exists yet.
		playerMode = (ZRPlayerMode)PlayerPrefs.GetInt("Mode", (int)ZRPlayerMode.Single);
		switch (playerMode)
		{
			case ZRPlayerMode.Multiplayer:
				if (FindObjectOfType<ZRConnector>() == null)
				{
					Instantiate(multiplayer);
				}
				break;
			case ZRPlayerMode.Single:
				Instantiate(single);
				break;
		}
		// Gathered after the mode setup is instantiated, so respawn points inside it can be found
		// too.
		resps = FindObjectsOfType<ZRNetRespawn>();
		Debug.Log((name + " Awake").SetFormating("color:cyan"));

		// Spawners start their wave routines from this event.
		OnLoadEvent();
	}

	void OnDestroy()
	{
		if (FindObjectOfType<ZRConnector>() != null)
		{
			Destroy(FindObjectOfType<ZRConnector>());
		}
	}

	/// <summary>
	/// Linear search for the team's spawn point nearest to pos; with points 3 and 5 units away the
	/// 3-unit one wins. The team key must exist in the table and its list must be non-empty, or the
	/// lookup or resps[0] throws.
	/// </summary>
	public static ZRNetRespawn GetNearRespawn(int team, Vector3 pos)
	{
		List<ZRNetRespawn> resps = instance.playerMode == ZRPlayerMode.Multiplayer ? ZRConnector.instance.respsD[team] : ZRSingle.instance.respsD[team];
		ZRNetRespawn res = resps[0];
		float dis = Vector3.Distance(res.transform.position, pos);
		for (int i = 1; i < resps.Count; i++)
		{
			float ndis = Vector3.Distance(resps[i].transform.position, pos);
			if (ndis < dis)
			{
				res = resps[i];
				dis = ndis;
			}
		}
		return res;
	}

	public static ZRNetRespawn GetRespawn(int team)
	{
		// In single mode the team argument is ignored and the -1 list is used.
		List<ZRNetRespawn> resps = instance.playerMode == ZRPlayerMode.Multiplayer ? ZRConnector.instance.respsD[team] : ZRSingle.instance.respsD[-1];
		return resps.RandomIndex();
	}

	/// <summary>
	/// Marks the vehicle as player-controlled, stores it for GetController and tints its arrow with
	/// the ally colour before notifying listeners.
	/// </summary>
	public static void SetController(ZRVehicle controller)
	{
		controller.playerControlled = true;
		instance.controller = controller;
		if(controller.arrow != null)
		{
			controller.arrow.renderer.material.color = instance.hpBarAlly;
		}
		OnVehicleChooseEvent(instance.controller);
	}

	public static ZRVehicle GetController()
	{
		return instance.controller;
	}

	public static void EndBattle()
	{
		if (OnBattleEndedEvent != null)
		{
			OnBattleEndedEvent();
		}
	}

	/// <summary>
	/// allTargets keeps each vehicle's settings object once; a repeat call skips the add and the
	/// arrow tint but still raises the event.
	/// </summary>
	public static void VehicleInstantiated(ZRVehicle vehicle)
	{
		if (!instance.allTargets.Contains(vehicle.commonSettings))
		{
			instance.allTargets.Add(vehicle.commonSettings);
			if (vehicle.arrow != null)
			{
				// AI vehicles get the bot colour, others the enemy colour.
				vehicle.arrow.renderer.material.color = vehicle.ai ? instance.hpBarBot : instance.hpBarEnemy;
			}
		}
		OnVehicleInstantiatedEvent(vehicle);
	}

	public static void VehicleDestroyed(ZRVehicle vehicle, ZRVehicle performer)
	{
		if (OnVehicleDestroyedEvent != null)
		{
			OnVehicleDestroyedEvent(vehicle, performer);
		}
	}

	public static void Explosion(Vector3 point, ZRSettings settings, ZRVehicle performer, int buffId = -1)
	{
		Debug.Log("Explosion! " + settings[ZRSetting.Scope].current);
		// The radius is the Scope setting's current value; colliders without ZRCommonSettings are
		// skipped below.
		Collider[] colls = Physics.OverlapSphere(point, settings[ZRSetting.Scope].current);
		for (int i = 0; i < colls.Length; i++)
		{
			ZRCommonSettings common = colls[i].GetComponent<ZRCommonSettings>();
			if(common == null){ continue; }
			common.OnExplosionReaction(settings, performer, buffId);
		}
	}

	void Update()
	{

	}
}

public delegate void OnVehicleStatusHandler(ZRVehicle vehicle);

public delegate void OnLoadHandler();

public delegate void OnBattleEndedHandler();

public delegate void OnVehicleDeathHandler(ZRVehicle vehicle, ZRVehicle performer);
