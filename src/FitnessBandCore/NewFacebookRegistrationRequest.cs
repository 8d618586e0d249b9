/*
 * Gives a new-user registration request its Basic authorization header, built from the app's own
 * client id and secret. The header value is built again on every read and is never cached.
 */
using System;
using System.Text;
using bellalio;
using System.Net;

namespace FitnessBandCore
{
    public class NewFacebookRegistrationRequest : NewRegisterRequest
    {
        public readonly static string CLIENT_ID = "YOUR_CLIENT_ID";
        public readonly static string CLIENT_SECRET = "YOUR_CLIENT_SECRET";
        public NewFacebookRegistrationRequest(NewUserRegistrationInfo userInfo) : base(userInfo) { }

        public override string Authorization
        {
            get
            {
                // Basic authentication joins the id and secret with a single colon, then
                // Base64-encodes the UTF-8 bytes of that text.
                string encodedString = CLIENT_ID + ":" + CLIENT_SECRET;
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(encodedString);
                encodedString = Convert.ToBase64String(bytes);
                return "Basic " + encodedString;
            }
        }
    }
}
