using UnityEngine;

/// <summary>
/// One upgrade slot of a vehicle; upgId -1 is empty. Stored per vehicle and slot index.
/// </summary>
[System.Serializable]
public class ZRUpgradeSlot
{
	public int index;
	public int upgId = -1;
	private int vehicleId = -1;

	public ZRUpgradeSlot() {}

	public ZRUpgradeSlot(int index)
	{
		this.index = index;
	}

	public void Init(int vehicleId)
	{
		this.vehicleId = vehicleId;
		upgId = PlayerPrefs.GetInt(key, -1);
	}

	public void SetUpgrade(int id)
	{
		upgId = id;
		PlayerPrefs.SetInt(key, upgId);
	}

	string key
	{
		get { return "Vehicle(" + vehicleId + ")_Slot(" + index + ")"; }
	}
}
