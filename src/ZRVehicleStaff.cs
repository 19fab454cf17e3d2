/*
 * A serializable vehicle shop item whose state, level and upgrade slots persist in PlayerPrefs
 * under keys built from its id. Init must run first: it loads those values, adjusts state for free
 * or maxed vehicles, and creates the slots. Upgrade only starts a level-up timer; LevelUp applies
 * the base upgrade and saves it. GetSettings adds the settings of each installed slot upgrade to
 * the base settings.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Random = UnityEngine.Random;

[System.Serializable]
public class ZRVehicleStaff : ZRItemStaff
{
	public int mainWeaponId;
	public int slotsCount;
	public List<ZRUpgradeSlot> slots = new List<ZRUpgradeSlot>();
	public int abilityInstalled;
	public int abilityId = -1;
	public int rent = 650;	
	
	public ZRVehicleStaff() {}
	
	public int GetTransportCost()
	{
		// Clamps the level to the last levelUps entry, so level 5 with 3 entries uses index 2.
		int i = Mathf.Min(expa.level, levelUps.Count - 1);
		return levelUps[i].transportCost;
	}
	public void Init()
	{
		expa.Init("Vehicle(" + id + ")_Expa", ZRItemType.Vehicle);
		state = (ZRItemState)PlayerPrefs.GetInt("Vehicle(" + id + ")_State", 0);	
		expa.level = PlayerPrefs.GetInt("Vehicle(" + id + ")_Level", 0);
		
		// Later checks override earlier ones: a zero cost marks the vehicle Bought, and a maxed
		// expa marks it Upgraded, whatever the stored state.
		if(expaCost == 0 && state == ZRItemState.Locked)
		{
			state = ZRItemState.Unlocked;
		}
		
		if(cost == 0)
		{
			state = ZRItemState.Bought;						
		}
		
		if(expa.maximum)
		{
			state = ZRItemState.Upgraded;
		}
		
		slotsCount = PlayerPrefs.GetInt("Vehicle(" + id + ")_Slots", 0);
		// Slots are appended to the existing list, so Init expects that list to start empty.
		for(int i = 0; i < slotsCount; i++)
		{
			slots.Add(new ZRUpgradeSlot(i));
		}
		
		for(int i = 0; i < slots.Count; i++)
		{
			slots[i].Init(id);
		}
	}
	
	public void BuySlot()
	{
		slotsCount++;
		// The new slot's index is the old count, so the third slot gets index 2.
		slots.Add(new ZRUpgradeSlot(slotsCount - 1));
		slots[slotsCount - 1].Init(id);
		PlayerPrefs.SetInt("Vehicle(" + id + ")_Slots", slotsCount);			
	}
	
	public override ZRSettings GetSettings()
	{
		ZRSettings settings = base.GetSettings();
		for(int i = 0; i < slots.Count; i++)
		{
			if(slots[i].upgId == -1) continue;
			ZRUpgradeStaff upg = ZRStaff.GetUpgradeById(slots[i].upgId);
			if(upg != null) settings.Concat(upg.GetSettings());
		}
		return settings.Clone();
	}
		
	public override void Unlock() 
	{ 
		base.Unlock();
		PlayerPrefs.SetInt("Vehicle(" + id + ")_State", (int)state);
	}

	public override void Buy()
	{
		base.Buy();
		PlayerPrefs.SetInt("Vehicle(" + id + ")_State", (int)state);		
	}
	
	public override void Upgrade(bool vehicle = false)
	{
		StartLevelUpTimer();
	}
	
	public void LevelUp()
	{
		base.Upgrade(true);
		Debug.Log(name + ": LevelUp");
		PlayerPrefs.SetInt("Vehicle(" + id + ")_Level", expa.level);
		PlayerPrefs.SetInt("Vehicle(" + id + ")_State", (int)state);
		ZRVehicleInfo.Refresh();
	}
	
	public void Save()
	{
		PlayerPrefs.SetInt("Vehicle(" + id + ")_State", (int)state);
		PlayerPrefs.SetInt("Vehicle(" + id + ")_Level", expa.level);
	}
}
