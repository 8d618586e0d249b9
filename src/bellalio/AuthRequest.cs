/*
 * Builds the password-grant sign-in request to oauth/password, sending username, password, grant
 * type, client ID and client secret as form parameters in the body of a POST. A null or empty
 * username or password throws ArgumentException.
 */
using RestSharp;

namespace bellalio
{
	public class AuthRequest : FenrevioPostRequest
	{
		public void Execute(System.Action<AuthResponse> callback)
		{
			Execute <AuthResponse> (response => {
				if (callback != null) {
					callback (response);	
				}
			} ); 
		}

		/// <summary>
		/// Instance field initializers run before the constructor body, so these values are set
		/// when the parameters are added.
		/// </summary>
		private readonly string GRANT_TYPE = "password";
		private readonly string CLIENT_ID = "YOUR_CLIENT_ID";
		private readonly string CLIENT_SECRET = "YOUR_CLIENT_SECRET";

		public AuthRequest(string username, string password) : base("oauth/password") {

			if (username == null || username.Length == 0  || password == null || password.Length == 0  ) {
				throw new System.ArgumentException("username and password cannot be null or empty");
			}

			AddParameter("username", username);
			AddParameter("password", password);
			AddParameter("grant_type", GRANT_TYPE);
			AddParameter("client_id", CLIENT_ID);
			AddParameter("client_secret", CLIENT_SECRET);
		}
	}
}
