/*
 * Registers a new account from a username, a password and a Facebook token, all required and sent
 * as form parameters in the body of a POST. The reply is deserialized as UserRegistrationResponse.
 */
using RestSharp;
using System;

namespace bellalio
{
    public class FacebookRegistrationRequest : FenrevioPostRequest
    {
        public FacebookRegistrationRequest(string username, string password, 
            string facebookAccessToken) : 
            base("user/facebook/register")
        {
            if (String.IsNullOrEmpty(username) || String.IsNullOrEmpty(password) ||
                String.IsNullOrEmpty(facebookAccessToken))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }

            AddParameter("username", username);
            AddParameter("password", password);
            AddParameter("token", facebookAccessToken);
        }

        public void Execute(Action<UserRegistrationResponse> callback)
        {
            this.Execute<UserRegistrationResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }

        /// <summary>
        /// Answers false to the base class's ShouldNullIfError hook for this request, whatever the
        /// outcome of the call.
        /// </summary>
        protected override bool ShouldNullIfError()
        {
            return false;
        }
    }
}
