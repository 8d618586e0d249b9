// What IabHelper tells the screen that uses it (InAppPurchaseScreen): the end of set-up, of an
// inventory query, of a purchase and of a consumption. The calls arrive on the UI thread.
using System;
using System.Collections.Generic;

namespace FitnessBandAndroid
{
    public interface IabHelperListener
    {
        void OnIabSetupFinished (IabResult result);
        void OnIabPurchaseFinished (IabResult result, Purchase p);
        void OnQueryInventoryFinished (IabResult result, Inventory inv);
        void OnConsumeFinished (Purchase p, IabResult result);
        void OnConsumeMultiFinished (List<Purchase> purchases, List<IabResult> results);
    }
}
