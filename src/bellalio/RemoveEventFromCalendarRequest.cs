/*
 * Builds a calendar call that carries an event id, an access token and a user id as parameters.
 * Construction fails when any of the three is null or empty, and the untyped FenrevioResponse goes
 * to an optional callback.
 */
using System;

namespace bellalio
{
    public class RemoveEventFromCalendarRequest : FenrevioGetRequest
    {
        public RemoveEventFromCalendarRequest(string eventId, string accessToken, string userId) :
            base("calendar/get_calendars")
        {
            // All three must be non-empty, and the message is the same whichever one fails.
            if (eventId == null || eventId.Length == 0 ||
                accessToken == null || accessToken.Length == 0 ||
                userId == null || userId.Length == 0)
            {
                throw new ArgumentException("parameters cannot be null " + this.GetType().Name);
            }

            this.AddParameter("eventId", eventId);
            this.AddParameter("access_token", accessToken);
            this.AddParameter("userId", userId);
        }

        public void Execute(Action<FenrevioResponse> callback)
        {
            this.Execute<FenrevioResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response);
                }
            });
        }
    }
}
