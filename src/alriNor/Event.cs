/*
 * Table row for one calendar entry. Its three integer foreign keys tie it to an Activity, an
 * ActivityLog and a Calendar by their _pk values.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;
namespace alriNor
{
	public class Event : OutsideDatabaseObject
	{
		public Event ()
		{
		}

		/// <summary>
		/// This key refers to the Activity table, not to Workout.
		/// </summary>
		[ ForeignKey (typeof(Activity))]
		public int WorkoutId { get; set; }

		[ForeignKey(typeof(ActivityLog))]
		public int WorkoutLogId { get; set; }

		[ForeignKey(typeof(Calendar))]
		public int CalendarId { get; set; }

		/// <summary>
		/// AllDay, CheckedCompleted, Completed and Editable are stored as strings, not bools, and
		/// Start and End are strings, not DateTime values.
		/// </summary>
		public string AllDay { get; set; }

		public string CheckedCompleted { get; set; }

		public string Completed { get; set; }

		public string Editable { get; set; }

		public string End { get; set; }

		public string Id { get; set; }

		public string Start { get; set; }

		public string Title { get; set; }

		public string Url { get; set; }

		public string UserId { get; set; }
	}
}
