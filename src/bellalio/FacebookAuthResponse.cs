/*
 * Login reply: the service's user id, its access token and a status string.
 */
namespace bellalio
{
    public class FacebookAuthResponse : FenrevioResponse
    {
        public string user_id { get; set; }
        public string access_token { get; set; }
        public string status { get; set; }
    }
}
