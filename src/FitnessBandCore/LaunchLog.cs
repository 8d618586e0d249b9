/*
 * A SQLite row that holds a first-launch time as an integer and two boolean check flags.
 */
namespace FitnessBandCore {
    using SQLite;

    public class LaunchLog
    {
        [AutoIncrement,PrimaryKey]
        public int Id { get; set; }

        public int FirstLaunchTime { get; set; }
        public bool HasCheckedForCalsInClear { get; set; }
        public bool HasCheckedForWorkoutItemsClear { get; set; }
    }
}
