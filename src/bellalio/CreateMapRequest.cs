/*
 * Creates a map route. The token and user id go in the query string, and the route, a name plus an
 * ordered list of points, goes in the JSON body; the response returns the new map's id.
 */
using System;
using System.Collections.Generic;
using RestSharp;

namespace bellalio
{
	public class CreateMapRequest : FenrevioPostRequest
	{
		public CreateMapRequest (string userId, string accessToken, CreateMapRequestObject route) : base ("maps/create")
		{
			// All three arguments are required, and an empty string counts as missing for the id
			// and the token.
			if (userId == null || userId.Length == 0 || accessToken == null || accessToken.Length == 0 || route == null)
			{
				throw new ArgumentException ("parameters cannot be null or empty " + GetType().Name);
			}

			AddParameter ("access_token", accessToken, ParameterType.QueryString);
			AddParameter ("userId", userId, ParameterType.QueryString);
			RequestFormat = DataFormat.Json;
			AddBody (route);
		}

		public void Execute (Action<CreateMapResponse> callback)
		{
			Execute<CreateMapResponse>(response =>
			{
				if (callback != null)
				{
					callback (response);
				}
			});
		}
	}

	public class CreateMapRequestObject
	{
		public string name { get; set; }
		public List <PathValue> path { get; set; }

		/// <summary>
		/// One point of the route; the five values are sent as JSON numbers under these exact
		/// names.
		/// </summary>
		public class PathValue { 
			public double lat { get; set; }
			public double lng { get; set; }
			public double elev { get; set; }
			public double tdist { get; set; }
			public double dist { get; set; }
		}
	}

	public class CreateMapResponse : FenrevioResponse {
		public string _id { get; set; }
	}
}
