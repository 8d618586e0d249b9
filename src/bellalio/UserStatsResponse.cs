/*
 * Maps the user stats reply into one stats object of averages, totals and maxima. Every numeric
 * field is non-nullable, so a field missing from the reply reads as 0 and cannot be told apart
 * from a real zero.
 */
using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
	public class UserStatsResponse : FenrevioResponse
	{
		public UserStatsResponse()
		{
		}

		[JsonProperty]
		public UserStatsResponse.Stats stats {
			get;
			set;
		}

		public class Stats {

			public Stats () {}

			[JsonProperty]
			public string _id { get; set; }

			[JsonProperty]
			public double avg_hr { get; set; }

			[JsonProperty]
			public double distance { get; set; }

			[JsonProperty]
			public double calories { get; set; }

			/// <summary>
			/// duration is a long and workout_count an int, while the other numeric values are
			/// doubles.
			/// </summary>
			[JsonProperty]
			public long duration { get; set; }

			[JsonProperty]
			public int workout_count { get; set; }

			[JsonProperty]
			public double elevation_loss { get; set; }

			[JsonProperty]
			public double elevation_gain { get; set; }

			[JsonProperty]
			public double avg_mps { get; set; }

			[JsonProperty]
			public double avg_distance { get; set; }

			[JsonProperty]
			public double avg_duration { get; set; }

			[JsonProperty]
			public double avg_incline { get; set; }

			[JsonProperty]
			public double max_incline { get; set; }

			/// <summary>
			/// map_based is a double.
			/// </summary>
			[JsonProperty]
			public double map_based { get; set; }
		}
	}
}
