/*
 * SQLite-mapped record of a scheduled feed item for one user. It holds workout, activity log,
 * challenge, API item and feed ids, along with a title, meal type and calorie values.
 */
using System;
using bellalio;
using SQLite;

namespace FitnessBandCore
{
    public class CalendarItem : FenrevioDbEntity
    {
        /// <summary>
        /// SQLite assigns Id on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string UserId { get; set; }

        public FeedBatchResponse.FeedResponseType Type { get; set; }

        public bool SyncedToWeb { get; set; }

        // Unix time this item was scheduled
        public int Time { get; set; }

        public string WorkoutId { get; set; }

        public string ActivityLogId { get; set; }

        public string ChallengeId { get; set; }

        public string ApiItemId { get; set; }

        public string Title { get; set; }

        public string FeedId { get; set; }

        public bool IsListWorkout { get; set; }

        public string VideoHeader { get; set; }

        public int MealType { get; set; }

        public int Calories { get; set; }

        /// <summary>
        /// Ignore keeps this computed value out of the table; each read converts the stored Unix
        /// Time to local time.
        /// </summary>
        [Ignore]
        public DateTime Date => DateTimeUtils.UnixTimeToDateTime(Time).ToLocalTime();
    }
}
