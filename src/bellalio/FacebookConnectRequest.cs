/*
 * Links a Facebook account to an existing user. The service token is sent as access_token and the
 * Facebook token as token, and both must be non-empty. The reply is a plain FenrevioResponse,
 * forwarded only to a non-null callback.
 */
using System;

namespace bellalio
{
    public class FacebookConnectRequest : FenrevioGetRequest
    {
        public FacebookConnectRequest(string accessToken, string facebookAccessToken) : 
            base("user/facebook/connect")
        {
            if (String.IsNullOrEmpty(accessToken) || String.IsNullOrEmpty(facebookAccessToken))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            AddParameter("access_token", accessToken);
            AddParameter("token", facebookAccessToken);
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
