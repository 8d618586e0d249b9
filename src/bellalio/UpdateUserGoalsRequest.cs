/*
 * Posts the user's daily targets as a JSON body shaped like {goals: {...}, access_token}, built
 * from the constructor's arguments, and returns the untyped FenrevioResponse through an optional
 * callback. Only the access token is validated. The six goal values are copied with no range
 * check, so zero or negative numbers are sent unchanged.
 */
using System;

namespace bellalio
{
    public class UpdateUserGoalsRequest : FenrevioPostRequest
    {
        public class Body
        {
            public class Goals
            {
                public int steps { get; set; }
                public int meters { get; set; }
                public int caloriesBurned { get; set; }
                public int caloriesConsumed { get; set; }
                public int netCalories { get; set; }
                public int sleep { get; set; }
            }

            /// <summary>
            /// Creates the nested Goals object up front so the constructor below can set its fields
            /// without a null check.
            /// </summary>
            public Body(string accessToken)
            {
                this.access_token = accessToken;
                this.goals = new Goals();
            }

            public Goals goals { get; set; }
            public string access_token { get; set; }
        }

        public UpdateUserGoalsRequest(string accessToken, int steps, int meters, int caloriesBurned, int caloriesConsumed, int netCalories, int sleepMinutes)
            : base("activities/daily-target/set")
        {
            if (accessToken == null || accessToken.Length == 0)
            {
                throw new ArgumentException("parameters cannot be null " + this.GetType().Name);
            }

            Body body = new Body(accessToken);
            body.goals.steps = steps;
            body.goals.meters = meters;
            body.goals.caloriesBurned = caloriesBurned;
            body.goals.caloriesConsumed = caloriesConsumed;
            body.goals.netCalories = netCalories;
            // The sleepMinutes argument is stored under the body's sleep field.
            body.goals.sleep = sleepMinutes;

            // Set before AddBody so that the body is serialized as JSON.
            this.RequestFormat = RestSharp.DataFormat.Json;
            this.AddBody(body);
        }

        public void Execute(Action<FenrevioResponse> callback)
        {
            this.Execute<FenrevioResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response);
                }
            });
        }
    }
}
