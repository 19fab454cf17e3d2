using UnityEngine;

/// <summary>
/// The shared battle object of a multiplayer room (prefab "System/StageController"): it receives
/// the clients' announcements, actions and destructions as RPCs.
/// </summary>
public class ZRStageController : Photon.MonoBehaviour
{
	public static ZRStageController instance;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	// RPC: a client has its vehicle and found the stage.
	public void Connected()
	{
		Debug.Log("StageController: player connected".SetFormating("color:cyan"));
		ZRConnector.UpdatePlayerList();
	}

	// RPC: replays another client's action on that vehicle's copy.
	public void Applied(int viewId, int action, int mode)
	{
		ZRNetworkSync sync = GetSync(viewId);
		if (sync == null) return;

		sync.Apply((ZRAction)action, (ZRActionMode)mode);
	}

	// RPC: kills the copy of a vehicle destroyed on another client, crediting the performer.
	public void Destroyed(int viewId, int performerViewId)
	{
		ZRNetworkSync sync = GetSync(viewId);
		if (sync == null) return;

		ZRVehicle vehicle = sync.GetComponent<ZRVehicle>();
		if (vehicle == null || vehicle.commonSettings == null || vehicle.commonSettings.destroyed) return;

		ZRNetworkSync performer = GetSync(performerViewId);
		vehicle.commonSettings.Death(performer != null ? performer.GetComponent<ZRVehicle>() : null);
	}

	/// <summary>
	/// Called on every death: a new stage of the room begins, and the player list (frags and
	/// deaths) is brought up to date. Nothing in single mode, which has no stage controller.
	/// </summary>
	public static void StartStage()
	{
		if (instance == null) return;

		Debug.Log("StageController: StartStage");
		ZRConnector.UpdatePlayerList();
	}

	private static ZRNetworkSync GetSync(int viewId)
	{
		ZRNetworkSync[] syncs = FindObjectsOfType<ZRNetworkSync>();
		for (int i = 0; i < syncs.Length; i++)
		{
			if (syncs[i].photonView != null && syncs[i].photonView.viewID == viewId) return syncs[i];
		}
		return null;
	}
}

public delegate void OnUpdatePlayerListHandler();
