// One purchase as the billing service reports it: its item type, the purchase data (JSON) with its
// signature, and what IabHelper and InAppPurchaseScreen read from it (the sku and the token that
// consumes it).
using System;

namespace FitnessBandAndroid
{
    public class Purchase
    {
        public Purchase (string itemType, string jsonPurchaseInfo, string signature)
        {
            ItemType = itemType;
            OriginalJson = jsonPurchaseInfo;
            Signature = signature;
            Org.Json.JSONObject o = new Org.Json.JSONObject (OriginalJson);
            Sku = o.OptString ("productId");
            Token = o.OptString ("token");
            if (string.IsNullOrEmpty (Token)) {
                Token = o.OptString ("purchaseToken");
            }
        }

        public string ItemType { get; private set; }
        public string Sku { get; private set; }
        public string Token { get; private set; }
        public string OriginalJson { get; private set; }
        public string Signature { get; private set; }

        public override string ToString ()
        {
            return "PurchaseInfo(type:" + ItemType + "): " + OriginalJson;
        }
    }
}
