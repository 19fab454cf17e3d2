using UnityEngine;

/// <summary>
/// The network side of a vehicle. The owner's shots go out through ZRConnector and come back on
/// the other clients' copies through Apply.
/// </summary>
public class ZRNetworkSync : Photon.MonoBehaviour
{
	public event OnActionHandler OnActionEvent = delegate{};
	public event OnAxisHandler OnAxisEvent = delegate{};

	// The vehicle's speed.
	public float magnitude;

	private ZRVehicle vehicle;

	void Start()
	{
		vehicle = GetComponent<ZRVehicle>();
		if (vehicle == null) return;

		// Nothing else subscribes a network vehicle's axis: the owner's follows its input, a remote
		// copy's follows the network.
		vehicle.Subscribe(!photonView.isMine);
	}

	void FixedUpdate()
	{
		if (rigidbody != null) magnitude = rigidbody.velocity.magnitude;
	}

	/// <summary>
	/// A local shot goes out with this vehicle's view id. A remote copy replaying a shot sends
	/// nothing back.
	/// </summary>
	public void OnActionReaction(ZRAction action, ZRActionMode mode)
	{
		if (!photonView.isMine) return;
		if (ZRConnector.instance == null || ZRConnector.instance.stageController == null) return;

		ZRConnector.OnActionReaction(photonView.viewID, action, mode);
	}

	// Replays a remote action on this copy's modules.
	public void Apply(ZRAction action, ZRActionMode mode)
	{
		OnActionEvent(action, mode);
	}
}
