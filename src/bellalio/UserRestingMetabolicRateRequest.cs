/*
 * Fetches the current user's daily resting metabolic rate with a bearer GET and passes the parsed
 * response to the callback when one is given.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class UserRestingMetabolicRateRequest : NewGetRequest
	{
		public UserRestingMetabolicRateRequest (string access_token) : base (access_token, "v1/me/daily_resting_metabolic_rate", "Bearer")
		{   
		}

		public void Execute (Action<UserRestingMetabolicRateResponse> callback)
		{
			Execute<UserRestingMetabolicRateResponse> (response => {
				if (callback != null)
					callback (response);
			}, null);
		}
	}
}
