/*
 * Asks the server whether an email address is already taken. Execute does this asynchronously, and
 * IsEmailAvailableSync blocks and returns the deserialized AvailabilityResponse.
 */
using System;

namespace bellalio
{
    public class EmailAvailableRequest : FenrevioGetRequest
    {
        public EmailAvailableRequest(string email) : base ("user/taken/email")
        {
            if (String.IsNullOrEmpty(email))
            {
                throw new ArgumentException("email cannot be empty or null");
            }
            AddParameter("email", email);
        }

        public void Execute(Action<AvailabilityResponse> callback)
        {
            this.Execute<AvailabilityResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }

        /// <summary>
        /// Blocks the calling thread until the reply arrives and returns its Data. A null or empty
        /// email throws ArgumentException before any call is made.
        /// </summary>
        public static AvailabilityResponse IsEmailAvailableSync(string email)
        {
            var request = new EmailAvailableRequest(email);
            return request.ExecuteSynchronously<AvailabilityResponse>().Data;
        }
    }
}
