/*
 * Request body for uploading a day's activity log. It carries the token and software number plus
 * one list per measurement type, where each entry holds an amount or reading with a timestamp or a
 * start and end time.
 */
using System.Collections.Generic;

namespace bellalio
{
	public class DailyActivitiesLogBody
	{
		/// <summary>
		/// Every list starts empty, so a caller only appends the samples it has, and unused
		/// categories serialize as empty arrays instead of null.
		/// </summary>
		public DailyActivitiesLogBody (string accessToken, string softwareNumber)
		{
			access_token = accessToken;
			this.softwareNumber = softwareNumber;
			this.caloriesConsumed = new List <CaloriesConsumed> ();
			this.caloriesBurned = new List<CaloriesBurned> ();
			this.distance = new List<Distance> ();
			this.sleep = new List<Sleep> ();
			this.steps = new List <Steps> ();
			this.active = new List <Active> ();
			this.heartRate = new List <HeartRate> ();
		}

		public string access_token { get; set; }
		public string softwareNumber { get; set; }
		public List<CaloriesConsumed> caloriesConsumed { get; set; }
		public List<CaloriesBurned> caloriesBurned { get; set; }
		public List<Distance> distance { get; set; }
		public List<Sleep> sleep { get; set; }
		public List<Steps> steps { get; set; }
		public List<Active> active { get; set; }
		public List<HeartRate> heartRate { get; set; }

		/// <summary>
		/// Consumed calories are a single reading at one timestamp, while every other entry type
		/// covers a start-to-end span.
		/// </summary>
		public class CaloriesConsumed {
			public int amount { get; set; }
			public long timeStamp { get; set; }
		}

		public class CaloriesBurned {
			public string activity { get; set; }
			public int amount { get; set; }
			public long startTime { get; set; }
			public long endTime { get; set; }
		}

		public class Distance {
			public int amount { get; set; }
			public long startTime { get; set; }
			public long endTime { get; set; }
		}

		public class Sleep {
			public string type { get; set; }
			public long startTime { get; set; }
			public long endTime { get; set; }
		}

		public class Steps {
			public int steps { get; set; }
			public long startTime { get; set; }
			public long endTime { get; set; }
		}

		public class HeartRate {
			public int heartRate { get; set; }
			public long startTime { get; set; }
			public long endTime { get; set; }
		}

		/// <summary>
		/// activeTime is a long like the timestamps, unlike the int amounts used by the other entry
		/// types.
		/// </summary>
		public class Active {
			public long activeTime { get; set; }
			public long startTime { get; set; }
			public long endTime { get; set; }
		}
	}
}
