using System;

namespace bellalio
{
    /// <summary>
    /// Asks whether a user has billing set up; the user id is required.
    /// </summary>
    public class HasBillingRequest : FenrevioGetRequest
    {
        public HasBillingRequest(string userId) : base("user/has_billing")
        {
            if (String.IsNullOrEmpty(userId))
            {
                throw new ArgumentException("userId cannot be null or empty");
            }

            AddParameter("userId", userId);
        }

        public void Execute(Action<HasBillingResponse> callback)
        {
            this.Execute<HasBillingResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
