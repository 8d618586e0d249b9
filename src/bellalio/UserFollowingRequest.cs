/*
 * Lists the users that the access token's owner follows, and defines the response type here as
 * well. The token is the only parameter and is required. The server's following list is read into
 * UserFollowingResponse entries of id, name and username.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
    public class UserFollowingRequest : FenrevioGetRequest
    {
        public UserFollowingRequest(string accessToken) : base("user/following")
        {
            // A null or empty token throws ArgumentException before any parameter is added.
            if (accessToken == null || accessToken.Length == 0)
            {
                throw new ArgumentException("parameters cannot be null " + this.GetType().Name);
            }

            this.AddParameter("access_token", accessToken);
        }

        public void Execute(Action<UserFollowingResponse> callback)
        {
            this.Execute<UserFollowingResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response);
                }
            });
        }
    }

    public class UserFollowingResponse : FenrevioResponse
    {
        public class Users
        {
            public string id { get; set; }
            public string name { get; set; }
            public string username { get; set; }
        }
        public List<Users> following { get; set; }
    }
}
