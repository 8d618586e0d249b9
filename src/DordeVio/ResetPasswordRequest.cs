/*
 * Builds a forgot-password call that sends the given email as its only parameter, with no null or
 * empty check, and passes the ResetPasswordResponse to an optional callback.
 */
using System;

namespace DordeVio
{
    public class ResetPasswordRequest : bellalio.FenrevioGetRequest
    {
        public ResetPasswordRequest(string userEmail)
            : base("user/forgot_password")
        {
            this.AddParameter("email", userEmail);
        }

        public void Execute(Action<ResetPasswordResponse> callback)
        {
            this.Execute<ResetPasswordResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response);
                }
            });
        }
    }
}
