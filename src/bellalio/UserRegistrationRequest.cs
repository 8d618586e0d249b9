/*
 * Registers a new account by sending username, email, password, first name and last name as
 * parameters under login[fenrevio], then passes the UserRegistrationResponse to an optional
 * callback. A null or empty value in any of the five throws ArgumentException before any parameter
 * is added.
 */
using System;

namespace bellalio
{
    public class UserRegistrationRequest : FenrevioPostRequest
    {
        public UserRegistrationRequest(string username, string email, string password, string firstname, string lastname) : base("user/register")
        {
            if (username == null || username.Length == 0 || email == null || email.Length == 0 || password == null || password.Length == 0 || firstname == null || firstname.Length == 0 || lastname == null || lastname.Length == 0)
            {
                throw new ArgumentException("fields cannot be null");
            }

            // The bracketed names place each value under login and then fenrevio, the same nesting
            // that UserDetailsResponse.Login.fenrevio shows for email and username.
            this.AddParameter("login[fenrevio][username]", username);
            this.AddParameter("login[fenrevio][email]", email);
            this.AddParameter("login[fenrevio][password]", password);
            this.AddParameter("login[fenrevio][firstname]", firstname);
            this.AddParameter("login[fenrevio][lastname]", lastname);
        }

        public void Execute(Action<UserRegistrationResponse> callback)
        {
            this.Execute<UserRegistrationResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response);
                }
            });
        }

        protected override bool ShouldNullIfError()
        {
            return false;
        }
    }
}
