/*
 * Removes one logged food entry with a GET whose query carries the entry id, the access token and
 * the user id. All three must be non-empty, or the constructor throws before anything is sent.
 * Execute forwards the result only when a callback is given.
 */
using System;

namespace bellalio
{
    public class DeleteFoodRequest : FenrevioGetRequest
    {
        public DeleteFoodRequest(
            string foodId, 
            string accessToken, 
            string userId) : base("food/log/remove")
        {
            if (String.IsNullOrEmpty(foodId) ||
                String.IsNullOrEmpty(accessToken) ||
                String.IsNullOrEmpty(userId))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            AddParameter("id", foodId);
            AddParameter("access_token", accessToken);
            AddParameter("userId", userId);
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
