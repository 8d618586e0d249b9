/*
 * POSTs a whole UserDetailsResponse.User as the JSON body to "user/update", with the token in the
 * query string, and maps the reply back to UserDetailsResponse.
 */
using System;
using RestSharp;
using Newtonsoft.Json;

namespace bellalio
{
	public class UserUpdateRequest : FenrevioPostRequest
	{
		public UserUpdateRequest (UserDetailsResponse.User user, string accessToken) : base ("user/update")
		{
			if (user == null || accessToken == null || accessToken.Length == 0) {
				throw new System.ArgumentException ("user and accessToken cannot be null or empty");
			}

			// Marked QueryString so the token goes in the URL while the body carries only the user
			// JSON.
			this.AddParameter ("access_token", accessToken, RestSharp.ParameterType.QueryString);
			// Set before AddBody so the user object is serialized as JSON.
			this.RequestFormat = RestSharp.DataFormat.Json;
			this.AddBody (user);
		}

		public void Execute (Action<UserDetailsResponse> callback)
		{
			Execute<UserDetailsResponse> (response => {
				if (callback != null) {
					callback(response);
				}
			}, null);
		}
	}
}
