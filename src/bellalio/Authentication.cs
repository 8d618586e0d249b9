/*
 * Builds the OAuth token POST to "oauth/token" with a 15 second timeout and maps the token reply.
 * The body holds either a password grant or an external-provider grant. Subclasses supply ClientId
 * and ClientSecret, which the base constructor reads while it builds that body.
 */
using System;
using RestSharp;
using Newtonsoft.Json;

namespace bellalio
{
	public abstract class NewAuthRequest : FenrevioPostRequest
    {
		public static readonly string	GRANT_TYPE = "password";
        public static readonly string   GRANT_TYPE_EXTERNAL = "external";

        /// <summary>
        /// Read from inside the base constructor before the subclass constructor body runs, so an
        /// override must not depend on state set in that body.
        /// </summary>
        public abstract string ClientId {
            get;
        }

        public abstract string ClientSecret
        {
            get;
        }

        public NewAuthRequest (string username_or_provider, string password_or_providerToken, bool isThirdParty = false) : base ("oauth/token")
		{

            // Milliseconds: 15000 is 15 seconds.
            Timeout = 15000;

			if (username_or_provider == null || username_or_provider.Length == 0 || password_or_providerToken == null || password_or_providerToken.Length == 0) 
			{
				throw new ArgumentException ("username and password cannot be null or empty");
			}

            RequestFormat = RestSharp.DataFormat.Json;

            // When isThirdParty is false, the two strings are sent as username and password with
            // grant_type "password". When it is true, they are sent as provider and access_token
            // with grant_type "external".
            if (!isThirdParty) {
			  AddBody (new { username = username_or_provider, password = password_or_providerToken, grant_type = GRANT_TYPE, client_id = this.ClientId, client_secret = this.ClientSecret });
            } else {
              AddBody(new { provider = username_or_provider, access_token=password_or_providerToken,
                  grant_type = GRANT_TYPE_EXTERNAL, client_id = this.ClientId, client_secret = this.ClientSecret });
            }


		}

		public void Execute(Action<NewAuthResponse> callback) 
		{
			Execute<NewAuthResponse> (response => 
			{
				if (callback != null) 
				{
					callback (response);
				}
			}, null);
		}
	}

	public class NewAuthResponse : FenrevioResponse {
		
		public NewAuthResponse () {}

		[JsonProperty]
		public string code { get; set; }
		[JsonProperty]
		public string message { get; set; }
		[JsonProperty]
		public string refresh_token { get; set; }
		[JsonProperty]
		public string access_token { get; set; }
		[JsonProperty]
		public string token_type { get; set; }
		[JsonProperty]
		public long expires_in { get; set; }

		/// <summary>
		/// Equals(null) is true when refresh_token, access_token and code are all null, so an empty
		/// reply compares equal to null; any other argument goes to base.Equals.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (obj == null) {
                return this.refresh_token == null && this.access_token == null && this.code == null;
			}

			return base.Equals (obj);
		}
	}
}
