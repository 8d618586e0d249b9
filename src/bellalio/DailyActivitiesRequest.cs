/*
 * Builds a GET request for a user's daily activity records between two instants. The constructor
 * checks the token, converts both bounds and adds one items entry per category. Execute lets the
 * base request deserialize the reply. ExecuteAsStream hands the raw stream to
 * DailyActivitiesResponse for manual parsing. Both drop the response when the callback is null.
 */
using RestSharp;
using System;

namespace bellalio
{
    public class DailyActivitiesRequest : FenrevioGetRequest
    {
        public DailyActivitiesRequest(string accessToken, DateTime start, DateTime end) : base("activities/daily/get")
        {
            // Only the token is checked; start and end are sent as given, in whatever order the
            // caller passes them.
            if (String.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            AddParameter("access_token", accessToken);
            // The value from DateTimeToUnixTime is scaled by 1000, so 1,500 becomes 1,500,000; the
            // end bound is scaled the same way.
            long startTime = DateTimeUtils.DateTimeToUnixTime(start) * 1000L;
            AddParameter("startTime", startTime);
            long endTime = DateTimeUtils.DateTimeToUnixTime(end) * 1000L;
            AddParameter("endTime", endTime);
            AddParameter("unique", true);
            // Each call with the same name adds a separate parameter, so the query carries nine
            // items entries, one per category.
            AddParameter("items", STEPS);
            AddParameter("items", SLEEP);
            AddParameter("items", CALORIES_BURNED);
            AddParameter("items", CALORIES_CONSUMED);
            AddParameter("items", FOOD);
            AddParameter("items", WORKOUTS);
            AddParameter("items", DISTANCE);
            AddParameter("items", ACTIVE_TIME);
            AddParameter("items", HEART_RATE);
        }

        private static readonly string STEPS = "steps";
        private static readonly string SLEEP = "sleep";
        private static readonly string CALORIES_BURNED = "caloriesBurned";
        private static readonly string CALORIES_CONSUMED = "caloriesConsumed";
        private static readonly string FOOD = "food";
        private static readonly string WORKOUTS = "workouts";
        private static readonly string DISTANCE = "distance";
        private static readonly string ACTIVE_TIME = "active";
        private static readonly string HEART_RATE = "heartRate";

        public void Execute(Action<DailyActivitiesResponse> callback)
        {
            this.Execute<DailyActivitiesResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }

        /// <summary>
        /// Delivers the reply the same way as Execute, but the body is read by
        /// CreateResponseManuallyFromStream instead of the default deserializer.
        /// </summary>
        public void ExecuteAsStream(Action<DailyActivitiesResponse> callback)
        {
            this.Execute<DailyActivitiesResponse>(
                (response) => 
                {
                    if (callback != null)
                    {
                        callback(response);
                    }
                }, 
                DailyActivitiesResponse.CreateResponseManuallyFromStream);
        }
    }
}
