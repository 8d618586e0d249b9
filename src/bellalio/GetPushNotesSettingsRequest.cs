/*
 * Reads and writes the user's push-notification settings at v1/me/mobile_settings. The GET carries
 * a bearer token and rejects an empty one; the PUT sends a GetPushNotesSettingsResponse as its
 * JSON body, so an object fetched by the GET can be edited and submitted. Both deliver the parsed
 * settings to an optional callback.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class PutPushNotesSettingsRequest : NewPutRequest
	{
		/// <summary>
		/// The token is not checked here, and no auth type is passed to the base.
		/// </summary>
		public PutPushNotesSettingsRequest (string access_token, GetPushNotesSettingsResponse types)
            : base(access_token, "v1/me/mobile_settings")
		{
			RequestFormat = DataFormat.Json;
			AddBody (types);
		}

		public void Execute (Action<GetPushNotesSettingsResponse> callback)
		{
			Execute<GetPushNotesSettingsResponse> (response => {
				if (callback != null)
					callback (response);
			}, null);
		}
	}

	public class GetPushNotesSettingsRequest : NewGetRequest
	{
		public GetPushNotesSettingsRequest (string accessToken) : base (accessToken, "v1/me/mobile_settings", "Bearer")
		{
			if (string.IsNullOrEmpty (accessToken)) {
				// The message carries the concrete type name.
				throw new ArgumentException ("accessToken cannot be null " + GetType ().Name);
			}
		}
		
		public void Execute (Action<GetPushNotesSettingsResponse> callback)
		{
			Execute<GetPushNotesSettingsResponse> (response => {
				if (callback != null)
					callback (response);
			}, null);
		}
	}
}
