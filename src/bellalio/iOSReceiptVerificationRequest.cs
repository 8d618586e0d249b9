/*
 * Sends an App Store receipt and password to Apple's verifyReceipt endpoint, on the sandbox host
 * when useSandbox is true and on the production host otherwise. The parsed
 * iOSReceiptVerificationResponse is returned through Execute's callback.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
    public class iOSReceiptVerificationRequest : BaseRestRequest
    {
        #region Constants

        private const string ITUNES_SANDBOX_API = "https://sandbox.itunes.apple.com";
        private const string ITUNES_API = "https://buy.itunes.apple.com";

        #endregion Constants

        #region Constructors

        public iOSReceiptVerificationRequest(string receiptData, string password, bool useSandbox = false)
            : base(useSandbox == true ? ITUNES_SANDBOX_API : ITUNES_API, "verifyReceipt", Method.POST)
        {
            // Both the receipt data and the password must be non-empty; if either is missing, the
            // constructor throws.
            if (String.IsNullOrEmpty(receiptData) || String.IsNullOrEmpty(password))
            {
                throw new ArgumentException("receiptData cannot be null or empty");
            }

            this.RequestFormat = DataFormat.Json;

            // A dictionary is serialized because the key receipt-data contains a hyphen and so
            // cannot be an anonymous-type property name.
            var body = JsonConvert.SerializeObject(new Dictionary<string, string>
            {
                { "receipt-data", receiptData },
                { "password", password }
            });

            // The serialized JSON string goes in unchanged as the request body.
            this.AddParameter("application/json", body, ParameterType.RequestBody);
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Executes the asynchronous request. The callback will be called when the request
        /// succeeds or fails.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void Execute(Action<iOSReceiptVerificationResponse> callback)
        {
            Execute<iOSReceiptVerificationResponse> (response => {
                if (callback != null) {
                    callback(response);
                }
            });
        }

        #endregion Public methods
    }
}
