// What the user owns and what the billing service sells, as IabHelper last queried it: purchases
// and sku details by sku. InAppPurchaseScreen keeps it up to date as it buys and consumes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FitnessBandAndroid
{
    public class Inventory
    {
        readonly Dictionary<string, SkuDetails> skuMap = new Dictionary<string, SkuDetails> ();
        readonly Dictionary<string, Purchase> purchaseMap = new Dictionary<string, Purchase> ();

        public bool HasPurchase (string sku)
        {
            return purchaseMap.ContainsKey (sku);
        }

        public Purchase Purchase (string sku)
        {
            Purchase p;
            return purchaseMap.TryGetValue (sku, out p) ? p : null;
        }

        public void AddPurchase (Purchase p)
        {
            purchaseMap [p.Sku] = p;
        }

        public void ErasePurchase (string sku)
        {
            purchaseMap.Remove (sku);
        }

        public void AddSkuDetails (SkuDetails d)
        {
            skuMap [d.Sku] = d;
        }

        public List<string> GetAllOwnedSkus (string itemType)
        {
            return purchaseMap.Values.Where (p => p.ItemType == itemType).Select (p => p.Sku).ToList ();
        }
    }
}
