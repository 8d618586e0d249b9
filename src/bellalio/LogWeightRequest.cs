/*
 * Logs a weight entry through a GET request. The numeric values and the date are turned into
 * culture-independent strings before being added as parameters, and the response goes to an
 * optional callback.
 */
using System;
using System.Globalization;

namespace bellalio
{
	public class LogWeightRequest: FenrevioGetRequest
	{
		public LogWeightRequest(string accessToken, string userId, double kilograms, double bmi, double fatPercent, DateTime date, string notes) : base("weight/log")
		{
			if (accessToken == null || accessToken.Length == 0 || userId == null || userId.Length == 0)
			{
				throw new System.ArgumentException("parameters cannot be null " + this.GetType().Name);
			}

			this.AddParameter("access_token", accessToken);
			this.AddParameter("userId", userId);
			// Invariant culture fixes the decimal mark, so 70.5 kilograms becomes "70.5" whatever
			// the device locale.
			this.AddParameter("kilograms", string.Format(CultureInfo.InvariantCulture, "{0}", kilograms));
			this.AddParameter("bmi", string.Format(CultureInfo.InvariantCulture, "{0}", bmi));
			this.AddParameter("fatPercent", string.Format(CultureInfo.InvariantCulture, "{0}", fatPercent));
			// The DateTime goes through the invariant general pattern, month/day/year with 24-hour
			// time, not any round-trip or ISO form.
			this.AddParameter("date", string.Format(CultureInfo.InvariantCulture, "{0}", date));
			this.AddParameter("notes", notes);
		}

		public void Execute(Action<FenrevioResponse> callback)
		{
			this.Execute<FenrevioResponse>((FenrevioResponse response) =>
			{
				if (callback != null)
				{
					callback(response);
				}
			});
		}
	}
}
