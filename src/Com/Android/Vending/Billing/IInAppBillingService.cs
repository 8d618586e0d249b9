/*
 * Declares a binder contract that combines IInterface, IJavaObject and IDisposable. Each of its
 * five calls takes an API version and a package name first, and returns either an int or an
 * Android Bundle.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Android.OS;

namespace Com.Android.Vending.Billing
{
    public interface IInAppBillingService : IInterface, IJavaObject, IDisposable
    {
        int IsBillingSupported(int apiVersion, string packageName, string type);
        Bundle GetSkuDetails(int apiVersion, string packageName, string type, Bundle skusBundle);
        Bundle GetBuyIntent(int apiVersion, string packageName, string sku, string type, string developerPayload);
        Bundle GetPurchases(int apiVersion, string packageName, string type, string continuationToken);
        int ConsumePurchase(int apiVersion, string packageName, string purchaseToken);
    }
}
