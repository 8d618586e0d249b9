/*
 * Checks whether a username or an email address is already taken, using Basic auth and a
 * synchronous call whose status code gives the answer.
 */
using System.Net.Mail;
using System.Net;
using RestSharp;

namespace bellalio
{
	public class NewUserExistsRequest : NewGetRequest
	{
		public NewUserExistsRequest (string basicAccessToken, string usernameOrEmail) : base (basicAccessToken, "v1/users/exists/{type}/{value}", "Basic")
		{
			bool isEmail;
			try {
				var addr = new System.Net.Mail.MailAddress (usernameOrEmail);
				// Counts as an email only when it parses and the parsed address equals the whole
				// input; a form with a display name parses but differs, so it is sent as a
				// username, as is anything that fails to parse.
				isEmail = addr.Address == usernameOrEmail;
			} catch {
				isEmail = false;
			}
			AddUrlSegment ("type", isEmail ? "email" : "username");
			AddUrlSegment ("value", usernameOrEmail);

		}

		public bool ExecuteSynchronously ()
		{
			HttpStatusCode statusCode = ExecuteSynchronously<NewUserExistsResponse> ().StatusCode;
			// Only 204 returns true; any other status, failures included, returns false.
			return ((int)statusCode == 204);
		}
	}
}
