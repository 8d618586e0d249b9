/*
 * The web-service stand-in's social tables (SocialEndpoints): who follows whom (a follow waits for
 * approval when the followed user's privacy asks for it) and the activity the app reports for its
 * user (activities/daily/report and /update), which the leaderboard adds up and activities/daily/get
 * gives back (ActivityEndpoints).
 */
using System.Collections.Generic;
using System.Text.Json.Nodes;
using SQLite;

namespace FenrevioServer
{
	[Table ("follows")]
	public class FollowRow
	{
		[PrimaryKey] public string Id { get; set; }
		[Indexed] public string FollowerId { get; set; }
		[Indexed] public string FolloweeId { get; set; }
		/// <summary>Asked, not yet approved by the followed user.</summary>
		public bool Pending { get; set; }
	}

	[Table ("activity")]
	public class ActivityRow
	{
		[PrimaryKey] public string Id { get; set; }
		[Indexed] public string UserId { get; set; }
		/// <summary>steps, meters, caloriesBurned or caloriesConsumed (the leaderboard's categories), sleep, heartRate or active.</summary>
		public string Category { get; set; }
		public double Amount { get; set; }
		/// <summary>Unix milliseconds the amount starts at (a reading's time stamp).</summary>
		public long StartTime { get; set; }
		/// <summary>Unix milliseconds the amount ends at (a reading: its start).</summary>
		public long EndTime { get; set; }
		/// <summary>The kind within the category: a sleep's type (deep, light, awake), calories' activity; "" for none.</summary>
		public string Details { get; set; }
	}

	public partial class Store
	{
		bool socialTables;

		void SocialTables ()
		{
			if (socialTables)
				return;
			db.CreateTable<FollowRow> ();
			db.CreateTable<ActivityRow> ();
			socialTables = true;
		}

		/// <summary>Users whose username, email or name holds the query, the caller left out.</summary>
		public List<UserRow> LookupUsers (string query, string callerId)
		{
			string like = "%" + query.Trim () + "%";
			lock (gate)
				return db.Query<UserRow> ("SELECT * FROM users WHERE Id <> ? AND (Username LIKE ? OR Email LIKE ? OR json_extract(Profile, '$.personal.firstname') || ' ' || json_extract(Profile, '$.personal.lastname') LIKE ?) ORDER BY Username",
				                          callerId, like, like, like);
		}

		/// <summary>Follows, unfollows, approves or ignores a follow request, or removes a follower; false for an unknown action.</summary>
		public bool Follow (UserRow caller, UserRow other, string action)
		{
			lock (gate) {
				SocialTables ();
				switch (action) {
				case "follow":
					if (db.FindWithQuery<FollowRow> ("SELECT * FROM follows WHERE FollowerId = ? AND FolloweeId = ?", caller.Id, other.Id) == null) {
						bool approve = JsonNode.Parse (other.Profile) ["privacy"]?["approveFollowers"]?.GetValue<bool> () == true;
						db.Insert (new FollowRow { Id = NewId (), FollowerId = caller.Id, FolloweeId = other.Id, Pending = approve });
					}
					return true;
				case "unfollow":
					db.Execute ("DELETE FROM follows WHERE FollowerId = ? AND FolloweeId = ?", caller.Id, other.Id);
					return true;
				case "approve":
					db.Execute ("UPDATE follows SET Pending = 0 WHERE FollowerId = ? AND FolloweeId = ?", other.Id, caller.Id);
					return true;
				case "ignore":
					db.Execute ("DELETE FROM follows WHERE FollowerId = ? AND FolloweeId = ? AND Pending = 1", other.Id, caller.Id);
					return true;
				case "remove":
					db.Execute ("DELETE FROM follows WHERE FollowerId = ? AND FolloweeId = ?", other.Id, caller.Id);
					return true;
				}
				return false;
			}
		}

		/// <summary>The users the user follows (approved follows only).</summary>
		public List<UserRow> Following (string userId)
		{
			lock (gate) {
				SocialTables ();
				return db.Query<UserRow> ("SELECT users.* FROM users JOIN follows ON follows.FolloweeId = users.Id WHERE follows.FollowerId = ? AND follows.Pending = 0 ORDER BY users.Username", userId);
			}
		}

		/// <summary>The follows the user takes part in, as follower or as the one followed, pending ones too.</summary>
		public List<FollowRow> Follows (string userId)
		{
			lock (gate) {
				SocialTables ();
				return db.Query<FollowRow> ("SELECT * FROM follows WHERE FollowerId = ? OR FolloweeId = ?", userId, userId);
			}
		}

		/// <summary>Keeps a reported amount; a second report of the same category, kind and start replaces the first.</summary>
		public void ReportActivity (string userId, string category, double amount, long startTime, long endTime, string details)
		{
			lock (gate) {
				SocialTables ();
				db.Execute ("DELETE FROM activity WHERE UserId = ? AND Category = ? AND StartTime = ? AND IFNULL(Details, '') = ?", userId, category, startTime, details);
				db.Insert (new ActivityRow { Id = NewId (), UserId = userId, Category = category, Amount = amount, StartTime = startTime, EndTime = endTime, Details = details });
			}
		}

		/// <summary>The user's total of a category from a time on (unix ms), and the start of the latest amount; null when none.</summary>
		public (double total, long last)? ActivityTotal (string userId, string category, long since)
		{
			lock (gate) {
				SocialTables ();
				var rows = db.Query<ActivityRow> ("SELECT * FROM activity WHERE UserId = ? AND Category = ? AND StartTime >= ?", userId, category, since);
				if (rows.Count == 0)
					return null;
				double total = 0;
				long last = 0;
				foreach (var row in rows) {
					total += row.Amount;
					last = System.Math.Max (last, row.StartTime);
				}
				return (total, last);
			}
		}
	}
}
