/*
 * Builds an authenticated GET for one user's stats with optional filters and passes the parsed
 * NewUserStatsResponse to an optional callback.
 */
using RestSharp;
using System;

namespace bellalio
{
    public class NewUserStatsRequest : NewGetRequest
    {

		public NewUserStatsRequest(string accessToken, string id, long before = 0, long after = 0, string activity_log_type = null, bool workout_based = false) : 
            base(accessToken, "v1/users/{id}/stats", "Bearer")
        {

			if (string.IsNullOrEmpty(accessToken) || string.IsNullOrEmpty(id))
            {
				throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
            }

			AddUrlSegment("id", id);

			// Optional filters are added only when set: before and after only when positive, the
			// log type only when non-empty, and workout_based only when true. For example, before
			// 0 and after 1000 send only after=1000.
			if (before > 0)
			{
				AddParameter("before", before);
			}

			if (after > 0)
			{
				AddParameter("after", after);
			}

			if (!string.IsNullOrEmpty(activity_log_type))
			{
				AddParameter("activity_log_type", activity_log_type);
			}

			if (workout_based)
			{
				AddParameter("workout_based", workout_based);
			}
        }

		public void Execute(Action<NewUserStatsResponse> callback)
        {
			Execute<NewUserStatsResponse>(delegate(NewUserStatsResponse response)
            {
				if (callback != null)
				{
					callback(response);
				}
            });

        }
	}
}
