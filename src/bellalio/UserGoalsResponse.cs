/*
 * Holds the daily targets read back, with the same six integer fields that UpdateUserGoalsRequest
 * sends under goals.
 */
namespace bellalio
{
    public class UserGoalsResponse : FenrevioResponse
    {
        public class Goals
        {
            public int steps { get; set; }
            public int meters { get; set; }
            public int caloriesBurned { get; set; }
            public int caloriesConsumed { get; set; }
            public int netCalories { get; set; }
            public int sleep { get; set; }
        }
        public Goals goals { get; set; }
    }
}
