/*
 * Drag and drop for upgrades. A store tile starts a drag of its upgrade id only once that upgrade
 * is bought, moves the drag image during the drag, and clears the drag on drop or end. A slot
 * passes a drop to ZRUpgradesInfo along with its own index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ZRUIUpgradeSlot : MonoBehaviour, IDropHandler
{
    public int index = 0;

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log("OnDrop:");
        ZRUpgradesInfo.OnDrop(index);
    }
}

public class ZRUpgradeStore : MonoBehaviour,
IDropHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public UnityEngine.UI.Toggle toggle;
    public UnityEngine.UI.Image icon;
    public ZRLevelGroup levelGroup;
    public GameObject marker;

    public int id = -1;
    [System.NonSerialized]
    public ZRUpgradeStaff upgrade;

    private bool inited = false;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        // Init can run before Start, and this flag makes the setup happen only once.
        if (inited) return;
        inited = true;

        toggle = GetComponent<UnityEngine.UI.Toggle>();
        levelGroup = GetComponentInChildren<ZRLevelGroup>();

        // A negative id hides the tile and leaves upgrade null, so Refresh returns early.
        if (id >= 0)
            upgrade = ZRStaff.GetUpgradeById(id);
        else
            gameObject.SetActive(false);

        Refresh();
    }

    public bool Buy()
    {
        bool bought = upgrade.Buy();
        Refresh();
        return bought;
    }

    void Refresh()
    {
        if (upgrade == null)
            return;

        icon.sprite = upgrade.icon;
        marker.gameObject.SetActive(upgrade.state == ZRItemState.Bought);
        // The marker shows only in the Bought state, while the level row also stays visible for
        // any later state.
        levelGroup.gameObject.SetActive(upgrade.state >= ZRItemState.Bought);
        levelGroup.SetLevel(upgrade.expa.level);
    }

    public void Choose()
    {
        if (toggle.isOn)
            ZRWindowUpgradesStore.instance.Choose(id);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (upgrade.state >= ZRItemState.Bought)
			ZRStaff.SetDrag(id);
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (upgrade.state >= ZRItemState.Bought)
			ZRStaff.SetDrag(-1);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (upgrade.state >= ZRItemState.Bought)
        	ZRStaff.DragImageForCursor();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (upgrade.state >= ZRItemState.Bought)
			ZRStaff.SetDrag(-1);        
    }
}
