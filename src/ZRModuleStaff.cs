using UnityEngine;

/// <summary>
/// A weapon or ability in the catalogue: it gains experience in battle and levels up when the
/// experience reaches the next level's cost.
/// </summary>
[System.Serializable]
public class ZRModuleStaff : ZRItemStaff
{
	public void Init()
	{
		expa.Init("Module(" + id + ")_Expa", ZRItemType.Module);
		expa.level = PlayerPrefs.GetInt("Module(" + id + ")_Level", expa.level);
		if (expa.maximum) state = ZRItemState.Upgraded;
	}

	public void ChangeExpa(int delta)
	{
		expa.Add(delta);
		while (!expa.maximum && expa.level < expa.costTable.Count && expa.value >= expa.costTable[expa.level])
		{
			expa.Add(-expa.costTable[expa.level]);
			LevelUp();
		}
	}

	public void LevelUp()
	{
		Upgrade(false);
		Debug.Log(name + ": LevelUp " + expa.level);
		PlayerPrefs.SetInt("Module(" + id + ")_Level", expa.level);
	}
}
