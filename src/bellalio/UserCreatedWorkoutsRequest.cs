/*
 * Fetches the workouts one user created. The user id fills the {user-id} placeholder in the path,
 * the access token goes as a parameter, and the parsed UserCreatedWorkoutsResponse goes to an
 * optional callback.
 */
using System;

namespace bellalio
{
    public class UserCreatedWorkoutsRequest : FenrevioGetRequest
    {
        public UserCreatedWorkoutsRequest(string userId, string accessToken) : base("workouts/createdBy/{user-id}")
        {
            if (accessToken == null || accessToken.Length == 0 || userId == null || userId.Length == 0)
            {
                throw new ArgumentException("parameters cannot be null " + this.GetType().Name);
            }

            // For example, userId "u42" gives the path workouts/createdBy/u42.
            this.AddUrlSegment("user-id", userId);
            this.AddParameter("access_token", accessToken);
        }

        public void Execute(Action<UserCreatedWorkoutsResponse> callback)
        {
            this.Execute<UserCreatedWorkoutsResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response);
                }
            });
        }
    }
}
