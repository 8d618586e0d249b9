/*
 * Fetches the signed-in user's calorie targets from v1/me/calorie_targets with a Bearer token and
 * hands the per-meal breakdown to the callback.
 */
namespace bellalio {
	using System;

	/// <summary>
	/// Makes new get call to api.
	/// </summary>
	public class CalorieTargetsRequest : NewGetRequest {
		public CalorieTargetsRequest(String accessToken, String userId) : base(accessToken, "v1/me/calorie_targets", "Bearer") {
			// The base constructor has already run with the token by the time these checks reject
			// an empty token or user id.
			if (String.IsNullOrEmpty(accessToken)) {
				throw new ArgumentException("accessToken can't be null");
			}

			if (String.IsNullOrEmpty(userId)) {
				throw new ArgumentException("userId can't be null");
			}

			RequestFormat = RestSharp.DataFormat.Json;

			AddUrlSegment("id", userId);
		}
    public void Execute(Action<CalorieTargetsResponse> callback) {
      Execute<CalorieTargetsResponse>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }
	}
}
