/*
 * Creates an order by posting its items, and optionally a promo code, as JSON to v1/orders with a
 * bearer token. The parsed order is handed to an optional callback.
 */
using System;
using System.Collections.Generic;
using RestSharp;

namespace bellalio
{
	public class NewPostOrderRequest : NewPostRequest
	{
		public NewPostOrderRequest(string access_token, List<OrderItem> items, string promoCode = "") : base(access_token, "v1/orders", "Bearer") 
		{
			this.RequestFormat = DataFormat.Json;

			// A null or empty code uses a body type that has no promo_code, so the field is left
			// out entirely rather than sent as an empty string.
			if (String.IsNullOrEmpty(promoCode))
			{
				var body = new RequestBody(){
					items = items
				};
				this.AddBody(body);
			}
			else
			{
				var body = new RequestBodyWithPromo(){
					items = items,
					promo_code = promoCode
				};
				this.AddBody(body);
			}


		}

		public void Execute(Action<NewPostOrderResponse> callback) {
			this.Execute<NewPostOrderResponse>((response) => {
				if (callback != null)
					callback(response);
			}, null);
		}

		/// <summary>
		/// Serialized by property name, so each item is sent as {"id": ..., "quantity": ...}.
		/// </summary>
		public class OrderItem
		{
			public OrderItem() {}

			public string id { get; set;}
			public int quantity { get; set;}
		}

		private class RequestBody{
			public List<OrderItem> items { get; set;}
		}

		private class RequestBodyWithPromo{
			public List<OrderItem> items { get; set;}
			public string promo_code { get; set;}
		}
	}
}
