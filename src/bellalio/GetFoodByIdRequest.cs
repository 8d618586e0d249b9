/*
 * Fetches one food entry with a bearer token, filling the {id} segment of /v1/foods/{id} and
 * passing the parsed GetFoodByIdResponse to the callback when one is given.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class GetFoodByIdRequest : NewGetRequest
	{
		public GetFoodByIdRequest (string accessToken, string foodId) : base (accessToken, "/v1/foods/{id}", "Bearer")
		{
			if (string.IsNullOrEmpty (accessToken)) {
				throw new ArgumentException ("accessToken cannot be null or empty");
			}

			AddUrlSegment ("id", foodId);
		}

		public void Execute (Action<GetFoodByIdResponse> callback)
		{
			Execute<GetFoodByIdResponse> (response => {
				if (callback != null)
					callback (response);
			}, null);
		}
	}
}
