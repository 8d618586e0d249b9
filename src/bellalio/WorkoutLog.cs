/*
 * Serializable workout log made of a wrapper holding one Log with metadata, totals and a list of
 * typed summaries. The constructors create the Log and an empty summary list, so AddSummary can
 * append right away; generateActivities starts out false.
 */
using RestSharp;

namespace bellalio
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	public class WorkoutLog
	{
		public WorkoutLog ()
		{
			this.log = new Log ();
		}

		[JsonProperty]
		public Log log { get; set; }

		/// <summary>
		/// Relies on log and log.summary being non-null; replacing either with null through its
		/// public setter makes this throw NullReferenceException.
		/// </summary>
		public void AddSummary (Log.Summary newSummary) {
			this.log.summary.Add (newSummary);
		}

		public class Log
		{
			public Log() {
				this.summary = new List<Summary> ();
				// Sets false explicitly; it is already the default for a bool.
				this.generateActivities = false;
			}

			[JsonProperty]
			public string title {
				get;
				set;
			}

			[JsonProperty]
			public bool finished {
				get;
				set;
			}

			[JsonProperty]
			public string routeId {
				get;
				set;
			}

			/// <summary>
			/// startTime, endTime and duration are longs, while distance and elevation are doubles
			/// and heart rate and calories are ints.
			/// </summary>
			[JsonProperty]
			public long startTime {
				get;
				set;
			}

			[JsonProperty]
			public long endTime {
				get;
				set;
			}

			[JsonProperty]
			public string type {
				get;
				set;
			}

			[JsonProperty]
			public int softwareNumber {
				get;
				set;
			}

			[JsonProperty]
			public double distance {
				get;
				set;
			}

			[JsonProperty]
			public long duration {
				get;
				set;
			}

			[JsonProperty]
			public double elevation_gain {
				get;
				set;
			}

			[JsonProperty]
			public double elevation_loss {
				get;
				set;
			}

			[JsonProperty]
			public int max_hr {
				get;
				set;
			}

			[JsonProperty]
			public int min_hr {
				get;
				set;
			}

			[JsonProperty]
			public int calories {
				get;
				set;
			}

			[JsonProperty]
			public string location {
				get;
				set;
			}

			[JsonProperty]
			public bool generateActivities {
				get;
				set;
			}

			[JsonProperty]
			public List<Summary> summary {
				get;
				set;
			}

			/// <summary>
			/// One typed series; values starts empty, and each entry is a double array of any
			/// length.
			/// </summary>
			public class Summary {
				public Summary () {
					values = new List<double[]> ();
				}

				[JsonProperty]
				public string type {
					get;
					set;
				}

				[JsonProperty]
				public List<double[]> values {
					get;
					set;
				}
			}
		}
	}
}
