/*
 * Base for POST requests to the service; it fixes DefaultFenrevioUrl and the method, so subclasses
 * pass only a path.
 */
using RestSharp;

namespace bellalio
{
    public class FenrevioPostRequest : BaseRestRequest
    {
        public FenrevioPostRequest(string urlAdditions) : base(DefaultFenrevioUrl, urlAdditions, Method.POST)
        {
        }
    }
}
