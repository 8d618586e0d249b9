using System;
using System.Collections.Generic;

//third party libs
using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
    public class ActivityLogRequest : NewPostRequest
    {
        #region Constructors

        public ActivityLogRequest(string accessToken,
            string workoutId,
            int duration,
            string type,
            ulong start,
            ulong end,
            LogActivityStats stats,
            bool redundant = false)
            : base(accessToken, "v1/activity_logs", "Bearer")
        {
            if (string.IsNullOrEmpty(accessToken) || stats == null || string.IsNullOrEmpty(type))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            base.RequestFormat = DataFormat.Json;

            //set the request data to this
            Body = new LogActivityRequestBody
            {
                duration = duration,
                type = type,
                start = start,
                end = end,
                redundant = redundant,
                stats = stats
            };

            if (!string.IsNullOrEmpty(workoutId))
            {
                Body.workout_id = workoutId;
            }
        }

        public ActivityLogRequest(string accessToken,
            string list_workout_id,
            int duration,
            string type,
            ulong start,
            ulong end,
            LogActivityStats stats,
            List<string> completed_movements,
            bool redundant = false)
            : base(accessToken, "v1/activity_logs", "Bearer")
        {
            if (string.IsNullOrEmpty(accessToken) || stats == null || string.IsNullOrEmpty(type))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            base.RequestFormat = DataFormat.Json;

            //set the request data to this
            Body = new LogActivityRequestBody
            {
                duration = duration,
                start = start,
                end = end,
                type = type,
                redundant = redundant,
                list_workout_id = list_workout_id,
                completed_movements = completed_movements,
                stats = stats
            };
        }

        #endregion

        #region Execution

        /// <summary>
        /// Execute the request with the given parameters provided in the constructor.
        /// </summary>
        /// <returns>An ActivityLogRequest response.</returns>
        public ActivityLogsResponse ExecuteSynchronously()
        {
            base.AddBody(Body);
            return base.ExecuteSynchronously<ActivityLogsResponse>().Data;
        }

        /// <summary>
        /// Executes the asynchronously.
        /// 
        /// </summary>
        /// <returns>The response from the request.</returns>
        public void Execute(Action<FenrevioResponse> callback)
        {
            base.AddBody(Body);

            base.Execute<FenrevioResponse> (response =>
            {
                if (callback != null) {
                    callback(response);
                }
            }, null);
        }

        #endregion

        #region Context specific properties

        /// <summary>
        /// The body object containing all of the params
        /// specific to logging an activity.
        /// </summary>
        public LogActivityRequestBody Body { get; set; }

        #endregion

        #region Subclass

        /// <summary>
        /// Inner class that contains content specific to the body
        /// of the activity log request.
        /// </summary>
        public class LogActivityRequestBody
        {
            //main workout id
            public string workout_id { get; set; }

            //time in seconds
            public int duration { get; set; }

            public string type { get; set; }

            public ulong start { get; set; }
            public ulong end { get; set; }
            public bool redundant { get; set; }
            public string list_workout_id { get; set; }
            public List<string> completed_movements { get; set; }

            public LogActivityStats stats { get; set; }
        }

        #endregion
    }
}
