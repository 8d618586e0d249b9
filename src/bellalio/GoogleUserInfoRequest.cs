/*
 * Fetches Google user info for an access token from the OAuth2 userinfo endpoint, passing the
 * token as the access_token parameter, and returns it through Execute's callback.
 */
using RestSharp;
using System;

namespace bellalio
{
	public class GoogleUserInfoRequest : BaseRestRequest
	{
		public GoogleUserInfoRequest(string accessToken)
			: base("https://www.googleapis.com/", "oauth2/v1/userinfo", Method.GET)
		{
			if (String.IsNullOrEmpty(accessToken))
			{
				throw new ArgumentException("accessToken cannot be null or empty");
			}

			this.AddParameter("access_token", accessToken);
		}

		public void Execute(Action<GoogleUserResponse> callback)
		{
			Execute<GoogleUserResponse> (response => {
				if (callback != null) {
					callback (response);
				}
			});
		}
	}
}
