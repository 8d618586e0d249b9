/*
 * Builds a JSON request that stores a user's billing details at v1/users/{id}/billing and passes
 * the parsed reply back through an optional callback.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class NewBillingRequest : NewPutRequest
	{
		/// <summary>
		/// Packs the separate fields into a NewBillingResponse, which also serves as the request
		/// body.
		/// </summary>
		public NewBillingRequest(string access_token, string user_id, string type, string token, string month, string year, string zip, string country, string tokenizer): 
		this(access_token, user_id, new NewBillingResponse(){type = type, token= token, month = month, year = year, zip = zip, country = country, tokenizer = tokenizer})
		{
		}

		public NewBillingRequest(string access_token, string user_id, NewBillingResponse billingInfo) : base(access_token, "v1/users/{id}/billing")
		{
			this.RequestFormat = DataFormat.Json;
			// Replaces the {id} placeholder in the resource path with the user id.
			this.AddUrlSegment ("id", user_id);
			this.AddBody (billingInfo);
		}

		public void Execute(Action<NewBillingResponse> callback) {
			this.Execute<NewBillingResponse>((response) => {
				if (callback != null)
					callback(response);
			}, null);
		}	
	}
}
