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
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static ShowResult? ready;
        static bool initialized;

        static Advertisement() { EngineHost.OnReset += () => { ready = null; initialized = false; allowPrecache = false; }; }

        public static bool isSupported { get { return true; } }
        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode) { initialized = true; }

        public static bool isReady() { return initialized && ready.HasValue; }

        // The ready ad is used up; with none ready, Failed.
        public static void Show(string zoneId, ShowOptions options)
        {
            var result = isReady() ? ready.Value : ShowResult.Failed;
            ready = null;
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }

        public static void SetReady(ShowResult result) { ready = result; }
    }
}

namespace Unibill
{
    public class PurchaseEvent
    {
        public readonly PurchasableItem PurchasedItem;
        public readonly string Receipt;
        public PurchaseEvent(PurchasableItem item, string receipt) { PurchasedItem = item; Receipt = receipt; }
    }
}

public class PurchasableItem
{
    public string Id, localizedTitle, localizedPriceString, isoCurrencySymbol;
    public bool AvailableToPurchase = true;
}

public static class Unibiller
{
    static readonly List<PurchasableItem> items = new List<PurchasableItem>();

    static Unibiller() { EngineHost.OnReset += () => { items.Clear(); onPurchaseCompleteEvent = null; }; }

    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

    public static PurchasableItem[] AllPurchasableItems { get { return items.ToArray(); } }

    // The game passes no items; the host gives them with SetItems.
    public static void Initialise(List<PurchasableItem> runtimeProducts) { }

    public static void initiatePurchase(PurchasableItem item, string developerPayload)
    {
        Debug.Log("Unibiller: purchase of " + (item == null ? "null" : item.Id) + " left unpaid");
    }

    // Host and test calls.
    public static void SetItems(params PurchasableItem[] list)
    {
        foreach (var i in list) if (!items.Contains(i)) items.Add(i);
    }

    public static void CompletePurchase(PurchasableItem item, string receipt = "test-receipt")
    {
        if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, receipt));
    }
}
