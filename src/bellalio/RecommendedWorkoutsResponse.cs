/*
 * Holds recommended workouts in two lists, one of equipment workouts and one of list workouts.
 */
using System.Collections.Generic;

namespace bellalio
{
	public class RecommendedWorkoutsResponse : FenrevioResponse
	{
		public RecommendedWorkoutsResponse ()
		{
		}

		public List<EquipmentWorkoutResponse> workouts{ get; set; }

		public List<ListWorkoutResponse> listWorkouts{ get; set;}
	}
}
