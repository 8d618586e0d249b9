// Stand-in for the Facebook C# SDK's FacebookClient and for Facebook's login page behind it, a
// sign-in service no registry serves here. It builds the login dialog's URL and reads an OAuth
// callback URL as the SDK does. The page's part is what the person does there (the host's
// `facebook` command): signing in as a name and allowing the app, the page goes on to the
// login-success URL with a token that stands for that person (fb.ID.FIRST.LAST, the names in
// base64url, ID a number made from the names), or declining, with error=access_denied. Graph's
// "me" answers the person of such a token; every other token or call fails.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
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
			var values = Values (url.Fragment.TrimStart ('#') + "&" + url.Query.TrimStart ('?'));
			values.TryGetValue ("access_token", out var token);
			values.TryGetValue ("error", out var error);
			result = new FacebookOAuthResult { AccessToken = token, Error = error };
			return true;
		}

		/// <summary>Graph's "me" for a token the login page gave out: the person's id, names and e-mail. Any other call fails as an unauthorized one does.</summary>
		public Task<object> GetTaskAsync (string path)
		{
			var person = Person (AccessToken);
			if (path != "me" || person == null)
				return Task.FromException<object> (new FacebookOAuthException ("Invalid OAuth access token."));
			var email = new string ((person [1] + "." + person [2]).ToLowerInvariant ().Where (c => char.IsLetterOrDigit (c) || c == '.').ToArray ()) + "@example.com";
			return Task.FromResult<object> (new Dictionary<string, object> { ["id"] = person [0], ["first_name"] = person [1], ["last_name"] = person [2], ["email"] = email });
		}

		/// <summary>
		/// Where the login page at loginUrl goes when the person signs in there as firstName lastName and
		/// allows the app (a token for that person), or declines (firstName null): the redirect_uri it was given.
		/// </summary>
		public static string LoginPageAnswer (string loginUrl, string firstName, string lastName)
		{
			if (!Values (new Uri (loginUrl).Query.TrimStart ('?')).TryGetValue ("redirect_uri", out var redirect))
				throw new ArgumentException ("The login page was not given a redirect_uri");
			if (firstName == null)
				return redirect + "?error=access_denied&error_reason=user_denied";
			string token = "fb." + PersonId (firstName, lastName) + "." + Base64Url (firstName) + "." + Base64Url (lastName);
			return redirect + "#access_token=" + WebUtility.UrlEncode (token) + "&expires_in=5183999";
		}

		/// <summary>The name=value pairs of a query or fragment, decoded.</summary>
		static Dictionary<string, string> Values (string pairs)
		{
			return pairs.Split ('&').Select (p => p.Split (new[] { '=' }, 2)).Where (p => p.Length == 2)
				.ToDictionary (p => p [0], p => WebUtility.UrlDecode (p [1]));
		}

		/// <summary>The id, first and last name that a token of the login page stands for; null for any other token.</summary>
		static string[] Person (string token)
		{
			var parts = (token ?? "").Split ('.');
			if (parts.Length != 4 || parts [0] != "fb")
				return null;
			try {
				string first = Encoding.UTF8.GetString (FromBase64Url (parts [2])), last = Encoding.UTF8.GetString (FromBase64Url (parts [3]));
				return parts [1] == PersonId (first, last) ? new[] { parts [1], first, last } : null;
			} catch (FormatException) {
				return null;
			}
		}

		/// <summary>One person a name: a number made from it, as Facebook's ids are numbers.</summary>
		static string PersonId (string firstName, string lastName)
		{
			var hash = SHA256.HashData (Encoding.UTF8.GetBytes ((firstName + " " + lastName).ToLowerInvariant ()));
			return (BitConverter.ToUInt64 (hash, 0) % 100000000000000UL + 100000000000000UL).ToString ();
		}

		static string Base64Url (string text) => Convert.ToBase64String (Encoding.UTF8.GetBytes (text)).TrimEnd ('=').Replace ('+', '-').Replace ('/', '_');

		static byte[] FromBase64Url (string text)
		{
			text = text.Replace ('-', '+').Replace ('_', '/');
			return Convert.FromBase64String (text.PadRight (text.Length + (4 - text.Length % 4) % 4, '='));
		}
	}
}
