/*
 * Table row pairing a goal Type with a numeric Value, tied to an ActivityLog by WorkoutId.
 */
using System;
using SQLiteNetExtensions.Attributes;
using SQLite;
 
namespace alriNor
{
	public class Goal : OutsideDatabaseObject
	{
		public Goal ()
		{
		}

		[ForeignKey(typeof(ActivityLog))]
		public int WorkoutId { get; set; }

		public string Type { get; set; }

		public double Value { get; set; }
	}
}
