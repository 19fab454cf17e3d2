/*
 * Shows a vehicle's upgrade slots, with one toggle and one info entry per slot at the same index,
 * and lets upgrades be dragged into them. SetSlots takes the vehicle's slot list and redraws each
 * entry. Picking a slot's toggle records its index and opens the upgrade store, and OnDrop moves
 * the upgrade being dragged in ZRStaff into a slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ZRUpgradesInfo : MonoBehaviour
{
    public static ZRUpgradesInfo instance;
    public List<ZRUpgradeInfo> upgradesInfo = new List<ZRUpgradeInfo>();
    public List<ZRUpgradeSlot> slots = new List<ZRUpgradeSlot>();

    public int index;

    public Toggle[] toggles;


    void Start()
    {
        instance = this;
        for (int i = 0; i < upgradesInfo.Count; i++)
        {
            upgradesInfo[i].levelGroup.gameObject.SetActive(false);
        }
        // Collects only active toggles, and their order must match upgradesInfo and slots.
        toggles = GetComponentsInChildren<Toggle>();
    }

    public void SetUpgrade(int index)
    {
        // Ignores the callback from a toggle turning off.
        if (!toggles[index].isOn) return;

        this.index = index;
        Refresh();
    }

    public void Refresh()
    {
        if (index < 0 || index > upgradesInfo.Count - 1) return;

        ZRWindowUpgradesStore.instance.Show(true);
        
    }

    public void ShowWindow()
    {
        ZRUpgradeStaff upg = ZRStaff.GetUpgradeById(slots[index].upgId);
        if (upg == null) return;

        ZRWindowUpgrade.instance.Show(upg);

        // The bg object is shown only for a free upgrade.
        upgradesInfo[index].bg.gameObject.SetActive((upg.cost == 0));
    }

    public void SetSlots(List<ZRUpgradeSlot> slots)
    {
        // Keeps the same list object, so SetUpgrade calls in OnDrop change the vehicle's slots
        // directly. An empty list leaves the entries as they were.
        this.slots = slots;
        if (slots.Count == 0) return;
        for (int i = 0; i < upgradesInfo.Count; i++)
        {
            Refresh(i);
        }
    }

    public void CloseWindow()
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = false;
        }
        ZRWindowUpgrade.instance.Show(false);
        ZRWindowUpgradesStore.instance.Show(false);
    }

    public void BuyUpgrade()
    {
        if (index < 0 || index > slots.Count - 1) return;

        ZRUpgradeStaff upg = ZRStaff.GetUpgradeById(slots[index].upgId);
        if (upg.Buy())
        {
            Refresh();
        }
    }

    private void Refresh(int i)
    {
        // Entries beyond the slot count are hidden; an upgId of -1 marks an empty slot.
        toggles[i].gameObject.SetActive((i < slots.Count));

        if (!toggles[i].gameObject.activeSelf)
        {
            return;
        }

        upgradesInfo[i].empty.SetActive(slots[i].upgId == -1);
        upgradesInfo[i].image.gameObject.SetActive(slots[i].upgId != -1);
        upgradesInfo[i].levelGroup.gameObject.SetActive(slots[i].upgId != -1);

        if (slots[i].upgId == -1) return;

        ZRUpgradeStaff upg = ZRStaff.GetUpgradeById(slots[i].upgId);

        if (upg != null)
        {
            upgradesInfo[i].levelGroup.SetLevel(upg.expa.level);
            upgradesInfo[i].image.sprite = upg.icon;
        }
    }

    /// <summary>
    /// An upgrade may sit in only one slot, so any slot already holding the dragged id is emptied
    /// first. Dragging upgrade 7 from slot 0 to slot 2 empties slot 0 and then fills slot 2.
    /// </summary>
    public static void OnDrop(int slotId)
    {
        Debug.Log("OnDragOver");
        for (int i = 0; i < instance.slots.Count; i++)
        {
            if (instance.slots[i].upgId == ZRStaff.instance.dragUpgradeId)
            {
                instance.slots[i].SetUpgrade(-1);
                instance.Refresh(i);
            }
        }

        instance.slots[slotId].SetUpgrade(ZRStaff.instance.dragUpgradeId);
        instance.Refresh(slotId);
    }
}
