/*
 * Posts an App Store receipt and payment type as JSON to the iOS memberships endpoint with a
 * bearer token, and returns a FenrevioResponse through Execute's callback.
 */
using RestSharp;
using System;

namespace bellalio
{
    public class iOSInAppPostRequest : NewPostRequest
    {
        public iOSInAppPostRequest(string access_token, string receipt_data, string payment_type)
            : base(access_token, "/v1/in_app_purchases/ios/memberships", "Bearer")
        {
            // Only the access token is checked; receipt_data and payment_type are sent as given.
            if (access_token == null || access_token.Length == 0)
            {
                throw new ArgumentException("access_token cannot be null or empty");
            }

            this.RequestFormat = RestSharp.DataFormat.Json;
            this.AddBody(new { receipt_data = receipt_data, payment_type = payment_type });
        }

        protected override bool RequestWithDatalessResponse()
        {
            return true;
        }

        public void Execute(Action<FenrevioResponse> callback)
        {
            // A null callback is skipped; the request still runs.
            Execute<FenrevioResponse>(response =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
