using System;


namespace bellalio
{
	/// <summary>
	/// A refresh access request posts a refresh token, together with the client id and secret supplied by the
	/// subclass, to the fenreVio token endpoint to obtain a new access token.
	/// </summary>
	public abstract class NewRefreshAccessRequest : FenrevioPostRequest
	{
		public static readonly string GRANT_TYPE = "refresh_token";
		public abstract string ClientId {
			get;
		}
		public abstract string ClientSecret {
			get;
		}

		/// <summary>
		/// Constructor that sets the timeout and adds the grant type, client id, client secret and refresh token parameters.
		/// </summary>
		/// <param name="refreshToken">The refresh token to exchange for a new access token</param>
		public NewRefreshAccessRequest(string refreshToken) : base ("oauth/token") {
			Timeout = 30000;
			AddParameter ("grant_type", GRANT_TYPE);
			AddParameter ("client_id", ClientId);
			AddParameter ("client_secret", ClientSecret);
			AddParameter ("refresh_token", refreshToken); 
		}

		public void Execute(Action<NewRefreshAccessResponse> callback) {
			Execute<NewRefreshAccessResponse> (
				(NewRefreshAccessResponse response) => {
					if (callback != null) {
						callback(response);
					}
				},
				null
			);
		}
	}
}
