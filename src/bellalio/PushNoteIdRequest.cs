/*
 * Registers a device for push notifications. The token goes on the query string, and the JSON body
 * takes one of two shapes chosen by isAndroid. The reply is passed as a PushNoteIdResponse to an
 * optional callback.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class PushNoteIdRequest: FenrevioPostRequest
	{
		public PushNoteIdRequest(string accessToken, string newId, bool isAndroid, string appTypeIdentifier): base("user/register_push_notification_device")
		{
			// Only null is rejected here; empty strings for the token or id pass through.
			if (newId == null || accessToken == null)
			{
				throw new System.ArgumentException("parameters cannot be null or empty " + this.GetType().Name);
			}

			this.AddParameter("access_token", accessToken, ParameterType.QueryString);
			this.RequestFormat = DataFormat.Json;

			// Android sends the id as registrationId alone. Otherwise it is sent as deviceId
			// together with appTypeIdentifier, which the Android branch ignores.
			if (isAndroid) {
				var request = new PushNoteRegistrationId ();
				request.registrationId = newId;
				this.AddBody (request);
			} else {
				var request = new PushNoteDeviceId();
				request.deviceId = newId;
				request.appTypeIdentifier = appTypeIdentifier;
				this.AddBody(request);
			}
		}

		public void Execute(Action<PushNoteIdResponse> callback)
		{
			this.Execute<PushNoteIdResponse>((PushNoteIdResponse response) =>
				{
					if (callback != null)
					{
						callback(response);
					}
				}
			);
		}
	}

	public class PushNoteRegistrationId
	{
		public string registrationId;
	}

	public class PushNoteDeviceId
	{
		public string deviceId;
		public string appTypeIdentifier;
	}
}
