/*
 * Flat summary of one activity log that BatchWorkoutLogRequest builds from a batch reply. It
 * merges the log's own figures with the title, target and images from its workout or list workout.
 */
namespace bellalio
{
    public class WorkoutLogResponse
    {
        public WorkoutLogResponse()
        {
        }

        public enum WorkoutEntity
        {
            Workout,
            ListWorkout
        }

        /// <summary>
        /// Says which kind of id workout_id holds.
        /// </summary>
        public WorkoutEntity WorkoutType { get; set; }
        public string activity_log_id { get; set; }
        public string workout_id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ShortDescription { get; set; }
        public string ImageURI { get; set; }
        public ListWorkoutResponse.ListWorkoutImages LBWImages { get; set; }
        public string activity_type { get; set; }
        public long start { get; set; }
        public long end { get; set; }
        public string target_type { get; set; }
        public double target_value { get; set; }
        public double Meters { get; set; }
        public double Duration { get; set; }
        public double Calories { get; set; }
        public int AverageBpm { get; set; }
        public int MaxBpm { get; set; }
        public int CompletedMovements { get; set; }
        public int TotalMovements { get; set; }
        /// <summary>
        /// Set by the conversion's target checks or when the log has no workout link; otherwise it
        /// stays false.
        /// </summary>
        public bool IsComplete { get; set; }
    }
}
