/*
 * Models a standings reply. It holds the echoed window and category, one user's own total, rank,
 * name and update time in the user_* fields, and a list of StandingsModel entries with the same
 * data per user. The numeric fields are value types, so with null values ignored, a null number
 * leaves 0 instead of failing deserialization.
 */
using RestSharp;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace bellalio
{
	public class StandingsModel
	{
		public StandingsModel()
		{
		}

        [Newtonsoft.Json.JsonProperty("user_id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string user_id { get; set; }

        /// <summary>
        /// A float, so fractional totals are kept rather than truncated.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("total", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public float total { get; set; }

        [Newtonsoft.Json.JsonProperty("rank", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int rank { get; set; }

        /// <summary>
        /// A numeric timestamp kept as a raw long; no conversion to a date happens here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("last_updated", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long last_updated { get; set; }

        [Newtonsoft.Json.JsonProperty("name", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string name { get; set; }
	}

	public class NewStandingsResponse : FenrevioResponse
	{
		public NewStandingsResponse()
		{
		}

        [Newtonsoft.Json.JsonProperty("window", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string window { get; set; }

        [Newtonsoft.Json.JsonProperty("category", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string category { get; set; }

        [Newtonsoft.Json.JsonProperty("user_id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string user_id { get; set; }

        /// <summary>
        /// user_total, user_rank and user_last_updated mirror total, rank and last_updated in
        /// StandingsModel, but for the single user named by user_id.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("user_total", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public float user_total { get; set; }

        [Newtonsoft.Json.JsonProperty("user_rank", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int user_rank { get; set; }

        [Newtonsoft.Json.JsonProperty("user_last_updated", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long user_last_updated { get; set; }

        [Newtonsoft.Json.JsonProperty("user_name", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string user_name { get; set; }

        /// <summary>
        /// A missing standings key leaves this list null rather than empty.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("standings", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public List<StandingsModel> standings { get; set; }
	}
}
