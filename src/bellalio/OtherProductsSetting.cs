/*
 * Posts a single settings change as a JSON body built from a key and a boolean, with the token on
 * the query string, and forwards the FenrevioResponse to an optional callback.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class OtherProductsSettingsRequest: FenrevioPostRequest
	{
		public OtherProductsSettingsRequest(string accessToken, string key, bool value): base("user/settings/update")
		{
			if (accessToken == null || accessToken.Length == 0)
			{
				throw new System.ArgumentException("accessToken cannot be null or empty");
			}

			// Only the token is validated; the key goes into the body unchecked, even if null.
			var request = new MakeFitnessBandRequest (key, value);

			this.AddParameter ("access_token", accessToken, ParameterType.QueryString);
			this.RequestFormat = DataFormat.Json;
			this.AddBody (request);	
		}

		public void Execute(Action<FenrevioResponse> callback)
		{
			this.Execute<FenrevioResponse>((FenrevioResponse response) =>
				{
					if (callback != null)
					{
						callback(response);
					}
				}
			);
		}
	}

	/// <summary>
	/// Serialized as the request body; its key and value fields are its only data.
	/// </summary>
	public class MakeFitnessBandRequest
	{
		public string key;
		public bool value;

		public MakeFitnessBandRequest (string key, bool value)
		{
			this.key = key;
			this.value = value;
		}
	}
}
