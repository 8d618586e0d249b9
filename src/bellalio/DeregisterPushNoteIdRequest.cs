/*
 * Posts to user/deregister_push_notification_device to remove a device's push identifier, sending
 * the access token as a query parameter and a JSON body whose shape depends on the platform.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class DeregisterPushNoteIdRequest : FenrevioPostRequest
	{
		public DeregisterPushNoteIdRequest(string accessToken, string newId, bool isAndroid, string appTypeIdentifier) : 
			base("user/deregister_push_notification_device")
		{
			if(String.IsNullOrEmpty(accessToken) ||
				String.IsNullOrEmpty(newId))
			{
				throw new ArgumentException ("userId and phoneID cannot be null or empty");
			}

			AddParameter ("access_token", accessToken, ParameterType.QueryString);
			// This is set before AddBody because RestSharp picks the body serializer from
			// RequestFormat at the moment AddBody is called.
			RequestFormat = DataFormat.Json;
			// Android sends only registrationId; other platforms send deviceId together with
			// appTypeIdentifier, which is not checked and may be null.
			if (isAndroid) 
			{
				PushNoteRegistrationId device = new PushNoteRegistrationId ();
				device.registrationId = newId;
				AddBody (device);
			} 
			else 
			{
				PushNoteDeviceId device = new PushNoteDeviceId ();
				device.deviceId = newId;
				device.appTypeIdentifier = appTypeIdentifier;
				AddBody (device);
			}
		}

		public void Execute(Action<FenrevioResponse> callback) {
			Execute<FenrevioResponse> (
				(response) => {
					if(callback != null) {
						callback (response);
					}
				},null
			);
		}
	}

}
