/*
 * Sends a GET to "log/user_stats" with the access token as a parameter and maps the reply to
 * UserStatsResponse through an Execute wrapper that lets the callback be null.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class UserStatsRequest : FenrevioGetRequest
	{
		public UserStatsRequest(string accessToken) : base("log/user_stats")
		{
			if (accessToken == null || accessToken.Length == 0)
			{
				throw new ArgumentException("accessToken cannot be null or empty");
			}

			// The token travels as an "access_token" parameter rather than through the Bearer
			// scheme the v1 requests use.
			this.AddParameter ("access_token", accessToken);
		}

		public void Execute(Action<UserStatsResponse> callback)
		{
			Execute<UserStatsResponse>(response => {
				if (callback != null) {
					callback(response);
				}
			}, null);
		}
	}
}
