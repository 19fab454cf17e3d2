/*
 * Upgrade shop panel over the store entries found among its children at Start. Choose selects an
 * entry and shows its hint, Refresh fills the title, description, cost and button layout from that
 * entry's upgrade, and Buy refreshes after a successful purchase. Reopening the panel reselects
 * the last entry, and a darkness overlay is stretched over the parent while the panel is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowUpgradesStore : ZRWindow {
    public static ZRWindowUpgradesStore instance;
    public ZRUpgradeStore[] upgrades;
    private ZRUpgradeStore current;

    public GameObject darkness;
    public GameObject hint;

    public Text title;
    public Text description;
    public Text cost;

    public GameObject cancel;
    public GameObject buy;

    void Start() {
        instance = this;
        // Only active children are collected, in hierarchy order.
        upgrades = GetComponentsInChildren<ZRUpgradeStore>();
        Show(false);
    }

    public override void Show(bool value) {
        if (value) {
            // current.id is reused as an index into upgrades, so ids must match array positions;
            // with nothing chosen, -1 just hides the hint.
            Choose(current == null ? -1 : current.id);
        }
        base.Show(value);
        if (darkness != null) {
            darkness.gameObject.SetActive(value);
            RectTransform darknessRT = (RectTransform)darkness.transform;
            darknessRT.offsetMax = Vector2.zero;
            darknessRT.offsetMin = Vector2.zero;
        }
    }

    public void Choose(int index) {
        // A negative index hides the hint and leaves current unchanged.
        hint.SetActive(index >= 0);

        if (index >= 0)
        {
            current = upgrades[index];
            Refresh();
        }
    }

    void Refresh() {
        ZRUpgradeStaff us = current.upgrade;
        title.text = us.name.Translate();
        description.text = us.descriptions.RandomIndex().Translate();
        // A bought upgrade shows its next level's experience cost; any other state shows its
        // purchase cost.
        cost.text = us.state == ZRItemState.Bought ? us.GetNextLevelExpaCost().ToString() : us.cost.ToString();
        RectTransform tr = (RectTransform)cancel.transform;
        tr.anchoredPosition = new Vector2(us.state == ZRItemState.Upgraded ? 0 : -256, tr.anchoredPosition.y);
        buy.gameObject.SetActive(!(us.state == ZRItemState.Upgraded));
    }

    public void Buy() {
        if (current != null) {
            if (current.Buy()) {
                Refresh();
            }
        }
    }
}
