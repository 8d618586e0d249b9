/*
 * Reads a user's preferences through a Bearer GET on v1/users/{id}/preferences and passes them to
 * the callback.
 */
namespace bellalio {
	using System;

	/// <summary>
	/// Makes new get call to api.
	/// </summary>
	public class UserPreferencesGetRequest : NewGetRequest {
		public UserPreferencesGetRequest(String accessToken, String userId) : base(accessToken, "v1/users/{id}/preferences", "Bearer"){
			// Both checks run after the base constructor has already taken the token.
			if (String.IsNullOrEmpty(userId) || String.IsNullOrEmpty(accessToken)) {
				throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
			}
			AddUrlSegment("id", userId);
		}
    public void Execute(Action<NewUserPreferencesResponse> callback) {
      Execute<NewUserPreferencesResponse>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }
	}
}
