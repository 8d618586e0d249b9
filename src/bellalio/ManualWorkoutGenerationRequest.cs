/*
 * Asks the activities/recommend-workout endpoint for a workout using only the access token, and
 * hands the typed response to an optional callback.
 */
using System;

namespace bellalio
{
	public class ManualWorkoutGenerationRequest : FenrevioGetRequest
	{
		public ManualWorkoutGenerationRequest(string accessToken) : base("activities/recommend-workout")
		{
			if (accessToken == null || accessToken.Length == 0)
			{
				// An empty token is rejected the same way as a null one, before any parameter is
				// added.
				throw new System.ArgumentException("accessToken cannot be null or empty");
			}

			this.AddParameter("access_token", accessToken);
		}

		public void Execute(Action<ManualWorkoutGenerationResponse> callback)
		{
			this.Execute<ManualWorkoutGenerationResponse>((ManualWorkoutGenerationResponse response) => {
				if (callback != null)
				{
					callback(response);
				}
			});
		}
	}
}
