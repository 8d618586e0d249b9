/*
 * Sends a GET to "weight/range" for one user between two dates and maps the reply to
 * WeightRangeResponse through an Execute wrapper that lets the callback be null.
 */
using System;
using RestSharp;
using Newtonsoft.Json;

namespace bellalio
{
	public class WeightRangeRequest : FenrevioGetRequest
	{
		public WeightRangeRequest (string userId, string access_token, DateTime start, DateTime end) : base ("weight/range")
		{
			// Only userId is checked; a null or empty access_token is still added.
			if (userId == null || userId.Length == 0) {
				throw new ArgumentException ("parameters cannot be null or empty " + this.GetType().Name);
			}

			this.AddParameter ("userId", userId);
			this.AddParameter ("access_token", access_token);
			// Dates are sent as "yyyy-MM-dd" strings, so the time of day and the DateTime Kind are
			// dropped and only each value's own date part is sent.
			this.AddParameter ("startDate", start.ToString ("yyyy-MM-dd"));
			this.AddParameter("endDate", end.ToString("yyyy-MM-dd"));
		}

		public void Execute (Action<WeightRangeResponse> callback)
		{
			Execute<WeightRangeResponse> (response => {
				if (callback != null) {
					callback(response);
				}
			}, null);
		}
	}
}
