/*
 * Removes a device registration with a PUT to
 * /v1/users/{user_id}/deregister_push_notification_device, splitting the payload by platform just
 * as registration does. Its nested body classes share names with the namespace-level ones, and
 * inside this class the nested ones are the ones used.
 */
using System;
using RestSharp;
using System.Collections.Generic;

namespace bellalio
{
	public class NewUnregisterPushNoteIdRequest : NewPutRequest
	{
		public NewUnregisterPushNoteIdRequest (string accessToken, string userId, string newId, bool isAndroid, string appTypeIdentifier)
			: base(accessToken, "/v1/users/{user_id}/deregister_push_notification_device")
		{
			// Token and device id must be non-empty; userId is not checked.
			if (string.IsNullOrEmpty (accessToken) || string.IsNullOrEmpty (newId)) {
				throw new ArgumentException ("userId and phoneID cannot be null or empty");
			}
			AddUrlSegment ("user_id", userId);
			
			RequestFormat = DataFormat.Json;
			if (isAndroid) {
			NewPushNoteRegistrationId id=new NewPushNoteRegistrationId();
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


		/// <summary>
		/// Within this class these nested types hide the namespace-level classes of the same name.
		/// </summary>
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
}
