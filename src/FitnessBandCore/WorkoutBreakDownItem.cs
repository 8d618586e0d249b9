/*
 * A SQLite row for one minute of a workout, with an integer WorkoutItemId column that carries no
 * foreign-key attribute.
 */
namespace FitnessBandCore {
    using SQLite;

    public class WorkoutBreakDownItem
    {
        public WorkoutBreakDownItem() { }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int WorkoutItemId { get; set; }

        public double AverageSpeedKph { get; set; }
        public int HeartRate { get; set; }
        public int MinuteOfWorkout { get; set; }
	}
}
