/*
 * Builds an authenticated POST that gives kudos to one item. The URL entity comes from the enum
 * and the id from the caller, and the parsed KudoPostResponse goes to an optional callback.
 */
using RestSharp;
using System;

namespace bellalio
{
    public class KudoPostRequest : NewPostRequest
    {
        public enum KudoRelatedModel { Activity_Logs, Challenges, Workouts, Post, Foods }

        public KudoPostRequest(string access_token, string related_id, KudoRelatedModel related_model) :
                base(access_token, "v1/{entity}/{id}/kudos", "Bearer")
        {
            // The token check runs only after the base constructor has already received the token.
            if (access_token == null || access_token.Length == 0)
            {
                throw new ArgumentException("access_token cannot be null or empty");
            }

            RequestFormat = DataFormat.Json;

            // The enum name is lowercased into the path, so Activity_Logs with id 42 gives
            // v1/activity_logs/42/kudos.
            AddUrlSegment("entity", related_model.ToString().ToLower());
            AddUrlSegment("id", related_id);
        }

        /// <summary>
        /// A null callback is accepted; the response is then dropped.
        /// </summary>
        public void Execute(Action<KudoPostResponse> callback)
        {
            Execute<KudoPostResponse>(delegate(KudoPostResponse response)
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
