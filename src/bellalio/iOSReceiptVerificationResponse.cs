using System.Collections.Generic;

namespace bellalio
{
    /// <summary>
    /// 	iTunes Receipt Verification Codes
    ///
    ///	21000 The App Store could not read the JSON object you provided.

    ///	21002 The data in the receipt-data property was malformed.

    ///	21003 The receipt could not be authenticated.

    ///	21004 The shared secret you provided does not match the shared secret on file for your account.

    ///	21005 The receipt server is not currently available.

    ///	21006 This receipt is valid but the subscription has expired. When this status code is returned to your server, the receipt data is also decoded and returned as part of the response.

    ///		Only returned for iOS 6 style transaction receipts for auto-renewable subscriptions.

    ///	21007 This receipt is a sandbox receipt, but it was sent to the production service for verification.

    /// 21008 This receipt is a production receipt, but it was sent to the sandbox service for verification.

    /// </summary>
    public class iOSReceiptVerificationResponse : BaseResponse
    {
        public iOSReceiptVerificationResponse()
        {
        }

        public enum StatusCode
        {
            VALID = 0,
            UNREADABLE = 21000,
            MALFORMED = 21002,
            UNAUTHENTICATED = 21003,
            SHARED_SECRET_MISMATCH = 21004,
            SERVER_UNAVAILABLE = 21005,
            EXPIRED = 21006,
            MISMATCH_TEST = 21007,
            MISMATCH_PRODUCTION = 21008
        }

        public StatusCode status { get; set; }
        public string environment { get; set; }
        public Receipt receipt { get; set; }
        public List<LatestReceiptInfo> latest_receipt_info { get; set; }
        public string latest_receipt { get; set; }
    }

    public class Receipt
    {
        public Receipt()
        {
        }

        public string receipt_type { get; set; }
        public int adam_id { get; set; }
        public int app_item_id { get; set; }
        public string bundle_id { get; set; }
        public string application_version { get; set; }
        public int download_id { get; set; }
        public int version_external_identifier { get; set; }
        public string receipt_creation_date { get; set; }
        public string receipt_creation_date_ms { get; set; }
        public string receipt_creation_date_pst { get; set; }
        public string request_date { get; set; }
        public string request_date_ms { get; set; }
        public string request_date_pst { get; set; }
        public string original_purchase_date { get; set; }
        public string original_purchase_date_ms { get; set; }
        public string original_purchase_date_pst { get; set; }
        public string original_application_version { get; set; }
    }

    public class LatestReceiptInfo
    {
        public LatestReceiptInfo()
        {
        }

        public string quantity { get; set; }
        public string product_id { get; set; }
        public string transaction_id { get; set; }
        public string original_transaction_id { get; set; }
        public string purchase_date { get; set; }
        public string purchase_date_ms { get; set; }
        public string purchase_date_pst { get; set; }
        public string original_purchase_date { get; set; }
        public string original_purchase_date_ms { get; set; }
        public string original_purchase_date_pst { get; set; }
        public string expires_date { get; set; }
        public string expires_date_ms { get; set; }
        public string expires_date_pst { get; set; }
        public string web_order_line_item_id { get; set; }
        public string is_trial_period { get; set; }
    }
}
