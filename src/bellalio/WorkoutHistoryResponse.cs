/*
 * Maps one page of workout history into a list of logs. Each log carries metadata, totals and up
 * to four per-metric series. Each series is a list of rows of doubles plus a summary with start
 * and end times and the average, maximum and minimum.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace bellalio
{
	public class WorkoutHistoryResponse : FenrevioResponse
	{
		public WorkoutHistoryResponse ()
		{
		}

		[JsonProperty]
		public List<WorkoutHistoryResponse.WorkoutLog> workoutLogs {
			get;
			set;
		}

		public class WorkoutLog
		{		
			public WorkoutLog () 
			{
			}

			[JsonProperty]
			public string activityTotalsId { get; set; }
			[JsonProperty]
			public string workoutSessionId { get; set; }
			[JsonProperty]
			public string userId { get; set; }
			[JsonProperty]
			public bool finished { get; set; }
			[JsonProperty]
			public string workoutId { get; set; }
			[JsonProperty]
			public string routeId { get; set; }
			/// <summary>
			/// startTime and endTime are doubles here, whereas WorkoutLog.Log in this namespace
			/// uses longs for the same names.
			/// </summary>
			[JsonProperty]
			public double startTime { get; set; }
			[JsonProperty]
			public double endTime { get; set; }
			[JsonProperty]
			public string notes { get; set; }
			[JsonProperty]
			public string how_felt { get; set; }
			[JsonProperty]
			public string difficulty { get; set; }
			[JsonProperty]
			public string weather { get; set; }
			[JsonProperty]
			public string surface { get; set; }
			[JsonProperty]
			public bool completeChallenge { get; set; }
			[JsonProperty]
			public string _id { get; set; }
			[JsonProperty]
			public double calories { get; set; }
			[JsonProperty]
			public double avg_hr { get; set; }
			[JsonProperty]
			public double max_hr { get; set; }
			[JsonProperty]
			public double elevation_loss { get; set; }
			[JsonProperty]
			public double elevation_gain { get; set; }
			[JsonProperty]
			public double distance { get; set; }
			[JsonProperty]
			public double duration { get; set; }
			[JsonProperty]
			public string type { get; set; }
			/// <summary>
			/// timestamp is kept as an unparsed string.
			/// </summary>
			[JsonProperty]
			public string timestamp { get; set; }
			[JsonProperty]
			public List<string> equipmentIds { get; set; }
			[JsonProperty]
			public bool manuallyLogged { get; set; }
			[JsonProperty]
			public string title { get; set; }
			[JsonProperty]
			public WorkoutHistoryResponse.WorkoutLog.WorkoutStats stats { get; set; }
			/// <summary>
			/// The page number is carried on each log entry, not on the page as a whole.
			/// </summary>
			[JsonProperty]
			public int pageNumber { get; set; }

			/// <summary>
			/// Only the inc, meters, mps and bpm series are mapped; under Json.NET's default
			/// settings any other keys in the reply are skipped.
			/// </summary>
			public class WorkoutStats {

				public WorkoutStats () {}

				[JsonProperty]
				public WorkoutHistoryResponse.WorkoutLog.WorkoutStats.WorkoutStatValues inc { get; set; }

				[JsonProperty]
				public WorkoutHistoryResponse.WorkoutLog.WorkoutStats.WorkoutStatValues meters { get; set; }

				[JsonProperty]
				public WorkoutHistoryResponse.WorkoutLog.WorkoutStats.WorkoutStatValues mps { get; set; }

				[JsonProperty]
				public WorkoutHistoryResponse.WorkoutLog.WorkoutStats.WorkoutStatValues bpm { get; set; }

				/// <summary>
				/// One metric's data: the raw rows plus their summary.
				/// </summary>
				public class WorkoutStatValues {

					public WorkoutStatValues () {}

					/// <summary>
					/// Each inner list is one row of doubles; neither the row length nor the column
					/// order is fixed by this type.
					/// </summary>
					[JsonProperty]
					public List<List<double>> values { get; set; }

					[JsonProperty]
					public WorkoutHistoryResponse.WorkoutLog.WorkoutStats.WorkoutStatValues.StatSummary stats { get; set; }

					/// <summary>
					/// Summary of one series: the time span it covers and its average, maximum and
					/// minimum.
					/// </summary>
					public class StatSummary {

						public StatSummary () {}

						[JsonProperty]
						public double startTime { get; set; }

						[JsonProperty]
						public double endTime { get; set; }

						[JsonProperty]
						public double avg { get; set; }

						[JsonProperty]
						public double max { get; set; }

						[JsonProperty]
						public double min { get; set; }
					}
				}
			}
		}
	}
}
