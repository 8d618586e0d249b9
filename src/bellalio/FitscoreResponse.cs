/*
 * Fetches a user's fitness score. FitScoreRequest sends the token and user id to the health_score
 * endpoint, and the reply is deserialized into FitScoreResponse. Its score object holds the
 * current, adjusted and last values plus five component breakdowns. Each breakdown repeats the
 * same percent, score and weight trio in its own class, so code that treats them alike must handle
 * each type separately.
 */
using System;

namespace bellalio
{
    public class FitScoreRequest : FenrevioGetRequest
    {
        public FitScoreRequest(string accessToken, string userId) : base("health_score")
        {
            // Both values must be non-empty, or the constructor throws before anything is sent.
            if (String.IsNullOrEmpty(accessToken) || String.IsNullOrEmpty(userId))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            AddParameter("access_token", accessToken);
            AddParameter("userId", userId);
        }

        public void Execute(Action<FitScoreResponse> callback)
        {
            this.Execute<FitScoreResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }

    /// <summary>
    /// score stays null when the reply carries no score object.
    /// </summary>
    public class FitScoreResponse : FenrevioResponse
    {
        public FitScoreResponse() { }

        public FitScore score { get; set; }
    }

    /// <summary>
    /// _id and __v are mapped as strings. timestamp is a DateTime, so the reply's timestamp must
    /// parse as a date.
    /// </summary>
    public class FitScore 
    {
        public FitScore() { }

        public int adjustedScore { get; set; }
        public int score { get; set; }
        public int lastScore { get; set; }
        public string userId { get; set; }
        public string _id { get; set; }
        public string __v { get; set; }
        public Goal goals { get; set; }
        public WorkoutTime workoutTime { get; set; }
        public WorkoutFrequency workoutFrequency { get; set; }
        public NetCalories netCalories { get; set; }
        public Calories calories { get; set; }
        public DateTime timestamp { get; set;}

        /// <summary>
        /// Maps the goals object; the four classes after it share exactly this shape.
        /// </summary>
        public class Goal
        {
            public Goal() { }

            public int percent { get; set; }
            public int score { get; set; }
            public int weight { get; set; }
        }

        public class WorkoutTime
        {
            public WorkoutTime() { }

            public int percent { get; set; }
            public int score { get; set; }
            public int weight { get; set; }
        }

        public class WorkoutFrequency
        {
            public WorkoutFrequency() { }
            
            public int percent { get; set; }
            public int score { get; set; }
            public int weight { get; set; }
        }

        public class NetCalories
        {
            public NetCalories() { }

            public int percent { get; set; }
            public int score { get; set; }
            public int weight { get; set; }
        }

        public class Calories
        {
            public Calories() { }

            public int percent { get; set; }
            public int score { get; set; }
            public int weight { get; set; }
        }
    }
}
