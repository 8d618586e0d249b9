/*
 * The REST client that BaseRestRequest keeps for one base URL. JSON replies, whatever JSON
 * content type the server names, are read with FenrevioJsonSerializer.
 */
using RestSharp;

namespace bellalio
{
	public class FenrevioRestClient : RestClient
	{
		private static readonly string[] JsonContentTypes = { "application/json", "text/json", "text/x-json", "text/javascript", "*+json" };

		public FenrevioRestClient (string baseUrl) : base (baseUrl)
		{
			var serializer = new FenrevioJsonSerializer ();
			foreach (var contentType in JsonContentTypes)
			{
				AddHandler (contentType, () => serializer);
			}
		}
	}
}
