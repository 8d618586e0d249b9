/*
 * Posts a DailyActivitiesLogBody as JSON to the daily activity update endpoint and hands back the
 * plain FenrevioResponse.
 */
using RestSharp;
using System;

namespace bellalio
{
    public class DailyActivitiesUpdateRequest : FenrevioPostRequest
    {
        public DailyActivitiesUpdateRequest(DailyActivitiesLogBody body) : base("activities/daily/update")
        {
            if (body == null || String.IsNullOrEmpty(body.access_token))
            {
                throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
            }

            // RequestFormat must be set before AddBody so that RestSharp serializes the body as
            // JSON.
            RequestFormat = DataFormat.Json;
            AddBody(body);
        }

        public void Execute(Action<FenrevioResponse> callback)
        {
            this.Execute<FenrevioResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
