/*
 * Aggregate totals for one user. The manager raises UserStatsChanged after this row is saved
 * successfully.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;
namespace alriNor
{
	public class UserStats : OutsideDatabaseObject
	{
		public UserStats ()
		{
		}

		[ForeignKey(typeof(User))]
		public int UserId { get; set; }

		public double Calories { get; set; }

		public double DistanceMeters { get; set; }

		public double DurationMilliseconds { get; set; }

		public double ElevationGain { get; set; }

		public string Id { get; set; }

		public double WorkoutCount { get; set; }
	}
}
