/*
 * Posts an Android in-app membership purchase as a JSON body of package name, product id, purchase
 * token and payment type, authenticated with a bearer access token. The result comes back as a
 * FenrevioResponse through Execute's callback.
 */
using RestSharp;
using System;

namespace bellalio
{
    public class AndroidInAppPostRequest : NewPostRequest
    {
        public AndroidInAppPostRequest(string access_token, string package_name, string product_id, string purchase_token, string payment_type)
            : base(access_token, "/v1/in_app_purchases/android/memberships", "Bearer")
        {
            // Only the access token is checked here; the purchase values are sent unvalidated.
            if (access_token == null || access_token.Length == 0)
            {
                throw new ArgumentException("access_token cannot be null or empty");
            }

            this.RequestFormat = RestSharp.DataFormat.Json;
            this.AddBody(new { package_name = package_name, product_id = product_id, token = purchase_token, payment_type = payment_type });
        }

        protected override bool RequestWithDatalessResponse()
        {
            return true;
        }

        public void Execute(Action<FenrevioResponse> callback)
        {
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
