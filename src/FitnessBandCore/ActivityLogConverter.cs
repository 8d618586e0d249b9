/*
 * Builds an ActivityLog from a server LogActivityResponse. It copies the top-level timing fields
 * and the summary totals, then turns each of eight per-sample stat lists into a typed
 * StatsCollection through MigrateStats. The finished log is marked as already on the server and
 * stamped with the current UTC time as its sync date. The class keeps no state, and all the work
 * happens in the static ActivityLogFromResponse.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using alriNor;
using Newtonsoft.Json.Linq;
using bellalio;

/*
 * Convert server activity responses into ActivityLog objects.
 */
namespace FitnessBandCore
{
	public class ActivityLogConverter
	{
		public ActivityLogConverter()
		{
		}

		/// <summary>
		/// Appends one StatValue per response sample, in list order, so the last sample stays last
		/// and is the one ActivityLog.GetCurrentStat returns. collection.Values must already be a
		/// list, and a null stats list throws at the foreach.
		/// </summary>
		static void MigrateStats(StatsCollection collection, List<bellalio.LogActivityResponse.Stats.Stat> stats)
		{
			foreach (var hstat in stats) {
				collection.Values.Add(new StatValue() {
					Offset = hstat.offset,
					Value = hstat.value
				});
			}
		}

		public static alriNor.ActivityLog ActivityLogFromResponse(bellalio.LogActivityResponse response)
		{
			var act = new alriNor.ActivityLog();
			act.ActivityId = response.id;
			act.Duration = response.duration;
			act.EndTime = response.end;
			act.StartTime = response.start;
			// Reading summary assumes the response has one; a null summary throws here, before any
			// stats are copied.
			act.Meters = response.summary.total_meters;
			act.ElevationGain = response.summary.total_elevation_gain;
			act.ElevationLoss = response.summary.total_elevation_loss;
			act.AverageHeartRate = response.summary.average_bpm;
			act.Calories = response.summary.total_calories;
			act.Type = response.type;

			act.WorkoutId = response.workout_id;

			// These Type strings are the keys that ActivityLog.GetCurrentStat matches, so "bpm",
			// "calories" and "mps" line up with its heart-rate, calorie and speed getters.
			var bpm = new StatsCollection() { Type = "bpm", Values = new List<StatValue>() };
			var cals = new StatsCollection() { Type = "calories", Values = new List<StatValue>() };
			var elev = new StatsCollection() { Type = "elev", Values = new List<StatValue>() };
			var incl = new StatsCollection() { Type = "incline", Values = new List<StatValue>() };
			var meters = new StatsCollection() { Type = "meters", Values = new List<StatValue>() };
			var mps = new StatsCollection() { Type = "mps", Values = new List<StatValue>() };
			var resist = new StatsCollection() { Type = "resistance", Values = new List<StatValue>() };
			var watts = new StatsCollection() { Type = "watts", Values = new List<StatValue>() };

			MigrateStats(bpm, response.stats.bpm);
			MigrateStats(cals, response.stats.calories);
			MigrateStats(elev, response.stats.elevation);
			MigrateStats(incl, response.stats.incline);
			MigrateStats(meters, response.stats.meters);
			MigrateStats(mps, response.stats.mps);
			MigrateStats(resist, response.stats.resistance);
			MigrateStats(watts, response.stats.watts);

			act.Stats = new alriNor.Stats();
			act.Stats.StatCollections = new List<StatsCollection>();
			act.Stats.StatCollections.Add(bpm);
			act.Stats.StatCollections.Add(cals);
			act.Stats.StatCollections.Add(elev);
			act.Stats.StatCollections.Add(incl);
			act.Stats.StatCollections.Add(meters);
			act.Stats.StatCollections.Add(mps);
			act.Stats.StatCollections.Add(resist);
			act.Stats.StatCollections.Add(watts);
			
			act.IsOnServer = true;
			// This is the moment of conversion, taken from the local clock and converted to UTC,
			// not a time sent by the server.
			act.SyncDate = DateTime.Now.ToUniversalTime();
			act.strUserId = response.userId;

			return act;

		}
	}
}
