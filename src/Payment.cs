/*
 * Wraps OpenIAB in-app billing for the Google store. Initialize maps each product id to an
 * identical SKU, registers the market key and starts OpenIAB, while Awake has already attached
 * handlers to OpenIABEventManager's static events and OnDestroy detaches them and unbinds the
 * service. When billing is supported the inventory is queried and each purchase in the owned state
 * is consumed. A successful purchase is passed to OnPurchaseSucceded and then consumed, and a
 * failed one is forwarded to OnPurchaseFailed; the remaining handlers only log, to
 * TemplateMarket.OutMessage and the Unity console.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;



public class Payment : MonoBehaviour 
{
	/// <summary>
	/// Purchase state compared in QueryInventorySucceededHandler; purchases in this state are
	/// consumed when the inventory arrives.
	/// </summary>
	private const int PRODUCT_IS_OWNED = 0;
    /// <summary>
    /// Set in Initialize; each call to Initialize creates another GameObject.
    /// </summary>
    private GameObject mEventManger;

	#region Properties
	/// <summary>
	/// Raised from PurchaseSuccededHandler just before the purchase is consumed.
	/// </summary>
	public event Action<OnePF.Purchase> OnPurchaseSucceded;
    /// <summary>
    /// Raised from PurchaseFailedHandler with the store's error code and message.
    /// </summary>
    public event Action<int, string> OnPurchaseFailed;
	#endregion
	
	#region Public methods
	/// <summary>
	/// productIds is walked twice, once to log and once to map, so it must yield the same ids both
	/// times.
	/// </summary>
	public void Initialize(string marketKey, IEnumerable<string> productIds)
	{
		Debug.LogFormat("Payment.Initialize: marketKey={0}", marketKey);

		foreach(string productId in productIds)
		{
			Debug.LogFormat("Payment.Initialize: productId={0}", productId);
		}

        mEventManger = new GameObject(typeof(OpenIABEventManager).ToString(), typeof(OpenIABEventManager));
        if(mEventManger == null)
        {
            Debug.LogError("Payment.Initialize - not possible to create OpenIABEventManager");
        }

		OnePF.Options options = new OnePF.Options();
		
		foreach (string productId in productIds)
		{
			// Each id is mapped to an identical SKU for the Google store, so the ids passed in
			// must be the store SKUs themselves.
			OnePF.OpenIAB.mapSku(productId, OnePF.OpenIAB_Android.STORE_GOOGLE, productId);
		}
		
		// The key is registered only for the Google store, the same store the SKUs are mapped for.
		options.storeKeys.Add(OnePF.OpenIAB_Android.STORE_GOOGLE, marketKey);
		options.verifyMode = OnePF.OptionsVerifyMode.VERIFY_EVERYTHING;
		options.storeSearchStrategy = OnePF.SearchStrategy.INSTALLER_THEN_BEST_FIT;
		
		// The outcome comes back through billingSupportedEvent or billingNotSupportedEvent.
		OnePF.OpenIAB.init (options);
    }
	
	public void BuyProduct(string productId)
	{
		// Starts the purchase with an empty second argument; the result arrives in
		// PurchaseSuccededHandler or PurchaseFailedHandler.
		OnePF.OpenIAB.purchaseProduct(productId, string.Empty);
	}
	#endregion
	
	#region MonoBehaviour cycle
	private void Awake()
	{
		OpenIABEventManager.billingSupportedEvent += BillingSupportedHandler;
		OpenIABEventManager.billingNotSupportedEvent += BillingNotSupportedHandler;
		
		OpenIABEventManager.queryInventorySucceededEvent += QueryInventorySucceededHandler;
		OpenIABEventManager.queryInventoryFailedEvent += QueryInventoryFailedHandler;
		
		OpenIABEventManager.purchaseSucceededEvent += PurchaseSuccededHandler;
		OpenIABEventManager.purchaseFailedEvent += PurchaseFailedHandler;
		
		OpenIABEventManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededHandler;
		OpenIABEventManager.consumePurchaseFailedEvent += ConsumePurchaseFailedHandler;
		
		OpenIABEventManager.transactionRestoredEvent += TransactionRestoredHandler;
		OpenIABEventManager.restoreSucceededEvent += RestoreSucceededHandler;
		OpenIABEventManager.restoreFailedEvent += RestoreFailedHandler;
	}
	
	/// <summary>
	/// Removes every handler Awake added, since static events would otherwise keep calling into
	/// this destroyed component, then unbinds the billing service.
	/// </summary>
	private void OnDestroy()
	{
		OpenIABEventManager.billingSupportedEvent -= BillingSupportedHandler;
		OpenIABEventManager.billingNotSupportedEvent -= BillingNotSupportedHandler;
		
		OpenIABEventManager.queryInventorySucceededEvent -= QueryInventorySucceededHandler;
		OpenIABEventManager.queryInventoryFailedEvent -= QueryInventoryFailedHandler;
		
		OpenIABEventManager.purchaseSucceededEvent -= PurchaseSuccededHandler;
		OpenIABEventManager.purchaseFailedEvent -= PurchaseFailedHandler;
		
		OpenIABEventManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededHandler;
		OpenIABEventManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedHandler;
		
		OpenIABEventManager.transactionRestoredEvent -= TransactionRestoredHandler;
		OpenIABEventManager.restoreSucceededEvent -= RestoreSucceededHandler;
		OpenIABEventManager.restoreFailedEvent -= RestoreFailedHandler;
		
		OnePF.OpenIAB.unbindService();
	}
	#endregion

	#region OpenIABEventManager event handlers
	private void BillingSupportedHandler ()
	{
		TemplateMarket.OutMessage("Payment.BillingSupportedHandler");
		Debug.Log("Payment.BillingSupportedHandler");
		
		// Inventory is queried only once billing is confirmed; results go to the QueryInventory
		// handlers.
		OnePF.OpenIAB.queryInventory();
	}
	
	private void BillingNotSupportedHandler (string error)
	{
		TemplateMarket.OutMessage("Payment.BillingNotSupportedHandler: " + error);
		Debug.Log("Payment.BillingNotSupportedHandler: " + error);
	}
	
	private void QueryInventorySucceededHandler (OnePF.Inventory inventory)
	{
		TemplateMarket.OutMessage("Payment.QueryInventorySucceededHandler");
		Debug.Log("Payment.QueryInventorySucceededHandler");
		
		// Consumes each purchase whose state equals PRODUCT_IS_OWNED with one consumeProduct call
		// apiece; ToList snapshots the matches before the calls start, and an empty inventory
		// consumes nothing.
		inventory.GetAllPurchases().Where(purchase => purchase.PurchaseState == PRODUCT_IS_OWNED).ToList().ForEach(purchase => OnePF.OpenIAB.consumeProduct(purchase));
	}
	
	private void QueryInventoryFailedHandler (string error)
	{
		TemplateMarket.OutMessage("Payment.QueryInventoryFailedHandler: " + error);
		Debug.Log("Payment.QueryInventoryFailedHandler: " + error);
	}
	
	private void PurchaseSuccededHandler (OnePF.Purchase purchase)
	{
		TemplateMarket.OutMessage("Payment.PurchaseSuccededHandler");
		Debug.Log("Payment.PurchaseSuccededHandler");
		
		// The null check skips raising when nothing is subscribed; the purchase is consumed either
		// way.
		if (OnPurchaseSucceded != null)
		{
			OnPurchaseSucceded(purchase);
		}

		// Consuming after notifying lets the same product be bought again; the outcome reaches the
		// Consume handlers, which only log.
		OnePF.OpenIAB.consumeProduct(purchase);
	}
	
	private void PurchaseFailedHandler (int errorCode, string error)
	{
		TemplateMarket.OutMessage("Payment.PurchaseFailedHandler: " + error);
		Debug.Log("Payment.PurchaseFailedHandler: " + error);

        if (OnPurchaseFailed != null)
        {
            OnPurchaseFailed(errorCode, error);
        }
	}

	private void ConsumePurchaseSucceededHandler (OnePF.Purchase purchase)
	{
		TemplateMarket.OutMessage("Payment.ConsumePurchaseSucceededHandler: " + purchase.ToString());
		Debug.Log("Payment.ConsumePurchaseSucceededHandler: " + purchase.ToString());
	}
	
	private void ConsumePurchaseFailedHandler (string error)
	{
		TemplateMarket.OutMessage("Payment.ConsumePurchaseFailedHandler: " + error);
		Debug.Log("Payment.ConsumePurchaseFailedHandler: " + error);
	}

	private void TransactionRestoredHandler (string sku)
	{
		TemplateMarket.OutMessage("Payment.TransactionRestoredHandler: " + sku);
		Debug.Log("Payment.TransactionRestoredHandler: " + sku);
	}
	
	private void RestoreSucceededHandler ()
	{
		TemplateMarket.OutMessage("Payment.RestoreSucceededHandler");
		Debug.Log("Payment.RestoreSucceededHandler");
	}
	
	private void RestoreFailedHandler (string error)
	{
		TemplateMarket.OutMessage("Payment.RestoreFailedHandler");
		Debug.Log("Payment.RestoreFailedHandler");
	}
	#endregion
}
