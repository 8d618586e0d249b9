/*
 * OAuth 1.0 request signing (RFC 5849) for the FatSecret REST calls. GenerateSignature gathers
 * the URL's query parameters and the oauth_* ones, percent-encodes and sorts them into the
 * normalized parameter string, builds the signature base string METHOD&url&parameters and signs
 * it with HMAC-SHA1 keyed by the consumer secret and token secret. The signature comes back
 * percent-encoded, ready to append to a query string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace bellalio
{
	public class OAuthBase
	{
		public enum SignatureTypes
		{
			HMACSHA1
		}

		private const string UnreservedChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-_.~";

		private static readonly Random random = new Random();

		/// <summary>
		/// Seconds since 1970-01-01 UTC, as oauth_timestamp.
		/// </summary>
		public string GenerateTimeStamp()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
		}

		/// <summary>
		/// A random number as oauth_nonce, fresh for every request.
		/// </summary>
		public string GenerateNonce()
		{
			lock (random) {
				return random.Next(123400, 9999999).ToString();
			}
		}

		public string GenerateSignature(Uri url, string consumerKey, string consumerSecret, string token, string tokenSecret,
			string httpMethod, string timeStamp, string nonce, SignatureTypes signatureType,
			out string normalizedUrl, out string normalizedRequestParameters)
		{
			var parameters = new List<KeyValuePair<string, string>>();
			foreach (var pair in url.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)) {
				int eq = pair.IndexOf('=');
				string name = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
				string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1));
				if (!name.StartsWith("oauth_", StringComparison.Ordinal)) {
					parameters.Add(new KeyValuePair<string, string>(name, value));
				}
			}
			parameters.Add(new KeyValuePair<string, string>("oauth_version", "1.0"));
			parameters.Add(new KeyValuePair<string, string>("oauth_nonce", nonce));
			parameters.Add(new KeyValuePair<string, string>("oauth_timestamp", timeStamp));
			parameters.Add(new KeyValuePair<string, string>("oauth_signature_method", "HMAC-SHA1"));
			parameters.Add(new KeyValuePair<string, string>("oauth_consumer_key", consumerKey));
			if (!String.IsNullOrEmpty(token)) {
				parameters.Add(new KeyValuePair<string, string>("oauth_token", token));
			}

			// Parameters are sorted by encoded name, then by encoded value (RFC 5849 3.4.1.3.2).
			normalizedRequestParameters = String.Join("&", parameters
				.Select(p => new KeyValuePair<string, string>(UrlEncode(p.Key), UrlEncode(p.Value)))
				.OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal)
				.Select(p => p.Key + "=" + p.Value));

			// Scheme and host in lower case; the port only when it is not the scheme's default.
			normalizedUrl = url.Scheme.ToLowerInvariant() + "://" + url.Host.ToLowerInvariant();
			if (!url.IsDefaultPort) {
				normalizedUrl += ":" + url.Port;
			}
			normalizedUrl += url.AbsolutePath;

			string signatureBase = httpMethod.ToUpperInvariant() + "&" + UrlEncode(normalizedUrl) + "&" + UrlEncode(normalizedRequestParameters);
			string key = UrlEncode(consumerSecret) + "&" + UrlEncode(tokenSecret ?? string.Empty);

			using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key))) {
				byte[] hash = hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase));
				return UrlEncode(Convert.ToBase64String(hash));
			}
		}

		/// <summary>
		/// Percent-encodes the UTF-8 bytes of everything but the unreserved characters, with upper
		/// case hex digits, as OAuth requires (unlike HttpUtility, which writes lower case and
		/// turns spaces into +).
		/// </summary>
		protected static string UrlEncode(string value)
		{
			var result = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(value)) {
				if (UnreservedChars.IndexOf((char)b) >= 0) {
					result.Append((char)b);
				} else {
					result.Append('%').Append(b.ToString("X2"));
				}
			}
			return result.ToString();
		}
	}
}
