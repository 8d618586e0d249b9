/*
 * The web-service stand-in's activity tables (ActivityEndpoints): the workouts the app logs
 * (v1/activity_logs) and the user's daily targets (activities/daily-target); and the queries over the
 * activity table that the daily reports fill (Store.Social) and over the food diary (Store.Food).
 */
using System.Collections.Generic;
using SQLite;

namespace FenrevioServer
{
	[Table ("activity_logs")]
	public class ActivityLogRow
	{
		[PrimaryKey] public string Id { get; set; }
		[Indexed] public string UserId { get; set; }
		public string Type { get; set; }
		/// <summary>Unix milliseconds.</summary>
		public long Start { get; set; }
		public long End { get; set; }
		/// <summary>Milliseconds.</summary>
		public long Duration { get; set; }
		public string WorkoutId { get; set; }
		public bool Redundant { get; set; }
		/// <summary>The log's stats (bpm, calories, meters, ... as offset and value pairs) as JSON.</summary>
		public string Stats { get; set; }
		public string Created { get; set; }
	}

	[Table ("daily_targets")]
	public class DailyTargetRow
	{
		[PrimaryKey] public string UserId { get; set; }
		public int Steps { get; set; }
		public int Meters { get; set; }
		public int CaloriesBurned { get; set; }
		public int CaloriesConsumed { get; set; }
		public int NetCalories { get; set; }
		/// <summary>Minutes.</summary>
		public int Sleep { get; set; }
	}

	public partial class Store
	{
		bool activityTables;

		void ActivityTables ()
		{
			if (activityTables)
				return;
			db.CreateTable<ActivityLogRow> ();
			db.CreateTable<DailyTargetRow> ();
			activityTables = true;
		}

		/// <summary>The user's reported amounts that start in [start, end) (unix ms), oldest first.</summary>
		public List<ActivityRow> Activities (string userId, long start, long end)
		{
			lock (gate) {
				SocialTables ();
				return db.Query<ActivityRow> ("SELECT * FROM activity WHERE UserId = ? AND StartTime >= ? AND StartTime < ? ORDER BY StartTime", userId, start, end);
			}
		}

		/// <summary>The foods the user logged (food/log, Store.Food), with the food each is of.</summary>
		public List<(FoodLogRow log, FoodRow food)> LoggedFoods (string userId)
		{
			lock (gate) {
				var logged = new List<(FoodLogRow, FoodRow)> ();
				foreach (var log in db.Query<FoodLogRow> ("SELECT * FROM food_log WHERE UserId = ?", userId))
					logged.Add ((log, db.Find<FoodRow> (log.FoodId)));
				return logged;
			}
		}

		public ActivityLogRow AddActivityLog (ActivityLogRow log)
		{
			lock (gate) {
				ActivityTables ();
				log.Id = NewId ();
				log.Created = Now ();
				db.Insert (log);
				return log;
			}
		}

		/// <summary>The user's logs that end after and start before the times given (unix ms; 0: no bound), of that type when one is given.</summary>
		public List<ActivityLogRow> ActivityLogs (string userId, long after, long before, string type)
		{
			lock (gate) {
				ActivityTables ();
				return db.Query<ActivityLogRow> ("SELECT * FROM activity_logs WHERE UserId = ? AND End >= ? AND (? = 0 OR Start <= ?) AND (? = '' OR Type = ?) ORDER BY Start",
				                                 userId, after, before, before, type, type);
			}
		}

		/// <summary>The user's targets; a user who never set any has all of them 0.</summary>
		public DailyTargetRow DailyTargets (string userId)
		{
			lock (gate) {
				ActivityTables ();
				return db.Find<DailyTargetRow> (userId) ?? new DailyTargetRow { UserId = userId };
			}
		}

		public void SaveDailyTargets (DailyTargetRow targets)
		{
			lock (gate) {
				ActivityTables ();
				db.InsertOrReplace (targets);
			}
		}
	}
}
