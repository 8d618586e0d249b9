/*
 * Marks notifications as viewed by joining their ids into one comma-separated URL segment and
 * sending a GET with the access token. The reply is forwarded as a NotificationsViewedResponse,
 * which adds nothing to FenrevioResponse.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
	public class NotificationsViewedRequest: FenrevioGetRequest
	{
		public NotificationsViewedRequest(string accessToken, List<string> ids): base("notifications/viewed/{idstr}")
		{
			if (accessToken == null || accessToken.Length == 0)
			{
				throw new System.ArgumentException("parameters cannot be null " + this.GetType().Name);
			}
			string idString = string.Empty;
			// A comma goes only between ids, never after the last, so ["a","b","c"] gives "a,b,c".
			// An empty list leaves the segment empty.
			for (int i = 0; i < ids.Count; i++) {
				idString += ids [i];
				if (i < ids.Count - 1) {
					idString += ",";
				}
			}
			// Fills the {idstr} placeholder in the base path with the joined ids.
			AddUrlSegment("idstr", idString);
			this.AddParameter("access_token", accessToken);
		}

		public void Execute(Action<NotificationsViewedResponse> callback)
		{
			this.Execute<NotificationsViewedResponse>((NotificationsViewedResponse response) => {
				if (callback != null)
				{
					callback(response);
				}
			});
		}
	}

	public class NotificationsViewedResponse: FenrevioResponse
	{
		public NotificationsViewedResponse()
		{
		}
	}
}
