/*
 * Popup for one upgrade that fills the title, a random translated description, the cost and the
 * icon, and hides the buy button for free or fully upgraded items.
 */
using UnityEngine;
using UnityEngine.UI;


public class ZRWindowUpgrade : ZRWindow {
    public static ZRWindowUpgrade instance;
    public Image icon;
    public Text title;
    public Text description;
    public Text cost;
    public GameObject buy;
    public GameObject cancel;

	// Use this for initialization
	void Start () {
        instance = this;
        Show(false);
	}
	
    public void Show(ZRUpgradeStaff upgrade) {
        title.text = upgrade.name.Translate();
        description.text = upgrade.descriptions.RandomIndex().Translate();
        cost.text = upgrade.cost.ToString();
        icon.sprite = upgrade.icon;
        buy.gameObject.SetActive(upgrade.cost != 0 && !(upgrade.state == ZRItemState.Upgraded));
        RectTransform tr = (RectTransform)cancel.transform;
        // Cancel is centred at x 0 only for upgraded items; otherwise it moves 256 left to sit
        // beside buy, keeping its y.
        tr.anchoredPosition = new Vector2(upgrade.state == ZRItemState.Upgraded ? 0 : -256, tr.anchoredPosition.y);
        Show(true);
    }

    public override void Show(bool value) {
        base.Show(value);
    }
}
