/*
 * Sends a user's workout days and missed-workout behaviour as a JSON body to that user's resource,
 * with the id filled into the path template, and hands the returned user info to a callback.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	public class WorkoutDayRequest : NewPutRequest
	{
		public WorkoutDayRequest (string accessToken, string userId, List<string> days, string onMissedWorkout) : base (accessToken, "v1/users/{id}")
		{
			if (accessToken == null || accessToken.Length == 0)
				throw new ArgumentException ("access_token cannot be null or empty");

			RequestFormat = RestSharp.DataFormat.Json;

			// Fills the {id} placeholder in the path given to the base constructor.
			AddUrlSegment ("id", userId);

			var parameter = new UpdateProfileObject () {
				workout_days = days,
				on_missed_workout = onMissedWorkout
			};
				
			AddBody (parameter);
		}

		public void Execute (Action<NewUserInfoGetResponse> callback)
		{
			this.Execute<NewUserInfoGetResponse> (response => {
				if (callback != null) {
					callback (response);
				}
			});
		}

		public class UpdateProfileObject {
			public UpdateProfileObject()
			{
			}

			public List<string> workout_days { get; set; }
			public string on_missed_workout { get; set; }
		}
	}
}
