/*
 * A SQLite row for one leaderboard entry, with string constants for the RecordType and
 * RecordCategory columns.
 */
namespace FitnessBandCore {
	using System;

	using SQLite;

	using Newtonsoft.Json;

	using bellalio;

    public class LeaderBoardItem : FenrevioDbEntity
    {
        public const string RecordType_Daily = "daily";
        public const string RecordType_Alltime = "alltime";

        public const string RecordCategory_Steps = "steps";
        public const string RecordCategory_Meters = "meters";
        public const string RecordCategory_CaloriesBurned = "calories_burned";
        public const string RecordCategory_CaloriesConsumed = "calories_consumed";

        public LeaderBoardItem() {
			// do nothing
		}

		// sql functions
		public bool ShouldDeleteOnFail()
		{
			// Unlike the step, sleep and heart-rate items, this returns false and names no column
			// to keep.
			return false;
		}
		public string ColumnToKeep()
		{
			return string.Empty;
		}

		// list of all variables

		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public string UserId { get; set; }
		public bool SyncedToWeb { get; set; }
        public string RecordType { get; set; }
        public string RecordCategory { get; set; }
        public string Name { get; set; }
        public double Total { get; set; }
        public string ProfilePicUrl { get; set; }
        /// <summary>
        /// Stored as a DateTime, whereas the activity items in this namespace store their times as
        /// integers.
        /// </summary>
        public DateTime LastUpdated { get; set; }
	}
}
