/*
 * Reply fields shared by every service response type: an HTTP status code, an error string and a
 * success flag.
 */
using System.Net;

namespace bellalio
{
    public class FenrevioResponse : BaseResponse
    {
        public FenrevioResponse() 
        {
        }

        public HttpStatusCode responseCode { get; set; }
        public string error { get; set; }
        public bool success { get; set; }
    }
}
