/*
 * Deletes one activity log by id, sending the access token as a parameter, and hands the reply to
 * a callback.
 */
using System;

namespace bellalio
{
	public class ActivityLogRemoveRequest : FenrevioDeleteRequest
	{
		public ActivityLogRemoveRequest(string activityLogId, string accessToken) : base ("v1/activity_logs/" + activityLogId)
		{
			if (string.IsNullOrEmpty(activityLogId))
				throw new ArgumentException("activityLogId cannot be null or empty");

			this.AddParameter("access_token", accessToken);
		}

		public void Execute(Action<FenrevioResponse> callback)
		{
			this.Execute<FenrevioResponse>(response => {
				// A null callback is allowed; the reply is then dropped.
				if (callback != null)
				{
					callback (response);
				}
			});
		}
	}
}
