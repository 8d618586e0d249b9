/*
 * Searches foods by a free-text term. The token and term are both required and sent as query
 * parameters. The reply is deserialized as FoodSearchResponse and forwarded only to a non-null
 * callback.
 */
using System;

namespace bellalio
{
    public class FoodSearchRequest : FenrevioGetRequest
    {
        public FoodSearchRequest(string accessToken, string searchTerm) : base("food/search")
        {
            if (String.IsNullOrEmpty(accessToken) ||
                String.IsNullOrEmpty(searchTerm))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            AddParameter("access_token", accessToken);
            AddParameter("term", searchTerm);
        }

        public void Execute(Action<FoodSearchResponse> callback)
        {
            this.Execute<FoodSearchResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
