/*
 * Runs the in-app store through Unibill. Start initialises Unibiller and subscribes to completed
 * purchases, which are looked up by item id through ZRStaff and granted with Buy. Show(true)
 * builds one ZRStoreItem card per purchasable item under the slider and widens the slider to fit
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using Unibill;
using System.Collections.Generic;

public class ZRWindowStore : ZRWindow {
    public static ZRWindowStore instance;
    public List<ZRStoreItem> itemsStore = new List<ZRStoreItem>();
    public GameObject itemStorePrefab;
    public GameObject slider;

    void Start() {
        instance = this;
        Unibiller.Initialise(null);
        // Removing the handler before adding it keeps a single subscription.
        Unibiller.onPurchaseCompleteEvent -= OnPurchaseCompleteReaction;
        Unibiller.onPurchaseCompleteEvent += OnPurchaseCompleteReaction; 
        Show(false);
	}

    void OnDestroy() {
        Unibiller.onPurchaseCompleteEvent -= OnPurchaseCompleteReaction;
    }
	
	void OnPurchaseCompleteReaction(PurchaseEvent e) {
        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
        Debug.Log("Receipt: " + e.Receipt);
		OnComplete(ZRStaff.GetPurchasableItem(e.PurchasedItem.Id));
    }

    void OnComplete(ZRPurchasableItem item) {
        // An id that ZRStaff maps to no item is logged and ignored.
        if (item == null) {
            Debug.Log("item is null!");
            return;
        }
        item.Buy();
	}

    public override void Show(bool value) {
        if (value) {
            var items = Unibiller.AllPurchasableItems;
            // Cards are rebuilt whenever their count differs from the catalogue length;
            // unavailable items get no card, and each card receives its catalogue index.
            if (itemsStore.Count != items.Length) {
                for (int i = 0; i < itemsStore.Count; i++) {
                    Destroy(itemsStore[i].gameObject);
                }
                itemsStore.Clear();
                for (int i = 0; i < items.Length; i++) {
                    if (!items[i].AvailableToPurchase) {
                        continue;
                    }
                    GameObject item = (GameObject)Instantiate(itemStorePrefab);
                    item.transform.SetParent(slider.transform);
                    ZRStoreItem zrItem = item.GetComponent<ZRStoreItem>();
                    zrItem.Set(items[i], i);
                    itemsStore.Add(zrItem);
                }
            }
            // Slider width is 32 plus, per card, the first card's width plus 192; three 200-wide
            // cards give 32 + 3 * 392 = 1208.
            if (itemsStore.Count > 0) {               
                ((RectTransform)slider.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 32 + itemsStore.Count * (((RectTransform)itemsStore[0].transform).rect.width + 32 + 160));
            }
        }
        base.Show(value);
	}
}
