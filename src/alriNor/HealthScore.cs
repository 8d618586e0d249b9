/*
 * Table row holding one user's health score figures. When saving, the repository looks up an
 * existing row through UserId, the User's _pk, and reuses it.
 */
using System;
using SQLiteNetExtensions.Attributes;
using SQLite;
namespace alriNor
{
	public class HealthScore : OutsideDatabaseObject
	{
		public HealthScore ()
		{
		}

		[ForeignKey(typeof(User))]
		public int UserId { get; set; }

		public double AdjustedScore { get; set; }

		public double GoalsBenchmark { get; set; }

		public string Id { get; set; }

		public double LastScore { get; set; }

		public double Score { get; set; }

		public DateTime Timestamp { get; set; }
	}
}
