/*
 * Abstract base for GET requests to the service; it fixes DefaultFenrevioUrl and the method, so
 * subclasses pass only a path.
 */
using RestSharp;

namespace bellalio
{
    public abstract class FenrevioGetRequest : BaseRestRequest
    {
        public FenrevioGetRequest(string urlAdditions) : base(DefaultFenrevioUrl, urlAdditions, Method.GET)
        {
        }
    }
}
