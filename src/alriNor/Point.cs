/*
 * One sample along a workout route, linked to its Workout by WorkoutId and loaded through
 * Workout.Points.
 */
using System;
using SQLiteNetExtensions.Attributes;
using SQLite;
namespace alriNor
{
	public class Point : OutsideDatabaseObject
	{
		public Point ()
		{
		}

		[ForeignKey(typeof(Workout))]
		public int WorkoutId { get; set; }

		public double Lat { get; set; }

		public double Lng { get; set; }

		public double Dist { get; set; }

		/// <summary>
		/// Nullable, so a point may lack elevation; the other numeric fields default to 0 instead.
		/// </summary>
		public Nullable<double> Elev { get; set; }

		public double TDist { get; set; }

		public double Grade { get; set; }

		public bool HasSnappedToRoad { get; set; }

		public string Id { get; set; }

		public double Speed { get; set; }

		public int BPM { get; set; }

		public DateTime Time { get; set; }

		public double Offset { get; set; }
	}
}
