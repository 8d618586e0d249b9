// Stand-in for Google Play's in-app billing service (billing API version 3): the Play Store's side
// that an app binds to with the action com.android.vending.billing.InAppBillingService.BIND. It
// answers unpaid: billing is supported, it has no products and the user owns none, a purchase fails
// (item unavailable) with no buy intent, and there is nothing to consume. It signs nothing.
// BindService finds it under its bind action among the system services' makers.
using Android.OS;

namespace Com.Android.Vending.Billing
{
	public class InAppBillingService : Java.Lang.Object, IBinder
	{
		public const string BindAction = "com.android.vending.billing.InAppBillingService.BIND";

		const int ResultOk = 0;
		const int ResultBillingUnavailable = 3;
		const int ResultItemUnavailable = 4;
		const int ResultItemNotOwned = 8;
		const string ResponseCode = "RESPONSE_CODE";

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register ()
		{
			global::Android.Content.SystemServices.Makers [BindAction] = () => new InAppBillingService ();
		}

		public int IsBillingSupported (int apiVersion, string packageName, string type)
		{
			return apiVersion >= 3 && (type == "inapp" || type == "subs") ? ResultOk : ResultBillingUnavailable;
		}

		/// <summary>No product is for sale: no details.</summary>
		public Bundle GetSkuDetails (int apiVersion, string packageName, string type, Bundle skusBundle)
		{
			return Answer (ResultOk);
		}

		/// <summary>Nothing can be bought: the item is unavailable and there is no buy intent.</summary>
		public Bundle GetBuyIntent (int apiVersion, string packageName, string sku, string type, string developerPayload)
		{
			return Answer (ResultItemUnavailable);
		}

		/// <summary>The user owns nothing: no purchases.</summary>
		public Bundle GetPurchases (int apiVersion, string packageName, string type, string continuationToken)
		{
			return Answer (ResultOk);
		}

		public int ConsumePurchase (int apiVersion, string packageName, string purchaseToken)
		{
			return ResultItemNotOwned;
		}

		static Bundle Answer (int responseCode)
		{
			var bundle = new Bundle ();
			bundle.PutInt (ResponseCode, responseCode);
			return bundle;
		}
	}
}
