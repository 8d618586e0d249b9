/*
 * Maps a single-workout reply, where the workout sits under the key "results". It holds metadata,
 * a geo link to a route id, a target type and value, a list of controls and aggregate stats.
 * Nested classes mirror the JSON nesting, and the property names are the wire keys.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
	public class WorkoutResponse : FenrevioResponse
	{
		public WorkoutResponse ()
		{
		}

		[JsonProperty]
		public WorkoutResponse.WorkoutData results { get; set; }

		public class WorkoutData {

			public WorkoutData () {}

			[JsonProperty]
			public string _id { get; set; }

			[JsonProperty]
			public string type { get; set; }

			[JsonProperty]
			public string title { get; set; }

			[JsonProperty]
			public string ownerId { get; set; }

			[JsonProperty]
			public string date { get; set; }

			[JsonProperty]
			public string description { get; set; }

			/// <summary>
			/// geo carries only a routeId, the kind of id WorkoutRouteRequest takes.
			/// </summary>
			[JsonProperty]
			public WorkoutResponse.WorkoutData.Geo geo { get; set; }

			[JsonProperty]
			public string targetType { get; set; }

			/// <summary>
			/// targetValue is read as a double, while NewAddWorkoutRequest sends target_value as a
			/// string.
			/// </summary>
			[JsonProperty]
			public double targetValue { get; set; }

			[JsonProperty]
			public List<WorkoutResponse.WorkoutData.Control> controls {get; set; }

			[JsonProperty]
			public WorkoutResponse.WorkoutData.Stats stats { get; set; }

			/// <summary>
			/// Aggregate figures for the workout; all are non-nullable doubles, so a missing field
			/// reads as 0.
			/// </summary>
			public class Stats {

				public Stats () {}

				[JsonProperty]
				public double max_incline { get; set; }

				[JsonProperty]
				public double min_incline { get; set; }

				[JsonProperty]
				public double max_rpm { get; set; }

				[JsonProperty]
				public double max_mps { get; set; }

				[JsonProperty]
				public double max_resistance { get; set; }

				[JsonProperty]
				public double min_mets { get; set; }

				[JsonProperty]
				public double max_mets { get; set; }

				[JsonProperty]
				public double avg_mets { get; set; }

				[JsonProperty]
				public double total_seconds { get; set; }

				[JsonProperty]
				public double total_meters { get; set; }

				[JsonProperty]
				public double total_calories { get; set; }

				[JsonProperty]
				public double total_elevation_gain { get; set; }

				[JsonProperty]
				public double start_mps { get; set; }

				[JsonProperty]
				public double start_rpm { get; set; }
			}

			public class Geo {

				public Geo () {}

				[JsonProperty]
				public string routeId { get; set; }
			}

			/// <summary>
			/// One control entry: a type, a position "at" and a value, all mapped as given.
			/// </summary>
			public class Control {

				public Control () {}
				[JsonProperty]
				public string type { get; set; }

				[JsonProperty]
				public double at { get; set; }

				[JsonProperty]
				public double value { get; set; }
			}
		}
	}
}
