/*
 * Fetches one workout by id from v1/workouts/{id} with a Bearer token; the reply becomes a
 * NewWorkoutsResponse.
 */
using System;

namespace bellalio
{
	public class NewWorkoutsRequest : NewGetRequest
	{
		public NewWorkoutsRequest(string accessToken, string id) : base(accessToken, "v1/workouts/{id}", "Bearer")
		{
			if (String.IsNullOrEmpty(id))
			{
				throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
			}

			AddUrlSegment("id", id);
		}

		public void Execute(Action<NewWorkoutsResponse> callback)
		{
			Execute<NewWorkoutsResponse>(response =>
			{
				if (callback != null)
				{
					callback(response);
				}
			}, null);
		}
	}
}
