/*
 * Models one user's aggregated stats, keyed by user_id: calories, meters, elevation gain,
 * duration, activity log count and active time, all held as whole numbers.
 */
using RestSharp;
using Newtonsoft.Json;

namespace bellalio
{
	public class NewUserStatsResponse
    {
		public NewUserStatsResponse()
        {
        }

        [Newtonsoft.Json.JsonProperty("user_id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string user_id { get; set; }

        /// <summary>
        /// Each counter is a non-nullable int, so a null or missing value leaves 0, because null
        /// values are ignored rather than assigned.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("calories", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int calories { get; set; }

        [Newtonsoft.Json.JsonProperty("meters", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int meters { get; set; }

        [Newtonsoft.Json.JsonProperty("elevation_gain", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int elevation_gain { get; set; }

        [Newtonsoft.Json.JsonProperty("duration", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int duration { get; set; }

		[Newtonsoft.Json.JsonProperty("activity_log_count", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int activity_log_count { get; set; }

        [Newtonsoft.Json.JsonProperty("active_time", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int active_time { get; set; }
    }
}
