/*
 * Sends a Google access token to user/google_plus/connect through a Bearer GET and passes the
 * plain service reply to the callback. GoogleUserResponse holds a Google user's profile fields:
 * id, names, profile link, picture and gender.
 */
namespace bellalio
{
  using System;

  using RestSharp;
  using Newtonsoft.Json;

  /// <summary>
  /// Makes get call to api with the Google Plus access token.
  /// </summary>
  public class GooglePlusConnectRequest : NewGetRequest {
    public GooglePlusConnectRequest(String accessToken, String googleAccessToken) : base(accessToken, "user/google_plus/connect", "Bearer") {
      if (accessToken == null || accessToken.Length == 0 ||
	      googleAccessToken == null || googleAccessToken.Length == 0) {
        throw new ArgumentException("parameters cannot be null "+ GetType().Name);
      }
			// The Google token goes out as the parameter named code, which RestSharp adds to the
			// query string for a GET.
			AddParameter("code", googleAccessToken);
    }
    public void Execute(Action<FenrevioResponse> callback) {
      Execute<FenrevioResponse>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }
  }

	public class GoogleUserResponse : BaseResponse {
		public string id { get; set; }
		public string name { get; set; }
		public string given_name { get; set; }
		public string family_name { get; set; }
		public string link { get; set; }
		public string picture { get; set; }
		public string gender { get; set; }
	}
}
