using UnityEngine;

/// <summary>
/// An upgrade for a vehicle's slot: bought with money, then levelled with expa.
/// </summary>
[System.Serializable]
public class ZRUpgradeStaff : ZRItemStaff
{
	public void Init()
	{
		expa.Init("Upgrade(" + id + ")_Expa", ZRItemType.Upgrade);
		state = (ZRItemState)PlayerPrefs.GetInt("Upgrade(" + id + ")_State", (int)state);
		expa.level = PlayerPrefs.GetInt("Upgrade(" + id + ")_Level", expa.level);

		if (cost == 0 && state < ZRItemState.Bought) state = ZRItemState.Bought;
		if (expa.maximum && state >= ZRItemState.Bought) state = ZRItemState.Upgraded;
	}

	/// <summary>
	/// Pays money while not bought, then the next level's expa; false when refused or already at
	/// the last level.
	/// </summary>
	public new bool Buy()
	{
		switch (state)
		{
			case ZRItemState.Locked:
			case ZRItemState.Unlocked:
				if (!ZRPlayer.ChangeValue(ZRUserParam.Money, -cost)) return false;
				base.Buy();
				break;

			case ZRItemState.Bought:
				if (!ZRPlayer.ChangeValue(ZRUserParam.Expa, -GetNextLevelExpaCost())) return false;
				Upgrade(false);
				break;

			default: return false;
		}

		PlayerPrefs.SetInt("Upgrade(" + id + ")_State", (int)state);
		PlayerPrefs.SetInt("Upgrade(" + id + ")_Level", expa.level);
		return true;
	}

	public int GetNextLevelExpaCost()
	{
		if (expa.maximum || expa.level >= expa.costTable.Count) return 0;
		return expa.costTable[expa.level];
	}
}
