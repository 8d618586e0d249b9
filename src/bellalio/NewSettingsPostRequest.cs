/*
 * Posts changes to the signed-in user's settings as a JSON body with bearer authentication, and
 * offers a shortcut that sets only the promotions opt-in.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class NewSettingsPostRequest : NewPostRequest
	{
		public NewSettingsPostRequest (string access_token, object values) : base (access_token, "v1/me/settings", "Bearer") 
		{
			// The check runs after the base constructor has already received the token.
			if (access_token == null || access_token.Length == 0) {
				throw new ArgumentException ("access_token cannot be null or empty");
			}

			// The format is set before AddBody so the body is serialized as JSON.
			RequestFormat = DataFormat.Json;
			AddBody(values);
		}

		public static void RegisterForPromos(string access_token, bool receivePromos, Action<NewSettingsResponse> callback = null) {
			// Only latest_promotions is sent; no other setting appears in the body.
			var req = new NewSettingsPostRequest (access_token, new { latest_promotions = receivePromos });
			req.Execute (callback);
		}

		/// <summary>
		/// The callback may be null; the request is still executed and its response ignored.
		/// </summary>
		public void Execute(Action<NewSettingsResponse> callback)
		{
			Execute<NewSettingsResponse> ((NewSettingsResponse response) => {
				if (callback != null) {
					callback (response);
				}
			}, null);
		}
	}
}
