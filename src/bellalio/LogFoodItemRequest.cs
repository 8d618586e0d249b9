/*
 * Sends one food-log entry as a GET request whose parameters come straight from the constructor
 * arguments, then forwards the FenrevioResponse to an optional callback.
 */
using System;

namespace bellalio
{
	public class LogFoodItemRequest: FenrevioGetRequest
	{
		public LogFoodItemRequest(string accessToken, string userId, string servingId, float servings,
			string meal, string foodId, string timestamp, string date) : base("food/log")
		{
			// Only the token and userId are checked. Null or empty serving, meal, food, timestamp
			// and date values are added as given.
			if (accessToken == null || accessToken.Length == 0 || userId == null || userId.Length == 0)
			{
				throw new System.ArgumentException("parameters cannot be null " + this.GetType().Name);
			}
			this.AddParameter("access_token", accessToken);
			this.AddParameter("userId", userId);
			this.AddParameter("servingId", servingId);
			// Invariant formatting keeps a dot as the decimal mark, so 1.5f is sent as "1.5" even
			// under a comma locale.
			this.AddParameter("servings", servings.ToString(System.Globalization.CultureInfo.InvariantCulture));
			this.AddParameter("meal", meal);
			this.AddParameter("foodId", foodId);
			this.AddParameter("timestamp", timestamp);
			this.AddParameter("date", date);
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
