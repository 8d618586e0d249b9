/*
 * Reads the user's daily targets. Besides the required access token, it names each wanted goal
 * through a separate goals parameter, and the parsed UserGoalsResponse goes to an optional
 * callback.
 */
using System;

namespace bellalio
{
    public class UserGoalsRequest : FenrevioGetRequest
    {
        public UserGoalsRequest(string accessToken) : base("activities/daily-target/get")
        {
            if (accessToken == null || accessToken.Length == 0)
            {
                throw new ArgumentException("parameters cannot be null " + this.GetType().Name);
            }

            this.AddParameter("access_token", accessToken);
            // The same name is added six times, one entry per goal field, matching the six fields
            // of UserGoalsResponse.Goals.
            this.AddParameter("goals", "steps");
            this.AddParameter("goals", "meters");
            this.AddParameter("goals", "caloriesBurned");
            this.AddParameter("goals", "caloriesConsumed");
            this.AddParameter("goals", "netCalories");
            this.AddParameter("goals", "sleep");
        }

        public void Execute(Action<UserGoalsResponse> callback)
        {
            this.Execute<UserGoalsResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response);
                }
            });
        }
    }
}
