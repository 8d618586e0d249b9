/*
 * Sends a PUT to v1/me/settings with one or more setting objects serialized as JSON, and reports
 * the result through a callback.
 */
namespace bellalio
{
    using System;
    using System.Linq;
    using RestSharp;

    /// <summary>
    /// Request to update the user's setting
    /// </summary>
    public class NewUpdateUserSettingsRequest : NewPutRequest
    {
        /// <summary>
        /// Unlike the other requests here, no auth scheme argument is passed to the base class, and
        /// the token is not checked for null or empty.
        /// </summary>
        public NewUpdateUserSettingsRequest(string access_token, params object[] settings)
            : base(access_token, "v1/me/settings")
        {
            // The format must be set before AddBody runs below, so each setting is serialized as
            // JSON.
            this.RequestFormat = RestSharp.DataFormat.Json;
            // Each object is added through its own AddBody call, in the order given. Passing no
            // settings adds no body, while an explicit null array makes ToList throw.
            settings.ToList().ForEach(setting => this.AddBody(setting));
        }

        /// <summary>
        /// Executes the request asynchronously.
        /// </summary>
        /// <param name="callback">callback</param>
        public void Execute(Action<NewUpdateUserSettingsResponse> callback)
        {
            this.Execute<NewUpdateUserSettingsResponse>(
                response =>
                {
                    if (null != callback)
                    {
                        callback(response);
                    }
                },
                null);
        }
    }
}
