/*
 * Fetches one console's description by its software number, using the "Basic" scheme instead of
 * "Bearer". Callers can receive it through a callback or block for the result.
 */
using System;

//third party libs
using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
	public class NewConsoleGetRequest : NewGetRequest
	{
		public NewConsoleGetRequest(
			string accessToken,
			string softwareNumber)
			: base(accessToken, "/v1/consoles/{software_number}", "Basic") 
		{
			base.RequestFormat = DataFormat.Json;

			// Replaces the {software_number} placeholder in the path.
			AddUrlSegment ("software_number", softwareNumber);
		}


		public static void GetConsoleAsync(string accessToken, string softwareNumber, Action<NewConsoleGetResponse> callback)
		{
			new NewConsoleGetRequest (accessToken, softwareNumber).Execute (callback);
		}

		public static NewConsoleGetResponse GetConsoleSync(string accessToken, string softwareNumber)
		{
			// Blocks the calling thread until the response arrives, then returns only its
			// deserialized Data and not the status.
			return new NewConsoleGetRequest (accessToken, softwareNumber)
							.ExecuteSynchronously<NewConsoleGetResponse> ().Data;
		}

		/// <summary>
		/// Executes the asynchronously.
		/// 
		/// </summary>
		/// <returns>The response from the request.</returns>
		public void Execute(Action<NewConsoleGetResponse> callback)
		{
			base.Execute<NewConsoleGetResponse> (response =>
				{
					if (callback != null) {
						callback(response);
					}
				}, null);
		}
	}
}
