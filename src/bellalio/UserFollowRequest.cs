/*
 * Sends a follow-related action about another user. The access token and target user id are
 * required, the action enum is turned into its lowercase word, and all three go as parameters. The
 * untyped FenrevioResponse goes to an optional callback.
 */
using System;

namespace bellalio
{
    public class UserFollowRequest : FenrevioGetRequest
    {
        public UserFollowRequest(string accessToken, string userId, UserFollowActionTypes action) : base("user/follow")
        {
            // Both checks throw with the same message, so the message does not say which argument
            // was missing.
            if (accessToken == null || accessToken.Length == 0)
            {
                throw new ArgumentException("parameters cannot be null " + this.GetType().Name);
            }

            if (userId == null || userId.Length == 0)
            {
                throw new ArgumentException("parameters cannot be null " + this.GetType().Name);
            }

            // Starts empty, so an enum value outside the five cases below is sent as an empty
            // action instead of failing here.
            string actionString = string.Empty;
            switch (action)
            {
                case UserFollowActionTypes.FOLLOW:      actionString = "follow";  break;
                case UserFollowActionTypes.UNFOLLOW:    actionString = "unfollow";  break;
                case UserFollowActionTypes.APPROVE:     actionString = "approve"; break;
                case UserFollowActionTypes.IGNORE:      actionString = "ignore"; break;
                case UserFollowActionTypes.REMOVE:      actionString = "remove"; break;
            }
            
            this.AddParameter("userId", userId);
            this.AddParameter("action", actionString);
            this.AddParameter("access_token", accessToken);
        }

        public void Execute(Action<FenrevioResponse> callback)
        {
            this.Execute<FenrevioResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response);
                }
            });
        }
    }
}
