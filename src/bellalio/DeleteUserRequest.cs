/*
 * Sends a DELETE for one user account. The abstract base fixes the HTTP method and the default
 * service URL, and the subclass appends the user path and the access token.
 */
using System;

namespace bellalio
{
    public abstract class FenrevioDeleteRequest : BaseRestRequest
    {
        public FenrevioDeleteRequest (string urlAdditions)
            : base(DefaultFenrevioUrl, urlAdditions, RestSharp.Method.DELETE)
        {
        }
    }

    public class NewDeleteUserRequest : FenrevioDeleteRequest
    {
        /// <summary>
        /// The path is built before the check runs, so an empty id is rejected only after the base
        /// constructor has received "v1/users/".
        /// </summary>
        public NewDeleteUserRequest(string userId, string accessToken) : base("v1/users/" + userId)
        {
            if (userId == null || userId.Length == 0) {
                throw new ArgumentException ("userId cannot be null or empty");
            }

            base.AddParameter ("access_token", accessToken);
        }

        /// <summary>
        /// The callback is optional; when it is null, the response is dropped.
        /// </summary>
        public void Execute (Action<FenrevioResponse> callback)
        {
            Execute<FenrevioResponse> ((response) => {
                if (callback != null)
                    callback(response);
            }, null);
        }
    }
}
