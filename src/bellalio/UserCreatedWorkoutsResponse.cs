/*
 * Shapes the list of workouts a user has created. Each UserCreatedWorkout carries summary fields
 * (type, title, distance, calories, ids, date, thumbnail) and a nested Stats block of minimum,
 * maximum, average, total and starting figures. Every numeric value is a double and the date is a
 * raw string, so callers parse or round as they need.
 */
using System.Collections.Generic;

namespace bellalio
{
    public class UserCreatedWorkoutsResponse : FenrevioResponse
    {
        public class UserCreatedWorkout
        {
            /// <summary>
            /// Per-workout extremes, averages, totals and starting values, each held as a double.
            /// </summary>
            public class Stats
            {
                public double max_incline { get; set; }
                public double min_incline { get; set; }
                public double max_rpm { get; set; }
                public double max_mps { get; set; }
                public double max_resistance { get; set; }
                public double min_mets { get; set; }
                public double max_mets { get; set; }
                public double avg_mets { get; set; }
                public double total_seconds { get; set; }
                public double total_meters { get; set; }
                public double total_calories { get; set; }
                public double total_elevation_gain { get; set; }
                public double start_mps { get; set; }
                public double start_rpm { get; set; }
            }

            public string type { get; set; }
            public double distance { get; set; }
            public string title { get; set; }
            public double calories { get; set; }
            public string wid { get; set; }
            public double maxIncline { get; set; }
            public string thumbnailUrl { get; set; }
            public string routeId { get; set; }
            public string userId { get; set; }
            public string date { get; set; }
            public Stats stats { get; set; }
        }

        public List<UserCreatedWorkout> workouts { get; set; }
    }
}
