// Stand-ins for the ad service (UnityEngine.Advertisements) and the billing service (Unibill),
// written from what the game's scripts call. Ads: supported and initialised, no ad ready unless a
// test's own SetReady call makes one. Billing: lists the items it was given and answers every
// purchase unpaid; only a test's own CompletePurchase call completes one.
using System;
using System.Collections.Generic;
using UnityEngine;
using Unibill;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause { get; set; }
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static ShowResult? ready;

        static Advertisement() { EngineHost.OnReset += () => { ready = null; isInitialized = false; allowPrecache = false; }; }

        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode = false) { isInitialized = true; }

        public static bool isReady(string zoneId = null) { return isInitialized && ready.HasValue; }

        // Plays the ready ad (it is used up) and reports its result; with none ready, Failed.
        public static void Show(string zoneId = null, ShowOptions options = null)
        {
            var result = isReady(zoneId) ? ready.Value : ShowResult.Failed;
            ready = null;
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }

        // Test call: makes one ad ready that ends with the given result.
        public static void SetReady(ShowResult result) { ready = result; }
    }
}

namespace Unibill
{
    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem { get; private set; }
        public string Receipt { get; private set; }
        public PurchaseEvent(PurchasableItem item, string receipt) { PurchasedItem = item; Receipt = receipt; }
    }
}

public class PurchasableItem
{
    public string Id { get; set; }
    public string localizedTitle { get; set; }
    public string localizedPriceString { get; set; }
    public string isoCurrencySymbol { get; set; }
    public bool AvailableToPurchase { get; set; } = true;
}

public static class Unibiller
{
    static readonly List<PurchasableItem> items = new List<PurchasableItem>();

    static Unibiller() { EngineHost.OnReset += () => { items.Clear(); onPurchaseCompleteEvent = null; }; }

    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    public static PurchasableItem[] AllPurchasableItems { get { return items.ToArray(); } }

    // Items passed here join those the service lists.
    public static void Initialise(List<PurchasableItem> runtimeProducts = null)
    {
        if (runtimeProducts != null) SetItems(runtimeProducts.ToArray());
    }

    // No payment can be made here, so the purchase stays unpaid and nothing is raised.
    public static void initiatePurchase(PurchasableItem item, string developerPayload = "")
    {
        Debug.Log("Unibiller: purchase of " + (item == null ? "null" : item.Id) + " left unpaid");
    }

    // Host/test calls: the items the service lists, and a completed purchase.
    public static void SetItems(params PurchasableItem[] list)
    {
        foreach (var i in list) if (!items.Contains(i)) items.Add(i);
    }

    public static void CompletePurchase(PurchasableItem item, string receipt = "test-receipt")
    {
        if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, receipt));
    }
}
