// The app's in-app billing helper over Google Play's billing service (IInAppBillingService, API
// version 3), used by InAppPurchaseScreen. It binds to the service, checks that billing is
// supported, queries what the user owns (and the sku details), runs a purchase through the
// service's buy intent and the activity result it comes back with, and consumes purchases. Each
// purchase must carry a signature that verifies with the app's public key (RSA, base64 X.509);
// with no key, no purchase is accepted. Results reach the IabHelperListener on the UI thread.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Com.Android.Vending.Billing;
using bellalio;

namespace FitnessBandAndroid
{
    /// <summary>
    /// The helper is itself the IServiceConnection handed to BindService, so Android calls
    /// OnServiceConnected and OnServiceDisconnected on it. setupDone gates every later service call
    /// and becomes true only after the in-app billing check passes.
    /// </summary>
    public class IabHelper : Java.Lang.Object, IServiceConnection
    {
        public const int BILLING_RESPONSE_RESULT_OK = 0;
        public const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;

        // IabHelper's own results, below zero so they never meet the service's.
        public const int IABHELPER_NOT_SET_UP = -1000;
        public const int IABHELPER_BAD_RESPONSE = -1002;
        public const int IABHELPER_VERIFICATION_FAILED = -1003;
        public const int IABHELPER_USER_CANCELLED = -1005;
        public const int IABHELPER_UNKNOWN_PURCHASE_RESPONSE = -1006;
        public const int IABHELPER_MISSING_TOKEN = -1007;

        public const string ITEM_TYPE_INAPP = "inapp";
        public const string ITEM_TYPE_SUBS = "subs";

        const int API_VERSION = 3;
        const string RESPONSE_CODE = "RESPONSE_CODE";
        const string RESPONSE_GET_SKU_DETAILS_LIST = "DETAILS_LIST";
        const string RESPONSE_BUY_INTENT = "BUY_INTENT";
        const string RESPONSE_INAPP_PURCHASE_DATA = "INAPP_PURCHASE_DATA";
        const string RESPONSE_INAPP_SIGNATURE = "INAPP_DATA_SIGNATURE";
        const string RESPONSE_INAPP_PURCHASE_DATA_LIST = "INAPP_PURCHASE_DATA_LIST";
        const string RESPONSE_INAPP_SIGNATURE_LIST = "INAPP_DATA_SIGNATURE_LIST";
        const string INAPP_CONTINUATION_TOKEN = "INAPP_CONTINUATION_TOKEN";
        const string GET_SKU_DETAILS_ITEM_LIST = "ITEM_ID_LIST";
        /// <summary>
        /// BindService resolves this intent action to the billing service.
        /// </summary>
        const string BIND_ACTION = "com.android.vending.billing.InAppBillingService.BIND";

        readonly Context context;
        readonly string signatureBase64;
        readonly IabHelperListener listener;
        IInAppBillingService service;
        bool setupDone;
        bool subscriptionsSupported;
        /// <summary>
        /// LaunchPurchaseFlow remembers this code so that HandleActivityResult can pick out its own
        /// result among the activity's results.
        /// </summary>
        int purchaseRequestCode;
        /// <summary>
        /// LaunchPurchaseFlow only ever sets this to inapp, and it is carried into the Purchase
        /// that HandleActivityResult builds.
        /// </summary>
        string purchasingItemType;

        public IabHelper (Context ctx, string base64PublicKey, IabHelperListener listener)
        {
            // The application context lives as long as the process, so the binding does not depend
            // on the caller's activity.
            context = ctx.ApplicationContext;
            signatureBase64 = base64PublicKey;
            this.listener = listener;
        }

        /// <summary>Binds to the billing service; OnIabSetupFinished tells how it went.</summary>
        public void StartSetup ()
        {
            // BindService returns false when nothing answers the action. Setup then fails at once
            // with BILLING_UNAVAILABLE (3), and OnServiceConnected never runs.
            if (!context.BindService (new Intent (BIND_ACTION), this, Bind.AutoCreate)) {
                listener.OnIabSetupFinished (new IabResult (BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE, "Billing service unavailable on device."));
            }
        }

        public void OnServiceConnected (ComponentName name, IBinder binder)
        {
            // AsInterface gives a proxy only when the binder is the in-process
            // InAppBillingService; for any other binder it gives null.
            service = IInAppBillingServiceStub.AsInterface (binder);
            // In-app support is required: any non-zero response ends setup with that code and
            // leaves setupDone false.
            int response = service.IsBillingSupported (API_VERSION, context.PackageName, ITEM_TYPE_INAPP);
            if (response != BILLING_RESPONSE_RESULT_OK) {
                listener.OnIabSetupFinished (new IabResult (response, "Error checking for billing v3 support."));
                return;
            }
            // Subscription support is optional; it only decides whether QueryInventory also asks
            // about subs.
            subscriptionsSupported = service.IsBillingSupported (API_VERSION, context.PackageName, ITEM_TYPE_SUBS) == BILLING_RESPONSE_RESULT_OK;
            // setupDone is set before the listener hears of success, so the listener can start a
            // query from inside OnIabSetupFinished.
            setupDone = true;
            listener.OnIabSetupFinished (new IabResult (BILLING_RESPONSE_RESULT_OK, "Setup successful."));
        }

        public void OnServiceDisconnected (ComponentName name)
        {
            // Every call then reports NOT_SET_UP until OnServiceConnected runs again and repeats
            // the checks.
            service = null;
            setupDone = false;
        }

        /// <summary>Asks the service for the item's buy intent and starts it; the outcome comes back
        /// through the activity's OnActivityResult into HandleActivityResult.</summary>
        public void LaunchPurchaseFlow (Activity act, string sku, int requestCode)
        {
            if (!setupDone) {
                listener.OnIabPurchaseFinished (new IabResult (IABHELPER_NOT_SET_UP, "IAB helper is not set up."), null);
                return;
            }
            // The developer payload is empty and the type is always inapp, so this method never
            // starts a subscription purchase.
            Bundle buyIntentBundle = service.GetBuyIntent (API_VERSION, context.PackageName, sku, ITEM_TYPE_INAPP, string.Empty);
            // A bundle that has no RESPONSE_CODE counts as OK.
            int response = GetResponseCode (buyIntentBundle);
            if (response != BILLING_RESPONSE_RESULT_OK) {
                Logger.L ("IabHelper", "Unable to buy item " + sku + ", response: " + response);
                listener.OnIabPurchaseFinished (new IabResult (response, "Unable to buy item"), null);
                return;
            }
            PendingIntent pendingIntent = (PendingIntent)buyIntentBundle.GetParcelable (RESPONSE_BUY_INTENT);
            // The request code and type are saved before the flow starts, because
            // HandleActivityResult matches and builds on them.
            purchaseRequestCode = requestCode;
            purchasingItemType = ITEM_TYPE_INAPP;
            act.StartIntentSenderForResult (pendingIntent.IntentSender, requestCode, new Intent (), 0, 0, 0);
        }

        /// <summary>Takes the result of the purchase flow started by LaunchPurchaseFlow; false when
        /// the request code is not the purchase's.</summary>
        public bool HandleActivityResult (int requestCode, Result resultCode, Intent data)
        {
            // Any other request code belongs to another caller, and false tells the activity to
            // handle it itself.
            if (requestCode != purchaseRequestCode) {
                return false;
            }
            if (data == null) {
                listener.OnIabPurchaseFinished (new IabResult (IABHELPER_BAD_RESPONSE, "Null data in IAB result"), null);
                return true;
            }
            // A missing RESPONSE_CODE extra reads as OK (0).
            int responseCode = data.GetIntExtra (RESPONSE_CODE, BILLING_RESPONSE_RESULT_OK);
            string purchaseData = data.GetStringExtra (RESPONSE_INAPP_PURCHASE_DATA);
            string dataSignature = data.GetStringExtra (RESPONSE_INAPP_SIGNATURE);

            // Outcomes: Ok with code 0 goes on to verification. Ok with a non-zero code is passed
            // on with that same code. Canceled becomes USER_CANCELLED (-1005), and any other
            // result becomes UNKNOWN_PURCHASE_RESPONSE (-1006).
            if (resultCode == Result.Ok && responseCode == BILLING_RESPONSE_RESULT_OK) {
                if (purchaseData == null || dataSignature == null) {
                    listener.OnIabPurchaseFinished (new IabResult (IABHELPER_BAD_RESPONSE, "IAB returned null purchaseData or dataSignature"), null);
                    return true;
                }
                // The Purchase is built before the check so that its Sku can be named in the
                // failure message. A purchase that fails verification never reaches the listener.
                Purchase purchase = new Purchase (purchasingItemType, purchaseData, dataSignature);
                if (!VerifyPurchase (purchaseData, dataSignature)) {
                    listener.OnIabPurchaseFinished (new IabResult (IABHELPER_VERIFICATION_FAILED, "Signature verification failed for sku " + purchase.Sku), null);
                    return true;
                }
                listener.OnIabPurchaseFinished (new IabResult (BILLING_RESPONSE_RESULT_OK, "Success"), purchase);
            }
            else if (resultCode == Result.Ok) {
                listener.OnIabPurchaseFinished (new IabResult (responseCode, "Problem purchasing item."), null);
            }
            else if (resultCode == Result.Canceled) {
                listener.OnIabPurchaseFinished (new IabResult (IABHELPER_USER_CANCELLED, "User canceled."), null);
            }
            else {
                listener.OnIabPurchaseFinished (new IabResult (IABHELPER_UNKNOWN_PURCHASE_RESPONSE, "Unknown purchase response."), null);
            }
            return true;
        }

        /// <summary>What the user owns (and, when asked, the details of those skus and of
        /// moreItemSkus / moreSubsSkus); null when the query fails.</summary>
        public Inventory QueryInventory (bool querySkuDetails, List<string> moreItemSkus, List<string> moreSubsSkus)
        {
            Inventory inv;
            IabResult result = QueryInventory (querySkuDetails, moreItemSkus, moreSubsSkus, out inv);
            // A failure is only logged, so the caller gets null and no result code.
            if (result.IsFailure) {
                Logger.L ("IabHelper", result.ToString ());
            }
            return inv;
        }

        /// <summary>QueryInventory on a worker thread; OnQueryInventoryFinished gets the outcome.</summary>
        public void QueryInventoryAsync (bool querySkuDetails)
        {
            // new Handler() binds to the calling thread's Looper, so this must be called from a
            // thread that has one (the UI thread), and the result is posted back to that thread.
            Handler handler = new Handler ();
            // The blocking service calls run on a thread-pool thread rather than the caller's.
            Task.Run (() => {
                Inventory inv;
                IabResult result = QueryInventory (querySkuDetails, null, null, out inv);
                handler.Post (() => listener.OnQueryInventoryFinished (result, inv));
            });
        }

        /// <summary>Consumes the purchase on a worker thread; OnConsumeFinished gets the outcome.</summary>
        public void ConsumeAsync (Purchase purchase)
        {
            Handler handler = new Handler ();
            Task.Run (() => {
                IabResult result;
                if (!setupDone) {
                    result = new IabResult (IABHELPER_NOT_SET_UP, "IAB helper is not set up.");
                }
                else if (string.IsNullOrEmpty (purchase.Token)) {
                    result = new IabResult (IABHELPER_MISSING_TOKEN, "PurchaseInfo is missing token for sku: " + purchase.Sku);
                }
                else {
                    // This blocks the worker thread until the service replies; any non-zero
                    // response is passed on as the result code.
                    int response = service.ConsumePurchase (API_VERSION, context.PackageName, purchase.Token);
                    result = response == BILLING_RESPONSE_RESULT_OK
                        ? new IabResult (response, "Successful consume of sku " + purchase.Sku)
                        : new IabResult (response, "Error consuming sku " + purchase.Sku);
                }
                handler.Post (() => listener.OnConsumeFinished (purchase, result));
            });
        }

        IabResult QueryInventory (bool querySkuDetails, List<string> moreItemSkus, List<string> moreSubsSkus, out Inventory inv)
        {
            // inv is cleared first, so every early return leaves it null.
            inv = null;
            if (!setupDone) {
                return new IabResult (IABHELPER_NOT_SET_UP, "IAB helper is not set up.");
            }
            Inventory result = new Inventory ();
            // Owned items come first because QuerySkuDetails builds its sku list from them.
            int response = QueryPurchases (result, ITEM_TYPE_INAPP);
            if (response != BILLING_RESPONSE_RESULT_OK) {
                return new IabResult (response, "Error refreshing inventory (querying owned items).");
            }
            if (querySkuDetails) {
                response = QuerySkuDetails (ITEM_TYPE_INAPP, result, moreItemSkus);
                if (response != BILLING_RESPONSE_RESULT_OK) {
                    return new IabResult (response, "Error refreshing inventory (querying prices of items).");
                }
            }
            // When subscriptions are unsupported they are skipped entirely, and an inventory of
            // in-app items alone still counts as success.
            if (subscriptionsSupported) {
                response = QueryPurchases (result, ITEM_TYPE_SUBS);
                if (response != BILLING_RESPONSE_RESULT_OK) {
                    return new IabResult (response, "Error refreshing inventory (querying owned subscriptions).");
                }
                if (querySkuDetails) {
                    response = QuerySkuDetails (ITEM_TYPE_SUBS, result, moreSubsSkus);
                    if (response != BILLING_RESPONSE_RESULT_OK) {
                        return new IabResult (response, "Error refreshing inventory (querying prices of subscriptions).");
                    }
                }
            }
            // inv is assigned only here, so a caller never receives a partly filled inventory.
            inv = result;
            return new IabResult (BILLING_RESPONSE_RESULT_OK, "Inventory refresh successful.");
        }

        /// <summary>Adds the owned items of the type, page by page; a purchase whose signature does
        /// not verify is left out and the query ends as failed verification.</summary>
        int QueryPurchases (Inventory inv, string itemType)
        {
            bool verificationFailed = false;
            // Starts with a null token, which asks for the first page; each page's token asks for
            // the next one, and a null or empty token ends the loop.
            string continueToken = null;
            do {
                Bundle ownedItems = service.GetPurchases (API_VERSION, context.PackageName, itemType, continueToken);
                int response = GetResponseCode (ownedItems);
                // A failing page returns at once. The purchases added from earlier pages then go
                // nowhere, because QueryInventory discards the inventory on any failure.
                if (response != BILLING_RESPONSE_RESULT_OK) {
                    return response;
                }
                IList<string> purchaseDataList = ownedItems.GetStringArrayList (RESPONSE_INAPP_PURCHASE_DATA_LIST) ?? new List<string> ();
                IList<string> signatureList = ownedItems.GetStringArrayList (RESPONSE_INAPP_SIGNATURE_LIST) ?? new List<string> ();
                for (int i = 0; i < purchaseDataList.Count; i++) {
                    // When the two lists differ in length, a purchase with no signature at its
                    // index gets null, which fails verification.
                    string signature = i < signatureList.Count ? signatureList [i] : null;
                    if (VerifyPurchase (purchaseDataList [i], signature)) {
                        inv.AddPurchase (new Purchase (itemType, purchaseDataList [i], signature));
                    }
                    else {
                        // A failed check does not stop paging: the remaining purchases are still
                        // added, but the method then returns -1003, which makes the whole
                        // inventory query fail.
                        verificationFailed = true;
                    }
                }
                continueToken = ownedItems.GetString (INAPP_CONTINUATION_TOKEN);
            } while (!string.IsNullOrEmpty (continueToken));
            return verificationFailed ? IABHELPER_VERIFICATION_FAILED : BILLING_RESPONSE_RESULT_OK;
        }

        int QuerySkuDetails (string itemType, Inventory inv, List<string> moreSkus)
        {
            // Starts from the owned skus of the type and adds moreSkus without repeats; owned [a]
            // plus more [a, b] gives [a, b].
            List<string> skuList = inv.GetAllOwnedSkus (itemType);
            if (moreSkus != null) {
                foreach (string sku in moreSkus) {
                    if (!skuList.Contains (sku)) {
                        skuList.Add (sku);
                    }
                }
            }
            // With no skus there is nothing to ask for, so no request is sent and the result is
            // success.
            if (skuList.Count == 0) {
                return BILLING_RESPONSE_RESULT_OK;
            }
            Bundle querySkus = new Bundle ();
            querySkus.PutStringArrayList (GET_SKU_DETAILS_ITEM_LIST, skuList);
            Bundle skuDetails = service.GetSkuDetails (API_VERSION, context.PackageName, itemType, querySkus);
            int response = GetResponseCode (skuDetails);
            if (response != BILLING_RESPONSE_RESULT_OK) {
                return response;
            }
            // A reply with no details list adds nothing and still counts as success.
            foreach (string json in skuDetails.GetStringArrayList (RESPONSE_GET_SKU_DETAILS_LIST) ?? new List<string> ()) {
                inv.AddSkuDetails (new SkuDetails (itemType, json));
            }
            return BILLING_RESPONSE_RESULT_OK;
        }

        static int GetResponseCode (Bundle b)
        {
            // A bundle without RESPONSE_CODE counts as OK (0).
            return b.GetInt (RESPONSE_CODE, BILLING_RESPONSE_RESULT_OK);
        }

        /// <summary>True when the signature is the app key's RSA (SHA-1) signature of the data. No
        /// key, data or signature: false.</summary>
        bool VerifyPurchase (string signedData, string signature)
        {
            // This check runs before any decoding, so empty inputs never reach the RSA code.
            if (string.IsNullOrEmpty (signatureBase64) || string.IsNullOrEmpty (signedData) || string.IsNullOrEmpty (signature)) {
                Logger.L ("IabHelper", "Purchase verification failed: missing data.");
                return false;
            }
            try {
                using (RSA rsa = RSA.Create ()) {
                    // The key must be a base64 DER SubjectPublicKeyInfo. Bad base64 throws
                    // FormatException and bad DER throws CryptographicException, and both end as
                    // false below.
                    rsa.ImportSubjectPublicKeyInfo (Convert.FromBase64String (signatureBase64), out _);
                    // The signature must cover the UTF-8 bytes of the exact purchase JSON string,
                    // so re-serialized JSON would not verify.
                    return rsa.VerifyData (Encoding.UTF8.GetBytes (signedData), Convert.FromBase64String (signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
                }
            }
            catch (FormatException) {
                return false;
            }
            catch (CryptographicException) {
                return false;
            }
        }
    }
}
