/*
 * Requests the full record for one food. AddUrlSegment puts the id in place of the {food_id} path
 * placeholder, so id 42 gives food/full/42, and the token goes in the query. The reply becomes a
 * FoodDetailResponse.
 */
using System;

namespace bellalio
{
    public class FoodDetailRequest : FenrevioGetRequest
    {
        public FoodDetailRequest(string accessToken, string foodID) : base("food/full/{food_id}")
        {

            if (String.IsNullOrEmpty(accessToken) ||
                String.IsNullOrEmpty(foodID))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            AddUrlSegment("food_id", foodID);
            AddParameter("access_token", accessToken);
        }

        public void Execute(Action<FoodDetailResponse> callback)
        {
            this.Execute<FoodDetailResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
