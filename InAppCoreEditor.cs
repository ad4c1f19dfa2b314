/*
 * Implements the InAppBase native hooks as empty methods, except that a purchase request calls
 * purchaseCompleteCallback at once. Purchase flows therefore complete without contacting any
 * store.
 */
using UnityEngine;

public abstract class InAppCoreEditor : InAppBase
{
    protected InAppCoreEditor()
    {
    }

    protected override void InitNative()
    {
    }

    protected override void RequestPurchaseNative(string name)
    {
		purchaseCompleteCallback(name);
    }

    protected override void RequestRestoreNative(bool auto = false)
    {
    }

    protected override void purchaseRestoreCallbackNative(string productId)
    {
    }

    protected override void retrieveInAppPricesNative()
    {
    }

    protected override void purchaseCompleteCallbackNative(string productId)
    {
    }

    protected override void purchaseCancelledCallbackNative(string productId)
    {
    }

    protected override void purchaseErrorCallbackNative(string productId)
    {
    }
}
