/*
 * A SQLite row for one workout: its times, duration, rest, steps, distance, speed, heart rate and
 * power figures, plus a web id and a FromBand flag.
 */
using SQLite; 
using System.Collections.Generic; 
using SQLite;
using SQLite;
using System.Collections.Generic;
using bellalio;

namespace FitnessBandCore
{
	public class WorkoutItem : FenrevioDbEntity
	{
		public WorkoutItem() {
			// do nothing
		}

		// list of all variables

		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public string UserId 			{ get; set; }
		public string Title 			{ get; set; }
		public bool SyncedToWeb 		{ get; set; }

		public int StartTime 			{ get; set; }
		public int EndTime 				{ get; set; }
		public int CaloriesBurned 		{ get; set; }
		public int Duration 			{ get; set; }

		public int RestDuration 		{ get; set; }
		public int TimesRested 		{ get; set; }
		public int Steps				{ get; set; }
		public int Meters				{ get; set; }

		public double AverageSpeedKph 	{ get; set; }
		public double MaxSpeedKph 		{ get; set; }

		public string WebWorkoutId 		{ get; set; }
		public bool FromBand 			{ get; set; }

        public double ElevationGain { get; set; }
        public double AverageWatts { get; set; }
        public double AverageHeartRate { get; set; }
        public double MaxHeartRate { get; set; }
		public bool Deleted 			{ get; set; }

		/// <summary>
		/// SQLite-net neither stores nor loads this list and the constructor leaves it null, so a
		/// queried WorkoutItem has no breakdown until code assigns one.
		/// </summary>
		[Ignore]
		public List<WorkoutBreakDownItem> BreakDownItems { get; set; }
	}
}
