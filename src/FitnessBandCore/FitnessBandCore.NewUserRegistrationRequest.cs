/*
 * Creates a new account by POSTing the sign-up fields as JSON, authorised with Basic client
 * credentials, and hands the created user's info to the callback.
 */
namespace FitnessBandCore {
	using System;
	using bellalio;

	public class NewUserRegistrationRequest : NewPostRequest {

    public NewUserRegistrationRequest(String _email, String _username, String _firstname, String _lastname, String _password, String _birthday, String _facebookToken = null) :
    base(BasicHttpAuthToken.GetBasicAuthToken(),
      "/v1/users/",
      "Basic"
		) {

			// Only the username is checked; every other field goes into the body as given.
			if (string.IsNullOrEmpty(_username)) { throw new ArgumentException("email cannot be null"); }

			RequestFormat = RestSharp.DataFormat.Json;

      // facebook_token is added only when a token is passed. An empty string still counts as
      // passed, while null drops the key entirely; the anonymous objects' property names become
      // the JSON keys.
      if (_facebookToken != null) {
        AddBody(new { email = _email, username = _username, first_name = _firstname, last_name = _lastname, password = _password, gender = "male", birthday = _birthday, facebook_token = _facebookToken });
      } else {
        AddBody(new { email = _email, username = _username, first_name = _firstname, last_name = _lastname, password = _password, gender = "male", birthday = _birthday });
      }
		}

    public void Execute(Action<NewUserInfoGetResponse> callback) {
      Execute<NewUserInfoGetResponse>((response) => {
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
