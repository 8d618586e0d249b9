using System.Net;
using RestSharp;
using bellalio;

namespace bellalio
{
	/// <summary>
	/// FenrevioPutRequest is a specialized "type" of RestRequest. It creates a specialized HttpMethod for doing PUT request
	/// with the correct headers that are needed for offical fenreVio requests. 
	/// </summary>
	public class NewPutRequest : FenrevioPutRequest
	{
		/// <summary>
		/// Constructor that adds all the standard Fenrevio header elements to the request, which includes the headers:
		/// 1. Timeout -> 30000
		/// 2.Accept -> * / * (* for .net to allow anything)
		/// 3. Authorization -> Bearer {accessToken}
		/// 4. Host -> the host of the default Fenrevio url
		/// </summary>
		/// <param name="access_token">Access_token - the token that represents the authorized user, the access specifier for the request</param>
		/// <param name="api">a specific FENREVIO api that specializes the request</param>
		public NewPutRequest(string access_token, string api) : base(api) {
			Timeout = 30000;
			AddHeader ("Accept", "*/*");
			AddHeader ("Authorization", string.Format ("Bearer {0}", access_token));
			AddHeader ("Host", new System.Uri (BaseRestRequest.DefaultFenrevioUrl).Authority);
		}
	}
}
