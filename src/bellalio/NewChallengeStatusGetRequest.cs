/*
 * Fetches the statuses of one challenge from the challenges statuses path with a Bearer token, as
 * a list of NewChallengeStatusResponse. The constructor puts the challenge id into the path. The
 * static helpers each build a fresh request and either hand the list to a callback or block and
 * return it.
 */
namespace bellalio
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using RestSharp;

    /// <summary>
    /// Request to get challenge status.
    /// </summary>
    public class NewChallengeStatusGetRequest : NewGetRequest
    {
        /// <summary>
        /// The challenge id is not checked here, so whatever is passed is put into the {id} segment
        /// as it is.
        /// </summary>
        public NewChallengeStatusGetRequest(string accessToken, string challengeId): base(accessToken, "/v1/challenges/{id}/statuses", "Bearer")
        {
            this.RequestFormat = RestSharp.DataFormat.Json;
            this.AddUrlSegment("id", challengeId);
        }

        public static void GetChallengeStatusAsync(string access_token, string challengeId, Action<List<NewChallengeStatusResponse>> callback)
        {
            NewChallengeStatusGetRequest request = new NewChallengeStatusGetRequest(access_token, challengeId);
            request.Execute(callback);
        }

        /// <summary>
        /// Blocks the calling thread until the reply arrives and returns only the deserialized
        /// Data, so the response's status and error are not passed back to the caller.
        /// </summary>
        public static List<NewChallengeStatusResponse> GetChallengeStatusSync(string access_token, string challengeId)
        {
            NewChallengeStatusGetRequest request = new NewChallengeStatusGetRequest(access_token, challengeId);
            var data = request.ExecuteSynchronously<List<NewChallengeStatusResponse>>().Data;
            return data;
        }

        public void Execute(Action<List<NewChallengeStatusResponse>> callback)
        {
            this.Execute<List<NewChallengeStatusResponse>>(
                response =>
                {
                    // A null callback is allowed: the request still runs and its reply is dropped.
                    if (callback != null)
                    {
                        callback(response);
                    }
                },
                null);
        }
    }
}
