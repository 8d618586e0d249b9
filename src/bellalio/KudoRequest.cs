/*
 * Builds an authenticated GET for the kudos on one item and passes the parsed KudoResponse to an
 * optional callback.
 */
using RestSharp;
using System;

namespace bellalio
{
    public class KudoRequest : NewGetRequest
    {
        public KudoRequest(string kudoId, string accessToken) :
                base(accessToken, "v1/kudos/{related_id}", "Bearer")
        {
            // Both arguments must be non-empty; the exception message names the concrete request
            // type.
            if (kudoId == null || kudoId.Length == 0 || accessToken == null || accessToken.Length == 0)
            {
                throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
            }

            AddUrlSegment("related_id", kudoId);
        }

        public void Execute(Action<KudoResponse> callback)
        {
            Execute<KudoResponse>(delegate(KudoResponse response)
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
