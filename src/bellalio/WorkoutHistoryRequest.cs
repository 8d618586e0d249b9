/*
 * Sends a GET for one page of a user's workout logs to "log/workout/user/{user_id}", with a detail
 * flag and paging, and maps the reply to WorkoutHistoryResponse; no token is added here.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class WorkoutHistoryRequest : FenrevioGetRequest
	{
		public WorkoutHistoryRequest (string userId, bool detailed, int pageNum, int pageSize) : base ("log/workout/user/{user_id}")
		{
			if (userId == null || userId.Length == 0) {
				throw new System.ArgumentException ("userId cannot be null");
			}

			// Fills the {user_id} placeholder; the remaining values are passed as a bool and ints,
			// which RestSharp turns into text, so detailed true is sent as "True".
			this.AddUrlSegment ("user_id", userId);
			this.AddParameter ("detailed", detailed);
			this.AddParameter ("page", pageNum);
			this.AddParameter ("pageSize", pageSize);
		}

		public void Execute (Action<WorkoutHistoryResponse> callback)
		{
			Execute<WorkoutHistoryResponse> (response => {
				if (callback != null) {
					callback(response);
				}
			}, null);
		}
	}
}
