// Stand-in for the OpenIAB (OnePF) billing plug-in: OpenIABEventManager, the component whose static
// events report billing results. The stand-in OpenIAB raises them directly (synchronously).
using System;
using OnePF;
using UnityEngine;

/// <summary>
/// Static events that report billing results; each internal Raise method invokes one event with its
/// arguments and does nothing when it has no subscribers, and ClearForTest sets every event back to
/// null.
/// </summary>
public class OpenIABEventManager : MonoBehaviour
{
#pragma warning disable 0067, 0414 // restore events: the Google store flow never restores transactions; billing is always supported
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<Inventory> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;
    public static event Action<Purchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;
    public static event Action<string> transactionRestoredEvent;
    public static event Action restoreSucceededEvent;
    public static event Action<string> restoreFailedEvent;
#pragma warning restore 0067, 0414

    /// <summary>Drops every subscriber, as a new program start has none.</summary>
    internal static void ClearForTest()
    {
        billingSupportedEvent = null; billingNotSupportedEvent = null;
        queryInventorySucceededEvent = null; queryInventoryFailedEvent = null;
        purchaseSucceededEvent = null; purchaseFailedEvent = null;
        consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null;
        transactionRestoredEvent = null; restoreSucceededEvent = null; restoreFailedEvent = null;
    }

    internal static void RaiseBillingSupported() { billingSupportedEvent?.Invoke(); }
    internal static void RaiseQueryInventorySucceeded(Inventory inventory) { queryInventorySucceededEvent?.Invoke(inventory); }
    internal static void RaiseQueryInventoryFailed(string error) { queryInventoryFailedEvent?.Invoke(error); }
    internal static void RaisePurchaseSucceeded(Purchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
    internal static void RaisePurchaseFailed(int code, string error) { purchaseFailedEvent?.Invoke(code, error); }
    internal static void RaiseConsumeSucceeded(Purchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
    internal static void RaiseConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}
