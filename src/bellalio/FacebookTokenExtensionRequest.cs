/*
 * Calls Facebook's oauth/access_token endpoint with the fb_exchange_token grant, sending the app's
 * client id and secret along with the token to exchange. It targets DefaultFacebookUrl rather than
 * the service URL and therefore derives directly from BaseRestRequest. The reply is read as a
 * plain FenrevioResponse.
 */
using RestSharp;
using System;

namespace bellalio
{
    public class FacebookTokenExtensionRequest : BaseRestRequest
    {
        public FacebookTokenExtensionRequest(
            string clientId, string clientSecret, string fbToken) : base(
                DefaultFacebookUrl(), "oauth/access_token", Method.GET)
        {
            if (String.IsNullOrEmpty(clientId) || 
                String.IsNullOrEmpty(clientSecret) ||
                String.IsNullOrEmpty(fbToken))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            AddParameter("client_id", clientId);
            AddParameter("client_secret", clientSecret);
            AddParameter("grant_type", "fb_exchange_token");
            AddParameter("fb_exchange_token", fbToken);
        }

        public void Execute(Action<FenrevioResponse> callback)
        {
            this.Execute<FenrevioResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
