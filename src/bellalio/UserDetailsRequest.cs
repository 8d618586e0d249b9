/*
 * Fetches one user's detail record by putting the user id into the {userId} path segment. Execute
 * and ExecuteWithLock use the same request object and differ only in the shouldLock flag they set
 * before sending, which the ShouldOnlyExecuteOneAtATime override returns to the base request.
 */
using System;

namespace bellalio
{
    public class UserDetailsRequest : FenrevioGetRequest
    {
        private bool shouldLock = false;

        public UserDetailsRequest(string userId) : base("user/{userId}/detail")
        {
            if (userId == null || userId.Length == 0)
            {
                throw new ArgumentException("userId cannot be null or empty");
            }

            this.AddUrlSegment("userId", userId);
        }

        public void Execute(Action<UserDetailsResponse> callback)
        {
            this.shouldLock = false;
            this.Execute<UserDetailsResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response);
                }
            });
        }

        public void ExecuteWithLock(Action<UserDetailsResponse, IRestRequestLocker> callback)
        {
            // The flag is set before the base Execute runs, so the override already reports true.
            // The callback then receives this request as its IRestRequestLocker.
            this.shouldLock = true;
            this.Execute<UserDetailsResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response, this);
                }
            });
        }

        protected override bool ShouldOnlyExecuteOneAtATime()
        {
            return this.shouldLock;
        }
    }
}
