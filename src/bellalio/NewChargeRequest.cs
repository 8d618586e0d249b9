/*
 * Charges an existing order by posting, with a bearer token and no body, to v1/orders/{id}/charge.
 * The reply is parsed as an order and handed to an optional callback.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class NewChargeRequest : NewPostRequest
	{
		public NewChargeRequest(string access_token, string order_id) : base(access_token, "v1/orders/{id}/charge", "Bearer")
		{
			this.RequestFormat = DataFormat.Json;
			this.AddUrlSegment ("id", order_id);
		}

		public void Execute(Action<NewPostOrderResponse> callback) {
			this.Execute<NewPostOrderResponse>((response) => {
				if (callback != null)
					callback(response);
			}, null);
		}
	}
}
