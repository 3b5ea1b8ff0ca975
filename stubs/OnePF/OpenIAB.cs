// Stand-in for OpenIAB (OnePF in-app billing): billing is supported, nothing is owned and every purchase
// fails (unpaid). Results arrive on a later frame; the event fields are public so a test may raise one itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_SKIP, VERIFY_ONLY_KNOWN }

    public enum SearchStrategy { INSTALLER, BEST_FIT, INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public int discoveryTimeoutMs;
        public bool checkInventory;
        public int checkInventoryTimeoutMs;
        public OptionsVerifyMode verifyMode;
        public SearchStrategy storeSearchStrategy;
        public string[] availableStoreNames = new string[0];
        public string[] prefferedStoreNames = new string[0];
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public class Purchase
    {
        public string Sku { get; set; }
        public string DeveloperPayload { get; set; }
    }

    public class Inventory
    {
        readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

        public bool HasPurchase(string sku)
        {
            return purchases.ContainsKey(sku);
        }

        public Purchase GetPurchase(string sku)
        {
            Purchase p;
            return purchases.TryGetValue(sku, out p) ? p : null;
        }
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public static class OpenIABEventManager
    {
        public static Action billingSupportedEvent;
        public static Action<string> billingNotSupportedEvent;
        public static Action<Inventory> queryInventorySucceededEvent;
        public static Action<string> queryInventoryFailedEvent;
        public static Action<Purchase> purchaseSucceededEvent;
        public static Action<int, string> purchaseFailedEvent;
        public static Action<Purchase> consumePurchaseSucceededEvent;
        public static Action<string> consumePurchaseFailedEvent;
        public static Action<string> transactionRestoredEvent;
        public static Action restoreSucceededEvent;
        public static Action<string> restoreFailedEvent;
    }

    public static class OpenIAB
    {
        static readonly Dictionary<string, string> skus = new Dictionary<string, string>();
        static readonly List<Action> later = new List<Action>();

        static OpenIAB()
        {
            Engine.OnTweenUpdate += dt =>
            {
                var due = later.ToArray();
                later.Clear();
                foreach (var a in due)
                    a();
            };
            Engine.OnReset += () =>
            {
                skus.Clear();
                later.Clear();
            };
        }

        public static void mapSku(string sku, string storeName, string storeSku)
        {
            // storeName is ignored, so each sku keeps one store sku and the last call wins;
            // OpenIAB keeps a mapping per store.
            skus[sku] = storeSku;
        }

        /// <summary>
        /// The options are ignored: no store keys, verification or inventory check are used.
        /// </summary>
        public static void init(Options options)
        {
            Engine.Print("[billing] init");
            later.Add(() => OpenIABEventManager.billingSupportedEvent?.Invoke());
        }

        public static void queryInventory(string[] inAppSkus)
        {
            // The requested skus are ignored and the inventory is always empty.
            later.Add(() => OpenIABEventManager.queryInventorySucceededEvent?.Invoke(new Inventory()));
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            Engine.Print("[billing] purchase " + sku + ": not paid");
            later.Add(() => OpenIABEventManager.purchaseFailedEvent?.Invoke(1, "Purchase not paid: " + sku));
        }

        public static void consumeProduct(Purchase purchase)
        {
            Engine.Print("[billing] consume " + purchase.Sku);
            // Consuming always succeeds, whether or not the purchase was made.
            later.Add(() => OpenIABEventManager.consumePurchaseSucceededEvent?.Invoke(purchase));
        }
    }
}
