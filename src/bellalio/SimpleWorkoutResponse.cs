/*
 * Reply to workout logging, exposing only the _id of the returned workoutLog.
 */
namespace bellalio
{
	public class SimpleWorkoutResponse: FenrevioResponse
	{
		public SimpleWorkoutResponse()
		{
		}

		public SimpleWorkoutLog workoutLog { get; set; }

		public class SimpleWorkoutLog
		{
			public SimpleWorkoutLog()
			{
			}

 			public string _id  { get; set; }
		}
	}
}
