// Stand-in for the Facebook C# SDK's FacebookClient, a sign-in service no registry serves here:
// it builds the login dialog's URL and reads an OAuth callback URL as the SDK does, but there is
// no Facebook behind it, so no login is ever granted and every Graph call fails.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Facebook
{
	public class FacebookOAuthException : Exception
	{
		public FacebookOAuthException (string message) : base (message) { }
	}

	public class FacebookOAuthResult
	{
		public bool IsSuccess { get { return !string.IsNullOrEmpty (AccessToken); } }
		public string AccessToken { get; internal set; }
		public string Error { get; internal set; }
	}

	public class FacebookClient
	{
		const string LoginSuccessUrl = "https://www.facebook.com/connect/login_success.html";

		public FacebookClient () { }
		public FacebookClient (string accessToken) { AccessToken = accessToken; }

		public string AccessToken { get; }

		public Uri GetLoginUrl (IDictionary<string, object> parameters)
		{
			var query = string.Join ("&", parameters.Select (p => p.Key + "=" + WebUtility.UrlEncode (Convert.ToString (p.Value))));
			return new Uri ("https://www.facebook.com/dialog/oauth?" + query);
		}

		/// <summary>True for the redirect to the login-success page; its fragment or query holds the token or the error.</summary>
		public bool TryParseOAuthCallbackUrl (Uri url, out FacebookOAuthResult result)
		{
			result = null;
			if (url == null || !url.GetLeftPart (UriPartial.Path).Equals (LoginSuccessUrl, StringComparison.OrdinalIgnoreCase))
				return false;
			var values = (url.Fragment.TrimStart ('#') + "&" + url.Query.TrimStart ('?')).Split ('&')
				.Select (p => p.Split (new[] { '=' }, 2)).Where (p => p.Length == 2)
				.ToDictionary (p => p [0], p => WebUtility.UrlDecode (p [1]));
			values.TryGetValue ("access_token", out var token);
			values.TryGetValue ("error", out var error);
			result = new FacebookOAuthResult { AccessToken = token, Error = error };
			return true;
		}

		/// <summary>No Graph API here: the call fails as an unauthorized one does.</summary>
		public Task<object> GetTaskAsync (string path)
		{
			return Task.FromException<object> (new FacebookOAuthException ("Facebook is not reachable from this app: no sign-in is granted"));
		}
	}
}
