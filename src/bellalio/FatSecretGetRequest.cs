/*
 * Base GET request aimed at DefaultFatSecretUrl; the path and query come in whole as urlAdditions.
 */
using RestSharp;

namespace bellalio
{
    public class FatSecretGetRequest : BaseRestRequest
    {
        public FatSecretGetRequest(string urlAdditions) : base(DefaultFatSecretUrl(), urlAdditions, Method.GET)
        {
        }
    }
}
