using System;

namespace bellalio
{
    /// <summary>
    /// Fetches the user's most recent weight entry. The user id and token are both required and
    /// sent as query parameters. The reply is deserialized as LastWeightResponse and forwarded only
    /// to a non-null callback.
    /// </summary>
    public class LastWeightRequest : FenrevioGetRequest
    {
        public LastWeightRequest(
            string userId,
            string accessToken) : base ("weight/last") 
        {
            if (String.IsNullOrEmpty(userId) || String.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            this.AddParameter("userId", userId);
            this.AddParameter("access_token", accessToken);
        }

        public void Execute(Action<LastWeightResponse> callback)
        {
            this.Execute<LastWeightResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
