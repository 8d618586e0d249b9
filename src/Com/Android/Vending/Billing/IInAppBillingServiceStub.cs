// The binding's other half for IInAppBillingService: turns the binder that the billing service
// hands over when IabHelper binds to it into the service's interface. Here the billing service is
// the Android stand-in's InAppBillingService, living in this process, so each call goes straight
// to it with no parcel in between.
using System;
using Android.OS;

namespace Com.Android.Vending.Billing
{
    public static class IInAppBillingServiceStub
    {
        public static IInAppBillingService AsInterface (IBinder obj)
        {
            var service = obj as InAppBillingService;
            return service == null ? null : new Proxy (service);
        }

        class Proxy : Java.Lang.Object, IInAppBillingService
        {
            readonly InAppBillingService remote;

            public Proxy (InAppBillingService remote)
            {
                this.remote = remote;
            }

            public IBinder AsBinder ()
            {
                return remote;
            }

            public int IsBillingSupported (int apiVersion, string packageName, string type)
            {
                return remote.IsBillingSupported (apiVersion, packageName, type);
            }

            public Bundle GetSkuDetails (int apiVersion, string packageName, string type, Bundle skusBundle)
            {
                return remote.GetSkuDetails (apiVersion, packageName, type, skusBundle);
            }

            public Bundle GetBuyIntent (int apiVersion, string packageName, string sku, string type, string developerPayload)
            {
                return remote.GetBuyIntent (apiVersion, packageName, sku, type, developerPayload);
            }

            public Bundle GetPurchases (int apiVersion, string packageName, string type, string continuationToken)
            {
                return remote.GetPurchases (apiVersion, packageName, type, continuationToken);
            }

            public int ConsumePurchase (int apiVersion, string packageName, string purchaseToken)
            {
                return remote.ConsumePurchase (apiVersion, packageName, purchaseToken);
            }
        }
    }
}
