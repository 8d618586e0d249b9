using System;
using Newtonsoft.Json;
using SQLite;
using System.Linq;
using bellalio;
using System.Diagnostics;
using SQLiteNetExtensions.Attributes;

namespace alriNor
{
    /// <summary>
    /// Represents a user's results from a workout or activity.
    /// </summary>
	public class ActivityLog : OutsideDatabaseObject
	{
        /// <summary>
        /// Constructor.
        /// </summary>
		public ActivityLog()
		{
		}

        /// <summary>
        /// Foreign key on the User properly.
        /// </summary>
        [ForeignKey(typeof(User))]
        public string UserId { get; set; }

        /// <summary>
        /// Alias field name for 'id'. Used in various parsing and communication.
        /// </summary>
        public string ActivityId { get; set; }

        // Identity string to compare this Activity in the pipeline against.
        public string ActivitySessionId { get; set; }

        /// <summary>
        /// Id that identifies all of the user's activity totals rows in the database.
        /// </summary>
        public string ActivityTotalsId { get; set; }

        /// <summary>
        /// Average cadence in rpm throughout the session.
        /// </summary>
        public double AverageCadence { get; set; }

        /// <summary>
        /// Average bpm throughout the session.
        /// </summary>
        public double AverageHeartRate { get; set; }

        /// <summary>
        /// Calories spent during the session.
        /// </summary>
        public double Calories { get; set; }

        /// <summary>
        /// True if the session counts as a completed challenge exercise.
        /// </summary>
        public bool CompleteChallenge { get; set; }

        /// <summary>
        /// Total duration in seconds that this Activity took to complete.
        /// </summary>
        public double Duration { get; set; }

        /// <summary>
        /// The real event associated with this session, if any.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public Event Event { get; set; }

        /// <summary>
        /// Is elevation data inconsistent?
        /// </summary>
        public bool ElevationError { get; set; }

        /// <summary>
        /// Elevation gained during an outside session.
        /// </summary>
        public double ElevationGain { get; set; }

        /// <summary>
        /// Elevation lost during an outside session.
        /// </summary>
        public double ElevationLoss { get; set; }

        /// <summary>
        /// Epoch time the activity session ended at.
        /// </summary>
        public double EndTime { get; set; }

        /// <summary>
        /// The ID of the real event (corresponding to Event.Id) associated with this session, if any.
        /// </summary>
        public string EventId { get; set; }

        /// <summary>
        /// Goal associated with this session.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public Goal Goal { get; set; }

        /// <summary>
        /// Did the user complete the session?
        /// </summary>
        public bool Finished { get; set; }

        /// <summary>
        /// How did the user perceive they felt on a scale from 1 to 10? 10 is hardest.
        /// </summary>
        public int HowFelt { get; set; }

        /// <summary>
        /// Unique id for this session. The ID originates from the activity server, not SQLite.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Is the user still actively recording this session?
        /// </summary>
        public bool InProgress { get; set; }

        /// <summary>
        /// Did the user mark this session as a favorite session?
        /// </summary>
        public bool IsFavorite { get; set; }

        /// <summary>
        /// Portofolio entry flag, whether or not the post has been fleshed out with
        /// specific values, or if it is in a state where it is just the event entry.
        /// </summary>
        public bool IsOnServer { get; set; }

        /// <summary>
        /// User defined or provided location for this session.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// True if the user logged this manually.
        /// </summary>
        public bool ManuallyLogged { get; set; }

        /// <summary>
        /// Path to a static map image for this session.
        /// </summary>
        public string MapStaticImagePath { get; set; }

        /// <summary>
        /// Maximum bpm recorded while the user was performing the session.
        /// </summary>
		public int MaxHeartRate { get; set; }
		
		/// <summary>
		/// Total meters achieved from the start of a session till the end.
		/// </summary>
        public double Meters { get; set; }

        /// <summary>
        /// Minimum bpm recorded while the user was performing the session.
        /// </summary>
		public int MinHeartRate { get; set; }

        /// <summary>
        /// Any notes the user inputted on the post-activity dialog.
        /// </summary>
        public string Notes { get; set; }
		
		/// <summary>
		/// Epoch time this activity started.
		/// </summary>
		public double StartTime { get; set; }

        /// <summary>
        /// The surface the user was exercising on, as determined by their user prefs.
        /// </summary>
        public string Surface { get; set; }

        /// <summary>
        /// Workout created and in progress with this current activity log.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public Workout Workout { get; set; }

        /// <summary>
        /// Wearable data session id for every Wearable Activity Log - parse Device Data timestamp to the second and all records until
        /// the next Log title is encountered are part of that activity
        /// </summary>
	    public string Wpl { get; set; }
        /// <summary>
        /// Stat data object containing detailed metrics for the complete session.
        /// </summary>
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public Stats Stats { get; set; }
	    public long? WearWorkoutId {get; set; }
		public string WorkoutId { get; set; }
        public string strUserId { get; set; }

        /// <summary>
        /// Time this Activity transaction was last synced with the server.
        /// </summary>
        public DateTime SyncDate { get; set; }

        /// <summary>
        /// Time this Activity took to complete, in seconds.
        /// </summary>
        /// <value>The wear time.</value>
        public double WearTime { get; set; }

        /// <summary>
        /// UNIX time this activity finished. Same as timeCreated on the server.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// User defined title associated with this Activity, which is displayed immediately prior to execution.
		/// Currently only non-null for Event objects.
        /// </summary>
		public string Title { get; set; }

        /// <summary>
        /// Server defined type of workout. Local and server can sometimes not agree about what this type is defined as.
        /// </summary>
        public string Type { get; set; }

		/// <summary>
		/// Description of this challenge activity.
		/// </summary>
		public string ActivityDescription { get; set; }

        /// <summary>
		/// Weather conditions at the time of the session, as determined by the user.
		/// </summary>
        public string Weather { get; set; }

        /// <summary>
        /// Gets the current speed, as recorded in the MPS stat data.
        /// </summary>
        public double GetCurrentSpeed()
        {
            return GetCurrentStat("mps");
        }

        /// <summary>
        /// Gets the incline.
        /// </summary>
        public double GetCurrentIncline()
        {
            return GetCurrentStat("inc");
        }

        /// <summary>
        /// Gets the current HR.
        /// </summary>
        public double GetCurrentHeartRate()
        {
            return GetCurrentStat("bpm");
        }

        /// <summary>
        /// Gets the current calories.
        /// </summary>
        public double GetCurrentCalories()
        {
            return GetCurrentStat("calories");
        }

        /// <summary>
        /// Returns the last recorded value of the given stat type, or 0 if there is none.
        /// </summary>
        /// <param name="type">Type of stat we're interested in.</param>
        public double GetCurrentStat(string type)
        {
            var collection = Stats.StatCollections.FirstOrDefault(x => x.Type == type);
            if (collection != null && collection.Values.Count > 0)
            {
                var lastVal = collection.Values.LastOrDefault();
                return lastVal.Value;
            }
            return 0;
        }

    }
}
