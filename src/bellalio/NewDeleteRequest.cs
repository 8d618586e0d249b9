/*
 * Base for token-authorized DELETE requests: sets a 30-second timeout and the Accept,
 * Authorization and Host headers.
 */
using RestSharp;

namespace bellalio
{
	public class NewDeleteRequest : FenrevioDeleteRequest
	{
		public NewDeleteRequest (string access_token, string api, string auth_type = "Bearer") : base (api)
		{
			Timeout = 30000;
			AddHeader ("Accept", "*/*");
			// e.g. token abc with the default auth type gives "Bearer abc".
			AddHeader ("Authorization", string.Format ("{0} {1}", auth_type, access_token));
			// Authority is the host of DefaultFenrevioUrl, plus the port when it is not the
			// scheme's default.
			AddHeader ("Host", new System.Uri (DefaultFenrevioUrl).Authority);
		}
	}
}
