/*
 * Runs a test screen for in-app billing built on IabHelper, with this activity as both host and
 * listener. OnCreate starts the helper's setup. Once setup finishes, an inventory query is
 * started, and OnQueryInventoryFinished stores the returned inventory in inv and sets iabSetup.
 * Every button checks iabSetup first, so purchases, consumes and queries wait for that callback.
 * Purchase and consume callbacks then keep the shared inv in step by adding or erasing entries.
 * SkuDetails parses a product's JSON into string properties.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using bellalio;


namespace FitnessBandAndroid
{
    [Activity (Label = "InAppPurchaseScreen")]			
	public class InAppPurchaseScreen : Activity, IabHelperListener
    {
        #region Fields

        /// <summary>
        /// These four are Google Play's reserved static-response product IDs: purchased, canceled,
        /// refunded and item-unavailable. Buying one returns a canned result without a real product
        /// being set up.
        /// </summary>
        public static readonly string IAB_TEST_PURCHASE = "android.test.purchased";
        public static readonly string IAB_TEST_CANCELED = "android.test.canceled";
        public static readonly string IAB_TEST_REFUNDED = "android.test.refunded";
        public static readonly string IAB_TEST_ITEM_UNAVAILABLE = "android.test.item_unavailable";

        /// <summary>
        /// Created once in OnCreate; OnActivityResult returns early while it is null.
        /// </summary>
        private IabHelper iabHelper;
        /// <summary>
        /// Becomes true only in OnQueryInventoryFinished, not at setup end, so inv has been
        /// assigned before any button can use it.
        /// </summary>
        private bool iabSetup;
        /// <summary>
        /// Replaced whole by each inventory query and changed in place by the purchase and consume
        /// callbacks.
        /// </summary>
        private Inventory inv;

        #endregion

        #region Methods

        protected override void OnCreate (Bundle bundle)
        {		
            base.OnCreate (bundle);
            SetContentView (Resource.Layout.InAppPurchase);

            // Setup is only started here. Until the inventory callback sets iabSetup, every button
            // below just shows a toast.
            iabHelper = new IabHelper(this, string.Empty, this);
            iabHelper.StartSetup();

            Button purchaseTestButton = FindViewById<Button>(Resource.Id.purchaseTestButton);
            purchaseTestButton.Click += delegate {
                if (iabSetup) {
                    iabHelper.LaunchPurchaseFlow(this, IAB_TEST_PURCHASE, 0);
                }
                else {
                    Toast.MakeText(this, "iabHelper is not setup yet", ToastLength.Short).Show();
                }
            };

            Button consumeTestButton = FindViewById<Button>(Resource.Id.consumeTestButton);
            consumeTestButton.Click += delegate {
                if (iabSetup) {
                    // A consume is sent only if the current inventory holds the test purchase.
                    // Otherwise the toast reports it missing, for example after it was already
                    // consumed and erased.
                    if (inv.HasPurchase(IAB_TEST_PURCHASE)) {
                        iabHelper.ConsumeAsync(inv.Purchase(IAB_TEST_PURCHASE));
                        return;
                    }

                    Toast.MakeText(this, "purchase is null", ToastLength.Short).Show();
                }
                else {
                    Toast.MakeText(this, "iabHelper is not setup yet", ToastLength.Short).Show();
                }
            };			

            Button cancelTestButton = FindViewById<Button>(Resource.Id.cancelTestButton);
            cancelTestButton.Click += delegate {
                if (iabSetup) {
                    iabHelper.LaunchPurchaseFlow(this, IAB_TEST_CANCELED, 0);
                }
                else {
                    Toast.MakeText(this, "iabHelper is not setup yet", ToastLength.Short).Show();
                }
            };

            Button refundTestButton = FindViewById<Button>(Resource.Id.refundTestButton);
            refundTestButton.Click += delegate {
                if (iabSetup) {
                    iabHelper.LaunchPurchaseFlow(this, IAB_TEST_REFUNDED, 0);
                }
                else {
                    Toast.MakeText(this, "iabHelper is not setup yet", ToastLength.Short).Show();
                }
            };			

            Button unavailableTestButton = FindViewById<Button>(Resource.Id.unavailableTestButton);
            unavailableTestButton.Click += delegate {
                if (iabSetup) {
                    iabHelper.LaunchPurchaseFlow(this, IAB_TEST_ITEM_UNAVAILABLE, 0);
                }
                else {
                    Toast.MakeText(this, "iabHelper is not setup yet", ToastLength.Short).Show();
                }
            };			

            Button queryButton = FindViewById<Button>(Resource.Id.queryEvents);
            queryButton.Click += delegate {
                if (iabSetup) {
                    // Asks for the test SKU as an extra item. The returned inventory overwrites
                    // the one stored by the async query.
                    List<string> moreItems = new List<string>();
                    moreItems.Add(IAB_TEST_PURCHASE);

                    inv = iabHelper.QueryInventory(false, moreItems, null);
                }
                else {
                    Toast.MakeText(this, "iabHelper is not setup yet", ToastLength.Short).Show();
                }
            };						
        }

        protected override void OnActivityResult (int requestCode, Android.App.Result resultCode, Intent data)
        {
            Logger.L("InAppPurchases", "onActivityResult(" + requestCode + "," + resultCode + "," + data);
            
            // Pass on the activity result to the helper for handling		
            if (iabHelper == null) {
                return;
            }

            // Not handled, so handle it ourselves (here's where you'd
            // perform any handling of activity results not related to in-app
            // billing...
            if (iabHelper.HandleActivityResult(requestCode, resultCode, data)) {
                Logger.L("InAppPurchases", "onActivityResult handled by IABUtil.");
            }
            else {
                // Results that the helper does not recognise go to the default Activity handling.
                base.OnActivityResult (requestCode, resultCode, data);
            }
        }

        #endregion

        #region IabHelperListener

        #region IabHelperListener implementation

        public void OnIabSetupFinished (IabResult result)
        {
            Logger.L("InAppPurchases", result.ToString());
            Toast.MakeText(this, "IabHelper Setup\nresult: " + result, ToastLength.Short).Show();
            // The inventory is fetched right after setup. Its callback, not this one, sets
            // iabSetup.
            iabHelper.QueryInventoryAsync(true);

        }

        public void OnIabPurchaseFinished (IabResult result, Purchase p)
        {
           Toast.MakeText(this, "Purchased Item\nresult: " + result + "\n" + p, ToastLength.Short).Show();

            // A failed or canceled flow can report no purchase, and then inv is left as it was.
            if (p != null) {
                inv.AddPurchase(p);
            }
        }

        public void OnQueryInventoryFinished (IabResult result, Inventory inv)
        {
            Toast.MakeText(this, "Inventory Queried\nresult: " + result, ToastLength.Short).Show();
            this.inv = inv;
            // Ordering matters: inv is assigned before the flag, so the buttons never see the flag
            // without an inventory.
            iabSetup = true;
                        
            Logger.L("InAppPurchases", result.ToString());
        }

        public void OnConsumeFinished (Purchase p, IabResult result)
        {
            Toast.MakeText(this, "Consumed One Item\nresult: " + result + "\n" + p, ToastLength.Long).Show();
            // Erasing by SKU lets the consume button report a missing purchase until it is bought
            // again.
            inv.ErasePurchase(p.Sku);
        }

        public void OnConsumeMultiFinished (List<Purchase> purchases, List<IabResult> results)
        {
            // Purchases and results are read in pairs by index, so results must have at least as
            // many entries as purchases.
            for (int i = 0; i < purchases.Count; i++) {
                Toast.MakeText(this, "Consumed Multiple Items\nresult: " + results[i] + "\n" + purchases[i], ToastLength.Long).Show();
                inv.ErasePurchase(purchases[i].Sku);
            }
        }

        #endregion

        #endregion
    }

    public class SkuDetails {
        public SkuDetails() {}

        /// <summary>
        /// Defaults the item type to the helper's in-app type.
        /// </summary>
        public SkuDetails(string jsonSkuDetails) : this(IabHelper.ITEM_TYPE_INAPP, jsonSkuDetails) {

        }

        public SkuDetails(string itemType, string jsonSkuDetails) {
            this.ItemType = itemType;
            this.Json = jsonSkuDetails;
            // OptString gives an empty string for any missing key, so absent fields become ""
            // rather than null.
            Org.Json.JSONObject o = new Org.Json.JSONObject(this.Json);
            Sku = o.OptString("productId");
            Type = o.OptString("type");
            Price = o.OptString("price");
            Title = o.OptString("title");
            Desc = o.OptString("description");
        }
        public string ItemType {get; set;}
        public string Sku {get; set;}
        public string Type {get; set;}
        public string Price {get; set;}
        public string Title {get; set;}
        public string Desc {get; set;}
        public string Json { get; set; }

        public override string ToString() {
            return "SkuDetails: " + this.Json;
        }
    }
}
