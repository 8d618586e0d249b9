/*
 * Posts a workout log as a JSON body, with the token and userId on the query string. The reply is
 * passed to an optional callback as a SimpleWorkoutResponse.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class LogWorkoutRequest: FenrevioPostRequest
	{
		public LogWorkoutRequest(string accessToken, string userId, WorkoutLog workoutLog): base("log/workout/create")
		{
			if (accessToken == null || accessToken.Length == 0 || userId == null || userId.Length == 0 || workoutLog == null)
			{
				throw new System.ArgumentException("parameters cannot be null " + this.GetType().Name);
			}
			this.AddParameter("access_token", accessToken, ParameterType.QueryString);
			this.AddParameter("userId", userId, ParameterType.QueryString);
			// The format is set before AddBody because AddBody serializes with the format current
			// at that moment.
			this.RequestFormat = DataFormat.Json;
			this.AddBody(workoutLog);
		}

		public void Execute(Action<SimpleWorkoutResponse> callback)
		{
			this.Execute<SimpleWorkoutResponse>((SimpleWorkoutResponse response) =>
				{
					if (callback != null)
					{
						callback(response);
					}
				}
			);
		}
	}
}
