// Stand-in for the OpenIAB (OnePF) billing plug-in: OpenIAB and OpenIAB_Android. No store is
// reached: init succeeds, the inventory holds only what a test added or bought, and a purchase
// fails as unpaid unless a test set SucceedNextPurchase. Results are raised at once through
// OpenIABEventManager's events.
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public static class OpenIAB
    {
        /// <summary>Response code of a purchase that was not paid.</summary>
        public const int PURCHASE_NOT_PAID = 1;

        private static readonly Inventory sInventory = new Inventory();

        /// <summary>Test entry point: the next purchaseProduct succeeds (then this resets to false).</summary>
        public static bool SucceedNextPurchase;

        /// <summary>Options given to the last init; null before.</summary>
        public static Options InitOptions { get; private set; }
        public static bool IsBound { get; private set; }

        /// <summary>Test entry point: the user already owns this sku (found by queryInventory).</summary>
        public static void AddOwnedPurchaseForTest(string sku)
        {
            sInventory.Add(new Purchase { Sku = sku, PurchaseState = 0, DeveloperPayload = string.Empty });
        }

        /// <summary>Test entry point: the skus owned now.</summary>
        public static List<string> OwnedSkus()
        {
            return sInventory.GetAllPurchases().ConvertAll(p => p.Sku);
        }

        /// <summary>Test entry point: forget all billing state and the event subscribers.</summary>
        public static void ResetForTest()
        {
            OpenIABEventManager.ClearForTest();
            sInventory.Clear();
            SucceedNextPurchase = false;
            InitOptions = null;
            IsBound = false;
        }

        public static void mapSku(string sku, string storeName, string storeSku)
        {
        }

        public static void init(Options options)
        {
            InitOptions = options;
            IsBound = true;
            Debug.Log("OpenIAB.init: billing supported");
            OpenIABEventManager.RaiseBillingSupported();
        }

        public static void queryInventory()
        {
            if (!IsBound)
            {
                OpenIABEventManager.RaiseQueryInventoryFailed("billing service not bound");
                return;
            }
            var copy = new Inventory();
            foreach (var p in sInventory.GetAllPurchases()) copy.Add(p);
            OpenIABEventManager.RaiseQueryInventorySucceeded(copy);
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (!IsBound || !SucceedNextPurchase)
            {
                Debug.Log("OpenIAB.purchaseProduct: " + sku + " not paid");
                OpenIABEventManager.RaisePurchaseFailed(PURCHASE_NOT_PAID, "Purchase not paid: " + sku);
                return;
            }
            SucceedNextPurchase = false;
            var purchase = new Purchase { Sku = sku, PurchaseState = 0, DeveloperPayload = developerPayload };
            sInventory.Add(purchase);
            Debug.Log("OpenIAB.purchaseProduct: " + sku + " paid");
            OpenIABEventManager.RaisePurchaseSucceeded(purchase);
        }

        public static void consumeProduct(Purchase purchase)
        {
            var owned = sInventory.GetAllPurchases().Find(p => p == purchase || (purchase != null && p.Sku == purchase.Sku));
            if (owned == null)
            {
                OpenIABEventManager.RaiseConsumeFailed("Item not owned: " + (purchase == null ? "null" : purchase.Sku));
                return;
            }
            sInventory.Remove(owned);
            OpenIABEventManager.RaiseConsumeSucceeded(purchase);
        }

        public static void unbindService()
        {
            IsBound = false;
        }
    }
}
