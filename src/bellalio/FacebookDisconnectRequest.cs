/*
 * Unlinks Facebook from the user identified by the access token, which must be non-empty. Execute
 * forwards the plain FenrevioResponse only to a non-null callback.
 */
using System;

namespace bellalio
{
    public class FacebookDisconnectRequest : FenrevioGetRequest
    {
        public FacebookDisconnectRequest(string accessToken) : 
            base("user/facebook/disconnect")
        {
            if (String.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentException("accessToken cannot be null");
            }

            AddParameter("access_token", accessToken);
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
