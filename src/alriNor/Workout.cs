/*
 * A workout route with its summary figures, linked to an Activity and an ActivityLog by their _pk
 * and owning the Point rows that make up the route.
 */
using System;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using SQLite;

namespace alriNor
{
	public class Workout : OutsideDatabaseObject
	{
		public Workout ()
		{
		}

		[ForeignKey(typeof(Activity))]
		public int ActivityId { get; set; }

		[ForeignKey(typeof(ActivityLog))]
		public int ActivityLogId { get; set; }

		public double AverageGrade { get; set; }

		public DateTime Date { get; set; }

		public double Distance { get; set; }

		public string Id { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Cascades all operations, so recursive saves and deletes of the workout, or of an
		/// Activity cascading into it, include every point.
		/// </summary>
		[OneToMany(CascadeOperations = CascadeOperation.All)]
		public List<Point> Points { get; set; }

		public double TotalElevationGain { get; set; }

		public double TotalElevationLoss { get; set; }

		public string Description { get; set; }
	}
}
