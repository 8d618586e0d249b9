/*
 * Searches users by a query string on behalf of an access token's owner. Both arguments are
 * required and checked separately, and the parsed UserLookupResponse goes to an optional callback.
 */
using System;

namespace bellalio
{
    public class UserLookupRequest : FenrevioGetRequest
    {
        public UserLookupRequest(string accessToken, string query) : base("user/lookup")
        {
            if (accessToken == null || accessToken.Length == 0)
            {
                throw new ArgumentException("parameters cannot be null " + this.GetType().Name);
            }

            // An empty query is rejected as well, so a blank search never gets past this
            // constructor.
            if (query == null || query.Length == 0)
            {
                throw new ArgumentException("parameters cannot be null " + this.GetType().Name);
            }

            this.AddParameter("query", query);
            this.AddParameter("access_token", accessToken);
        }

        public void Execute(Action<UserLookupResponse> callback)
        {
            this.Execute<UserLookupResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response);
                }
            });
        }
    }
}
