/*
 * Asks Google's OAuth2 tokeninfo endpoint about an access token, sent as the access_token
 * parameter, and returns the reply as GoogleTokenResponse through Execute's callback.
 */
using RestSharp;
using System;

namespace bellalio
{
	public class GoogleTokenInfoRequest : BaseRestRequest
	{
		public GoogleTokenInfoRequest(string accessToken)
			: base("https://www.googleapis.com/", "oauth2/v1/tokeninfo", Method.GET)
		{
			if (String.IsNullOrEmpty(accessToken))
			{
				throw new ArgumentException("accessToken cannot be null or empty");
			}

			this.AddParameter("access_token", accessToken);
		}

		public void Execute(Action<GoogleTokenResponse> callback)
		{
			Execute<GoogleTokenResponse> (response => {
				if (callback != null) {
					callback(response);
				}
			});
		}
	}
}
