/*
 * The news feed's and profile history's items, read from what the server already keeps (see
 * FeedEndpoints): the activity the app reports (activities/daily/report, the activity table) as one
 * day per user and UTC date, and the foods users log (food/log, the food_log table) with their food.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace FenrevioServer
{
	/// <summary>A user's reported activity of one UTC date: its id is "{userId}-{yyyyMMdd}".</summary>
	public class FeedDay
	{
		public string Id;
		public string UserId;
		/// <summary>Unix ms of the start of the day's first reading and the end of its latest.</summary>
		public long First, Last;
		public double Meters, CaloriesBurned, ActiveMinutes;
	}

	public partial class Store
	{
		/// <summary>The users' reported days that have a distance, with a reading between since and until (unix ms).</summary>
		public List<FeedDay> FeedDays (IEnumerable<string> userIds, long since, long until)
		{
			var days = new Dictionary<string, FeedDay> ();
			foreach (var userId in userIds) {
				List<ActivityRow> rows;
				lock (gate) {
					SocialTables ();
					rows = db.Query<ActivityRow> ("SELECT * FROM activity WHERE UserId = ? AND StartTime >= ? AND StartTime <= ?", userId, since, until);
				}
				foreach (var row in rows) {
					string id = userId + "-" + DateTimeOffset.FromUnixTimeMilliseconds (row.StartTime).UtcDateTime.ToString ("yyyyMMdd");
					if (!days.TryGetValue (id, out var day))
						days [id] = day = new FeedDay { Id = id, UserId = userId, First = row.StartTime, Last = row.StartTime };
					day.First = Math.Min (day.First, row.StartTime);
					day.Last = Math.Max (day.Last, Math.Max (row.StartTime, row.EndTime));
					if (row.Category == "meters")
						day.Meters += row.Amount;
					else if (row.Category == "caloriesBurned")
						day.CaloriesBurned += row.Amount;
					else if (row.Category == "active")
						day.ActiveMinutes += row.Amount;
				}
			}
			return days.Values.Where (d => d.Meters > 0).ToList ();
		}

		/// <summary>The foods the users logged between since and until (unix ms), each with its time (unix ms) and food.</summary>
		public List<(FoodLogRow log, long time, FoodRow food)> FeedFoods (IEnumerable<string> userIds, long since, long until)
		{
			var foods = new List<(FoodLogRow, long, FoodRow)> ();
			foreach (var userId in userIds) {
				List<FoodLogRow> logs;
				lock (gate)
					logs = db.Query<FoodLogRow> ("SELECT * FROM food_log WHERE UserId = ?", userId);
				foreach (var log in logs) {
					long time = LoggedAt (log);
					var food = FindFood (log.FoodId);
					if (food != null && time >= since && time <= until)
						foods.Add ((log, time, food));
				}
			}
			return foods;
		}

		/// <summary>When a food was logged: its timestamp as the app sends it ("yyyy-MM-dd HH:mm:ss +0000"), else when it reached the server.</summary>
		static long LoggedAt (FoodLogRow log)
		{
			if (!DateTimeOffset.TryParseExact (log.Timestamp ?? "", "yyyy-MM-dd HH:mm:ss zzz", CultureInfo.InvariantCulture, DateTimeStyles.None, out var time))
				time = DateTimeOffset.Parse (log.Created, CultureInfo.InvariantCulture);
			return time.ToUnixTimeMilliseconds ();
		}

		/// <summary>Whether a feed entity ("Food:{food log id}", "Day:{day id}") names an item.</summary>
		public bool FeedEntityExists (string entity)
		{
			int colon = entity.IndexOf (':');
			string type = colon < 0 ? entity : entity.Substring (0, colon), id = entity.Substring (colon + 1);
			if (type == "Food")
				lock (gate)
					return db.Find<FoodLogRow> (id) != null;
			int dash = id.LastIndexOf ('-');
			if (type != "Day" || dash < 0 || !DateTime.TryParseExact (id.Substring (dash + 1), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var date))
				return false;
			long start = new DateTimeOffset (date, TimeSpan.Zero).ToUnixTimeMilliseconds ();
			return FeedDays (new[] { id.Substring (0, dash) }, start, start + 86400000 - 1).Count > 0;
		}
	}
}
