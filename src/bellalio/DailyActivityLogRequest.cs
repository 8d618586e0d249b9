/*
 * Posts a DailyActivitiesLogBody as JSON to the daily activity report endpoint and hands back the
 * plain FenrevioResponse.
 */
using RestSharp;
using System;

namespace bellalio
{
    public class DailyActivityLogRequest : FenrevioPostRequest
    {
        public DailyActivityLogRequest(DailyActivitiesLogBody body) : base("activities/daily/report")
        {
            if (body == null || String.IsNullOrEmpty(body.access_token))
            {
                throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
            }

            // Set before AddBody so that RestSharp serializes the body as JSON.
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
