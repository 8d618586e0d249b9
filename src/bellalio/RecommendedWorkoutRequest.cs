/*
 * Fetches recommended workouts with a GET request and hands the reply to a callback, writing it to
 * the console first.
 */
using System;

namespace bellalio
{
    public class RecommendedWorkoutRequest : NewGetRequest
    {  	
		const string RECOMMENDED_WORKOUT_REQUEST = "/v1/recommendations/workouts";

        public RecommendedWorkoutRequest(string accessToken) : base(accessToken,RECOMMENDED_WORKOUT_REQUEST,"Bearer")
        {
        }

        public void Execute(Action<RecommendedWorkoutsResponse> callback)
        {
			this.Execute<RecommendedWorkoutsResponse>(response => {
				if (callback != null)
				{
					// Runs only when a callback is given.
					System.Console.WriteLine(response);
					callback (response);
				}
			});
        }
    }
}
