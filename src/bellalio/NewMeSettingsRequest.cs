/*
 * Fetches the settings at v1/me/settings with a bearer token and passes the NewMeSettingsResponse
 * to Execute's callback; a null callback is skipped.
 */
using System;

namespace bellalio
{
    public class NewMeSettingsRequest : NewGetRequest
    {
        public NewMeSettingsRequest(string access_token)
            : base(access_token, "v1/me/settings", "Bearer")
        {
        }

        public void Execute(Action<NewMeSettingsResponse> callback)
        {
            Execute<NewMeSettingsResponse>(response =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
