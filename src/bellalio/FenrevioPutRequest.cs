/*
 * Base for PUT requests to the service; it fixes DefaultFenrevioUrl and the method, so subclasses
 * pass only a path.
 */
using RestSharp;

namespace bellalio
{
    public class FenrevioPutRequest : BaseRestRequest
    {
        public FenrevioPutRequest(string urlAdditions) : base(DefaultFenrevioUrl, urlAdditions, Method.PUT)
        {
        }
    }
}
