/*
 * Fetches the available activity types with the access token. The reply is read as a top-level
 * list, so the callback gets a List<PossibleActivitiesResponse> and not a single wrapper object.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	public class PossibleActivitiesRequest: FenrevioGetRequest
	{
		/// <summary>
		/// Unlike most paths here, this one carries a v1/ prefix.
		/// </summary>
		public PossibleActivitiesRequest(string accessToken) : base("v1/activity_logs/types")
		{
			if (accessToken == null || accessToken.Length == 0)
			{
				throw new System.ArgumentException("parameters cannot be null " + this.GetType().Name);
			}

			this.AddParameter("access_token", accessToken);
		}

		public void Execute(Action<List<PossibleActivitiesResponse>> callback)
		{
			this.Execute<List<PossibleActivitiesResponse>>((List<PossibleActivitiesResponse> response) => {
				if (callback != null)
				{
					callback(response);
				}
			});
		}
	}
}
