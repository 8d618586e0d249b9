/*
 * Builds a PUT that sets the viewed flag of one notification. The flag is sent as a JSON body
 * whose single field, state, holds the value, and the parsed NewNotificationsResponse goes to an
 * optional callback.
 */
using RestSharp;
using System;
using Android.Util;
using Newtonsoft.Json;

namespace bellalio
{
    public class NewNotificationChangeViewedRequest : NewPutRequest
{
        public NewNotificationChangeViewedRequest(string access_token, string id, bool viewed) :
                base(access_token, "/v1/notifications/{id}")
            {

                // RequestFormat is set before AddBody because AddBody picks the serializer from
                // it.
                RequestFormat = DataFormat.Json;
                AddUrlSegment("id", id);

                var body = new
                {
                    state = viewed
                };

                AddBody(body);
            }

            public void Execute(Action<NewNotificationsResponse> callback)
            {
                Execute<NewNotificationsResponse>(delegate(NewNotificationsResponse response)
                {
                    if (callback != null)
                    {
                        callback(response);
                    }
            });
        }
    
}
}
