/*
 * Logs in with a Facebook access token, sent as the token query parameter. The reply is
 * deserialized as FacebookAuthResponse, which holds the service's own user id and access token. A
 * null callback discards it.
 */
using System;

namespace bellalio
{
    public class FacebookAuthRequest : FenrevioGetRequest
    {
        public FacebookAuthRequest(string facebookAccessToken) : 
            base("user/facebook/login")
        {
            if (String.IsNullOrEmpty(facebookAccessToken))
            {
                throw new ArgumentException("parameter cannot be null");
            }

            AddParameter("token", facebookAccessToken);
        }

        public void Execute(Action<FacebookAuthResponse> callback)
        {
            this.Execute<FacebookAuthResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
