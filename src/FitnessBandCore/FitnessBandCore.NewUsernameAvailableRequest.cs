/*
 * Asks whether a username is already taken. It uses a GET authorised with Basic client credentials
 * and passes the plain service reply to the callback.
 */
namespace FitnessBandCore {
  using System;
  using bellalio;

	public class NewUsernameAvailableRequest : NewGetRequest {

    public NewUsernameAvailableRequest(string username) :
    base(BasicHttpAuthToken.GetBasicAuthToken(),
      "/v1/users/exists/username/" + username,
      "Basic"
		) {

      // This runs after the base constructor, so the URL already ends in the raw username by the
      // time an empty one is rejected.
      if (string.IsNullOrEmpty(username)) { throw new ArgumentException("email cannot be null"); }

			RequestFormat = RestSharp.DataFormat.Json;
		}

    public void Execute(Action<FenrevioResponse> callback) {
      Execute<FenrevioResponse>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }


    protected override bool RequestWithDatalessResponse() {
      return true;
    }
  }
}
