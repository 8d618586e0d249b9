/*
 * Sends a GET to "workouts/getById" for one workout, with the user id and token as parameters, and
 * maps the reply to WorkoutResponse through an Execute wrapper that lets the callback be null.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class WorkoutRequest : FenrevioGetRequest
	{
		public WorkoutRequest (string userId, string accessToken, string workoutId) : base ("workouts/getById")
		{
			// All three arguments are required; any null or empty one throws before a parameter is
			// added.
			if (userId == null || userId.Length == 0 || accessToken == null || accessToken.Length == 0 || workoutId == null || workoutId.Length == 0) {
				throw new System.ArgumentException ("parameters cannot be null or empty " + this.GetType().Name);
			}

			this.AddParameter ("userId", userId);
			this.AddParameter ("access_token", accessToken);
			// The workout id is sent under the parameter name "q", not "id".
			this.AddParameter ("q", workoutId);
		}

		public void Execute (Action<WorkoutResponse> callback)
		{
			Execute<WorkoutResponse> (response => {
				if (callback != null) {
					callback(response);
				}
			}, null);
		}
	}
}
