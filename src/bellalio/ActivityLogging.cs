/*
 * Builds requests for the "v1/activity_logs" endpoint with a bearer token and maps the JSON reply.
 * One constructor makes a POST whose JSON body carries the token, duration, type, start and end.
 * The other adds no body, leaves the method as the base class sets it, and addresses one log by
 * filling the {id} URL segment. GetActivityLog builds that second form and runs it, passing the
 * deserialized LogActivityResponse to the callback. LogActivityResponse, its nested Stats and
 * Summary, and ActivityLogSplits are plain JSON shapes whose property names are the wire field
 * names.
 */
using System;
using RestSharp;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace bellalio
{
	public class LogActivityRequest : NewGetRequest
	{
        /// <summary>
        /// JSON body posted by the first constructor; the property names are the keys sent, so
        /// renaming one changes the payload.
        /// </summary>
        public class LogActivityRequestBody {

            public LogActivityRequestBody() { }

            [JsonProperty]
            public string access_token { get; set; }

            [JsonProperty]
            public long duration { get; set; }

            [JsonProperty]
            public string type { get; set; }

            [JsonProperty]
            public long start { get; set; }

            [JsonProperty]
            public long end { get; set; }
        }

		/// <summary>
		/// duration, start and end arrive as int and widen without loss into the long body fields;
		/// start and end are not checked and are sent as given, even when zero or negative.
		/// </summary>
		public LogActivityRequest (string accessToken, int duration, string type, int start, int end) : base (accessToken,"v1/activity_logs","Bearer")
		{
			// An empty or null token or type throws, and so does a duration of exactly 0; a
			// negative duration passes.
			if (accessToken == null || accessToken.Length == 0 || type == null || type.Length == 0 ||
                duration == 0)
			{			
				throw new ArgumentException ("parameters cannot be null " + this.GetType().Name);
			}

			// RequestFormat is set before AddBody because AddBody serializes using the format in
			// force at the time of the call.
			Method = RestSharp.Method.POST;
			RequestFormat = RestSharp.DataFormat.Json;
            var req = new LogActivityRequestBody() { access_token = accessToken, duration = duration, type = type, start = start, end = end };
            AddBody(req);
		}

        /// <summary>
        /// Fetch form: no body is added, and Method keeps whatever value the base class gives it.
        /// </summary>
        public LogActivityRequest(string accessToken, string activityId):base(accessToken,"v1/activity_logs/{id}", "Bearer")
		{
			if (accessToken == null || accessToken.Length == 0 || activityId == null || activityId.Length == 0)
			{
				throw new ArgumentException ("parameters cannot be null or empty " + this.GetType().Name);
			}

			// Replaces the {id} placeholder, so activityId "abc" gives the path
			// "v1/activity_logs/abc".
			this.AddUrlSegment ("id", activityId);
		}

        /// <summary>
        /// Arguments are checked in the constructor, so an empty token or id throws here on the
        /// caller's thread before any request is made.
        /// </summary>
        public static void GetActivityLog(string accessToken, string activityId, Action<LogActivityResponse> callback) {
            LogActivityRequest get = new LogActivityRequest(accessToken, activityId);

            get.Execute<LogActivityResponse>(callback, null);
        }

        /// <summary>
        /// Wrapper that lets the callback be null, in which case the response is dropped;
        /// GetActivityLog does not use it and calls the generic Execute directly.
        /// </summary>
        public void Execute(Action<FenrevioResponse> callback)
        {
            Execute<FenrevioResponse>(response => {
                if (callback != null) {
                    callback(response);
                }
            }, null);
        }
    }

    public class LogActivityResponse : FenrevioResponse{

        public LogActivityResponse() { }

        /// <summary>
        /// Per-metric series; each Stat pairs a long offset with a float value, one list per metric
        /// key.
        /// </summary>
        public class Stats {
            public Stats() { }

            public class Stat {
                public Stat() { }
                [JsonProperty]
                public long offset { get; set; }
                [JsonProperty]
                public float value { get; set; }
            }

            [JsonProperty]
            public List<Stat> bpm { get; set; }

            [JsonProperty]
            public List<Stat> calories { get; set; }

            [JsonProperty]
            public List<Stat> elevation { get; set; }

            [JsonProperty]
            public List<Stat> incline { get; set; }

            [JsonProperty]
            public List<Stat> meters { get; set; }

            [JsonProperty]
            public List<Stat> mps { get; set; }

            [JsonProperty]
            public List<Stat> resistance { get; set; }

            [JsonProperty]
            public List<Stat> rpm { get; set; }

            [JsonProperty]
            public List<Stat> watts { get; set; }
        }

        /// <summary>
        /// Aggregate totals for the log, all as non-nullable ints, so a missing field reads as 0;
        /// distance splits are nested under splits.
        /// </summary>
        public class Summary {
            public Summary() { }

            [JsonProperty]
            public int average_bpm { get; set; }

            [JsonProperty]
            public int max_bpm { get; set; }

            [JsonProperty]
            public int total_calories { get; set; }

            [JsonProperty]
            public int total_elevation_gain { get; set; }

            [JsonProperty]
            public int total_meters { get; set; }

            [JsonProperty]
            public int total_steps { get; set; }

            [JsonProperty]
            public int total_movements { get; set; }

            [JsonProperty]
            public int total_elevation_loss { get; set; }

            [JsonProperty]
            public ActivityLogSplits splits { get; set; }
        }

        [JsonProperty]
        public string id { get; set; }
        [JsonProperty]
        public int duration { get; set; }
        [JsonProperty]
        public string type { get; set; }
        [JsonProperty]
        public string userId { get; set; }
        [JsonProperty]
        public long start { get; set; }
        [JsonProperty]
        public long end { get; set; }
        [JsonProperty]
        public string workout_id { get; set; }
        [JsonProperty]
        public string list_workout_id { get; set; }
        [JsonProperty]
        public Stats stats { get; set; }
        [JsonProperty]
        public Summary summary { get; set; }
    }

    /// <summary>
    /// Split lists under the keys km and mile, each a list of ints.
    /// </summary>
    public class ActivityLogSplits {

        public ActivityLogSplits() { }

        [JsonProperty]
        public List<int> km { get; set; }

        [JsonProperty]
        public List<int> mile { get; set; }
    }
}
