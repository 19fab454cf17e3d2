/*
 * Shows one store product with its localized title and price. It adds the icon and value from the
 * matching ZRPurchasableItem when one exists, and Buy starts the purchase.
 */
using UnityEngine;

public class ZRStoreItem : MonoBehaviour
{
    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Image icon;
    public UnityEngine.UI.Text price;
    public UnityEngine.UI.Text currency;
    public UnityEngine.UI.Text money;

    PurchasableItem item;

    public void Set(PurchasableItem item, int index)
    {
        this.item = item;
        title.text = item.localizedTitle;
        price.text = item.localizedPriceString;
        currency.text = item.isoCurrencySymbol;       

        ZRPurchasableItem purchasable = ZRStaff.GetPurchasableItem(item.Id);
        if (purchasable != null)
        {
            icon.sprite = purchasable.icon;
            money.text = purchasable.value.ToString();
        }

        RectTransform rect = transform as RectTransform;
        // Items sit in a row with 192 units of spacing beyond their width, so at width 200, index
        // 1 starts at x = 424.
        rect.anchoredPosition = new Vector2(32 + index * (rect.rect.width + 32 + 160), 0);
        rect.localScale = Vector3.one;
    }

    public void Buy()
    {
        Unibiller.initiatePurchase(item, string.Empty);
    }
}
