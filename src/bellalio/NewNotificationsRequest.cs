/*
 * Builds a GET for notifications, optionally narrowed to one type and to specific ids, and passes
 * the parsed list of NewNotificationsResponse objects to a callback.
 */
using System;
using System.Collections.Generic;

//third party libs
using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
	public class NewNotificationsRequest : NewGetRequest
	{
		#region notifications enum

		public enum NotificationTypes
		{
			FOLLOW,
			CHALLENGE,
			MESSAGE,
			COMMENT,
			WORKOUT,
			ACHIEVEMENT,
			GENERIC,
			ALL
		}

		#endregion

		#region Constructors

		public NewNotificationsRequest(string accessToken, NotificationTypes types, bool viewed = false, string ids = null) :
		              base(accessToken, "v1/notifications", "Bearer")
		{

			if (string.IsNullOrEmpty(accessToken)) 
			{
				throw new ArgumentException("parameters cannot be null " + GetType().Name);
			}
			// ids is added only when non-empty and is passed through as one string.
			if (!string.IsNullOrEmpty (ids)) {
				AddParameter ("ids", ids);
			}

			// Each type maps to its lowercase name as the "type" parameter; ALL falls to the
			// default branch and adds no type, so no type filter is sent.
			switch (types) {
			case NotificationTypes.ACHIEVEMENT:
				AddParameter ("type", "achievement");
				break;
			case NotificationTypes.CHALLENGE:
				AddParameter ("type", "challenge");
				break;
			case NotificationTypes.COMMENT:
				AddParameter ("type", "comment");
				break;
			case NotificationTypes.FOLLOW:
				AddParameter ("type", "follow");
				break;
			case NotificationTypes.GENERIC:
				AddParameter ("type", "generic");
				break;
			case NotificationTypes.MESSAGE:
				AddParameter ("type", "message");
				break;
			case NotificationTypes.WORKOUT:
				AddParameter ("type", "workout");
				break;
			default:
				//if we specify all, don't add the NotifyType, providing all notifications.
				break;
			}
			// viewed is sent on every request, including with ALL, and defaults to false.
			AddParameter ("viewed", viewed);
		}

		#endregion

		#region Execution

		public void Execute(Action<List<NewNotificationsResponse>> callback)
		{
			base.Execute<List<NewNotificationsResponse>> (response =>
				{
					if (callback != null) {
						callback(response);
					}
				}, null);
		}

        #endregion
    }
}
