/*
 * Describes a list workout as a sequence of movements plus per-audience image sets; the batch log
 * conversion reuses its image type for WorkoutLogResponse. Each movement stores a single count
 * whose meaning depends on its measurement string, and the derived properties split that count
 * into reps or duration.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
    public class ListWorkoutResponse : FenrevioResponse
    {
        public ListWorkoutResponse()
        {
        }

        public string id { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string short_description { get; set; }
        public ListWorkoutImages images { get; set; }
        public int heart_rate { get; set; }
        public string duration_type { get; set; }
        public string target_asset { get; set; }
        public List<string> target_areas { get; set; }
        public List<string> required_equipment { get; set; }
        public int total_duration { get; set; }
        public string fitness_goal { get; set; }
        public string fitness_level { get; set; }
        public int calorie_estimate { get; set; }
        public List<Movement> movements { get; set; }

        /// <summary>
        /// measurement must be non-null before any derived property is read, since each one calls
        /// Equals on it.
        /// </summary>
        public class Movement
        {
            public Movement()
            {
            }

            public string movement { get; set; }

            public string measurement { get; set; }

            public long count { get; set; }

            public long start_delay { get; set; }

            /// <summary>
            /// Only the exact string restseconds marks a rest, and its count still reads as
            /// duration.
            /// </summary>
            public bool is_rest { get { return measurement.Equals("restseconds"); } }

            /// <summary>
            /// For reps, count is the repetition total and duration is 0; for any other
            /// measurement, count is the duration. For example, reps with count 12 gives reps 12
            /// and duration 0, and restseconds with count 30 gives duration 30 and reps 0.
            /// </summary>
            public long duration { get { return measurement.Equals("reps") ? 0 : this.count; } }

            public int reps { get { return measurement.Equals("reps") ? (int)this.count : 0; } }
        }

        public class CelebrityImages
        {
            public CelebrityImages()
            {
            }

            public string small { get; set; }

            public string medium { get; set; }

            public string large { get; set; }

            public string thumbnail { get; set; }
        }

        public class MaleImages
        {
            public MaleImages()
            {
            }

            public string small { get; set; }

            public string medium { get; set; }

            public string large { get; set; }

            public string thumbnail { get; set; }
        }

        public class FemaleImages
        {
            public FemaleImages()
            {
            }

            public string small { get; set; }

            public string medium { get; set; }

            public string large { get; set; }

            public string thumbnail { get; set; }
        }

        /// <summary>
        /// Groups the three image sets, which share the same four size fields.
        /// </summary>
        public class ListWorkoutImages
        {
            public ListWorkoutImages()
            {
            }

            public CelebrityImages celebrity { get; set; }
            public MaleImages male { get; set; }
            public FemaleImages female { get; set; }
        }
    }
}
