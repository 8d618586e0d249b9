/*
 * Registers a device for push notifications with a PUT to
 * /v1/users/{user_id}/register_push_notification_device. Android devices send only the device id,
 * while other platforms also send an app type identifier. The response, a list of
 * PushNoteIdResponse items, goes to the callback when one is given. The two small classes after
 * the request are the two payload shapes.
 */
using System;
using bellalio;
using System.Collections.Generic;
using RestSharp;

namespace bellalio
{
	public class NewRegisterPushNoteIdRequest : NewPutRequest
	{
		public NewRegisterPushNoteIdRequest (string accessToken, string userId, string newId, bool isAndroid, string appTypeIdentifier)
			: base(accessToken, "/v1/users/{user_id}/register_push_notification_device")
		{
			// Only null is rejected here; empty strings pass, and appTypeIdentifier is not checked
			// at all.
			if (newId == null || accessToken == null || userId == null) {
				throw new ArgumentException ("parameters cannot be null or empty " + GetType ().Name);
			}

			AddUrlSegment ("user_id", userId);

			RequestFormat = DataFormat.Json;

			// The platform flag picks the payload shape; appTypeIdentifier is ignored on Android.
			if (isAndroid) {
				NewPushNoteRegistrationId id = new NewPushNoteRegistrationId ();			
				id.device_id = newId;			
				AddBody (id);
			} else {
				NewPushNoteDeviceId id = new NewPushNoteDeviceId ();
				id.device_id = newId;
				id.app_type_identifier = appTypeIdentifier;
				AddBody (id);
			}
		}

		public void Execute (Action<List<PushNoteIdResponse>> callback)
		{
			Execute<List<PushNoteIdResponse>> (response => {
				if (callback != null)
					callback (response);
			}, null);
		}

	}

	public class NewPushNoteRegistrationId
	{
		public string device_id;
	}

	public class NewPushNoteDeviceId
	{
		public string device_id;
		public string app_type_identifier;
	}
}
