using UnityEngine;
using System.Collections.Generic;

public enum ZRItemState
{
	Locked,
	Unlocked,
	Bought,
	Upgraded
}

public enum ZRItemType
{
	Vehicle,
	Module,
	Upgrade
}

/// <summary>
/// What the hangar sells: unlocked with expa, bought with money, then levelled up. levelUps[i] is
/// the level-up worked on at level i: its settings and transport cost hold at that level, and
/// completing it takes the item to level i + 1.
/// </summary>
[System.Serializable]
public class ZRItemStaff
{
	public int id;
	public string name = "Item";
	public List<string> descriptions = new List<string>();
	public Sprite icon;
	public bool enabled = true;
	public ZRItemState state = ZRItemState.Locked;
	public int expaCost;
	public int cost;
	public ZRExpa expa = new ZRExpa();
	public List<ZRLevelUp> levelUps = new List<ZRLevelUp>();

	public virtual ZRSettings GetSettings()
	{
		return GetSettings(expa.level);
	}

	public virtual ZRSettings GetSettings(int level)
	{
		if (levelUps.Count == 0) return new ZRSettings();

		return levelUps[Mathf.Clamp(level, 0, levelUps.Count - 1)].settings.Clone();
	}

	public virtual void Unlock()
	{
		if (state == ZRItemState.Locked) state = ZRItemState.Unlocked;
	}

	public virtual void Buy()
	{
		if (state < ZRItemState.Bought) state = expa.maximum ? ZRItemState.Upgraded : ZRItemState.Bought;
	}

	/// <summary>
	/// Raises the level by one; for a vehicle the current level-up is completed first. The last
	/// level makes the item Upgraded.
	/// </summary>
	public virtual void Upgrade(bool vehicle = false)
	{
		if (!expa.maximum)
		{
			if (vehicle)
			{
				ZRLevelUp levelUp = GetCurrentLevel();
				if (levelUp != null) levelUp.Complete((ZRVehicleStaff)this);
			}
			expa.level++;
		}

		if (expa.maximum) state = ZRItemState.Upgraded;
	}

	public void StartLevelUpTimer()
	{
		ZRLevelUp levelUp = GetCurrentLevel();
		if (levelUp == null || levelUp.timer.started) return;
		levelUp.timer.Start();
	}

	/// <summary>
	/// The level-up for the current level (the last one past the end), its timer loaded from its
	/// own key; null when the item has no level-ups.
	/// </summary>
	public ZRLevelUp GetCurrentLevel()
	{
		if (levelUps.Count == 0) return null;

		int index = Mathf.Clamp(expa.level, 0, levelUps.Count - 1);
		ZRLevelUp levelUp = levelUps[index];
		if (levelUp.timer == null) levelUp.timer = new ZRTimer();

		string key = expa.type + "(" + id + ")_LevelUp(" + index + ")";
		if (levelUp.timer.key != key)
		{
			levelUp.timer.key = key;
			levelUp.timer.Init();
		}
		return levelUp;
	}

	public void ShowLevelUp()
	{
		ZRLevelUp levelUp = GetCurrentLevel();
		if (levelUp != null) ZRWindowLevelUp.Show(levelUp);
	}
}
