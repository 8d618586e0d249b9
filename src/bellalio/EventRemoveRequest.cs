/*
 * Deletes one calendar event by id, sending the access token as a parameter, and hands the reply
 * to a callback.
 */
using System;

namespace bellalio
{
	public class EventRemoveRequest : FenrevioDeleteRequest
	{
		public EventRemoveRequest(string eventId, string accessToken) : base ("v1/events/" + eventId)
		{
			if (string.IsNullOrEmpty(eventId))
				throw new ArgumentException("eventId cannot be null or empty");

			this.AddParameter("access_token", accessToken);
		}

		public void Execute(Action<FenrevioResponse> callback)
		{
			this.Execute<FenrevioResponse>(response => {
				// With a null callback the reply is ignored.
				if (callback != null)
				{
					callback (response);
				}
			});
		}
	}
}
