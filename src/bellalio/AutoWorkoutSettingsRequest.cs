/*
 * Posts two user settings to user/settings/update/multiple as a JSON body holding userId,
 * access_token and a list of key/value items. The items are recommendWorkoutTime with the given
 * time string and remindToSync with the boolean. A null or empty token or user ID throws
 * ArgumentException before anything is built.
 */
using System;
using System.Collections.Generic;
using RestSharp;

namespace bellalio
{
	public class AutoWorkoutSettingsRequest : FenrevioPostRequest
	{
		public class Body
		{
			public string userId;
			public string access_token;
			public List <Items> items = new List<Items>();
		}

		public class Items
		{
			public string key;
			/// <summary>
			/// Typed as object so one list can hold both the string and the boolean value.
			/// </summary>
			public object value;
			public Items(string k, object v) {
				key = k;
				value = v;
			}
		}

		public AutoWorkoutSettingsRequest(string accessToken, string userId, string time, bool remind) : base("user/settings/update/multiple")
		{
			if (accessToken == null || accessToken.Length == 0 || userId == null || userId.Length == 0) {
				throw new System.ArgumentException("user and accessToken cannot be null or empty");
			}
			Body body = new Body();
			body.userId = userId;
			body.access_token = accessToken;
			body.items.Add(new Items("recommendWorkoutTime", time));
			body.items.Add(new Items("remindToSync", remind));
			RequestFormat = RestSharp.DataFormat.Json;
			AddBody(body);
		}
		public void Execute(System.Action<AutoWorkoutSettingsResponse> callback)
		{
			Execute <AutoWorkoutSettingsResponse> (response => {
				if (callback != null) {
					callback (response);	
				}
			} ); 
		}
	}
}
