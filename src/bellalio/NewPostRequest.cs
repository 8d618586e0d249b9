using System.Net;
using RestSharp;
using bellalio;

namespace bellalio
{
	/// <summary>
	/// FenrevioPostRequest is a specialized "type" of RestRequest. It creates a specialized HttpMethod for doing POST request
	/// with the correct headers that are needed for offical fenreVio requests. 
	/// </summary>
	public class NewPostRequest : FenrevioPostRequest
	{
		/// <summary>
		/// Constructor that adds all the standard Fenrevio header elements to the request, which includes the headers:
		/// 1. Timeout -> 30000
		/// 2.Accept -> * / * (* for .net to allow anything)
		/// 3. Authorization -> {tokenType} {accessToken}
		/// 4. Host -> the host of the default Fenrevio url
		/// </summary>
		/// <param name="access_token">Access_token - the token that represents the authorized user, the access specifier for the request</param>
		/// <param name="api">a specific FENREVIO api that specializes the request</param>
		public NewPostRequest(string access_token, string api, string auth_type = "Bearer")
			: base(api) {
			Timeout = 30000;
			AddHeader ("Accept", "*/*");
			AddHeader ("Authorization", string.Format ("{0} {1}", auth_type, access_token));
			AddHeader ("Host", new System.Uri (BaseRestRequest.DefaultFenrevioUrl).Authority);
		}
	}
}
