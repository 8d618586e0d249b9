/*
 * Asks whether an email address is already taken. It uses a GET authorised with Basic client
 * credentials rather than a user token, and passes the plain service reply to the callback.
 */
namespace FitnessBandCore {
  using System;
  using bellalio;

	public class NewEmailAvailableRequest : NewGetRequest {

    public NewEmailAvailableRequest(string email) :
    base(BasicHttpAuthToken.GetBasicAuthToken(),
      "/v1/users/exists/email/" + email,
      "Basic"
		) {

      // This check runs after the base constructor has already built the URL, so a null or empty
      // email is rejected only once the URL exists.
      if (string.IsNullOrEmpty(email)) { throw new ArgumentException("email cannot be null"); }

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
