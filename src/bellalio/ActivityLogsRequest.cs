/*
 * Builds a POST to v1/activity_logs with a Bearer token, carrying one activity log as a JSON body.
 * The plain constructors send type, duration, end time and the redundant flag, and add a calories
 * series only for positive calories. The workout constructor instead attaches a caller-built
 * LogActivityStats and a workout ID. Execute wraps the typed call so a null callback is skipped.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	public class ActivityLogsRequest : NewPostRequest
	{
		public ActivityLogsRequest (string access_token , string type , long duration, long endTime, bool redundant = false):this (access_token ,type, duration , endTime, 0 , redundant)
		{	
		}

		public ActivityLogsRequest (string access_token , string type , long duration, long endTime, int calories, bool redundant = false) : base (access_token, "v1/activity_logs", "Bearer")
		{
			// RequestFormat is set before AddBody because RestSharp picks the body serializer from
			// it when AddBody runs.
			RequestFormat = RestSharp.DataFormat.Json;
			ActivityLogsBody activityLogBody = new ActivityLogsBody ();
			activityLogBody.type = type;
			activityLogBody.duration = duration;
			activityLogBody.end = endTime;
			activityLogBody.redundant = redundant;
			// The series has two points, zero at the start and the total at the end: duration 1800
			// with calories 250 gives [{offset 0, value 0}, {offset 1800, value 250}]. Zero or
			// negative calories leave stats null.
			if (calories > 0) {
				activityLogBody.stats = new ActivityLogsBody.Stats ();
				activityLogBody.stats.calories = new List<ActivityLogsBody.Stats.Stat> ();
				activityLogBody.stats.calories.Add (new ActivityLogsBody.Stats.Stat () { offset = 0, value = 0 });
				activityLogBody.stats.calories.Add (new ActivityLogsBody.Stats.Stat () { offset = duration, value = calories });
			}
			AddBody (activityLogBody);
		}

		public ActivityLogsRequest (string access_token , string workoutId, LogActivityStats logStats, string type , long duration, long endTime, bool redundant = false) : base (access_token, "v1/activity_logs", "Bearer")
		{
			RequestFormat = RestSharp.DataFormat.Json;
			WorkoutActivityLogsBody activityLogBody = new WorkoutActivityLogsBody ();
			activityLogBody.type = type;
			activityLogBody.duration = duration;
			activityLogBody.end = endTime;
			activityLogBody.redundant = redundant;
			activityLogBody.stats = logStats;
			// An empty workout ID is sent as null rather than as an empty string.
			activityLogBody.workout_id = string.IsNullOrEmpty(workoutId) ? null : workoutId;
			AddBody (activityLogBody);
		}

		public void Execute (Action<ActivityLogsResponse> callback)
		{
			Execute<ActivityLogsResponse> (response => {
				
				if (callback != null) { 
					callback (response);
				}
			});
		}

		public class ActivityLogsBody
		{
			public class Stats
			{
				public class Stat
				{
					public Int64 offset { get; set; }

					public float value { get; set; }
				}

				public List<Stat> calories { get; set; }
			}

			public string type { get; set; }

			public Int64 duration { get; set; }	

			public Int64 end { get; set; }

			public bool redundant { get; set; }

			public Stats stats { get; set; }
		}

		public class WorkoutActivityLogsBody
		{
			public string type { get; set; }

			public Int64 duration { get; set; }	

			public Int64 end { get; set; }

			public bool redundant { get; set; }

			public string workout_id { get; set; }

			public LogActivityStats stats { get; set; }
		}
	}
}
