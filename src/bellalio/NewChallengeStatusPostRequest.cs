/*
 * Posts one workout status sample to a challenge. The constructor fills the {id} segment and
 * serializes a ChallengeStatusBody as the JSON body. Static helpers build the request and run it
 * either through a callback or synchronously. ChallengeStatusBody.Create turns a
 * NewChallengeStatusResponse into the body to send.
 */
namespace bellalio
{
    using System;
    using Newtonsoft.Json;
    using RestSharp;

    /// <summary>
    /// Request to POST the challenge status.
    /// </summary>
    public class NewChallengeStatusPostRequest : NewPostRequest
    {
        /// <summary>
        /// The base call runs first and receives the token before the empty check below can reject
        /// it.
        /// </summary>
        public NewChallengeStatusPostRequest(string access_token, string challengeId, ChallengeStatusBody body)
            : base(access_token, "/v1/challenges/{id}/statuses", "Bearer")
        {
            // A null or empty token throws at construction, so the static helpers throw on the
            // calling thread and no callback is ever invoked.
            if (access_token == null || access_token.Length == 0)
            {
                throw new System.ArgumentException("access_token cannot be null or empty");
            }

            // The JSON format is set before AddBody so that the body is serialized as JSON rather
            // than in the default format.
            this.RequestFormat = RestSharp.DataFormat.Json;
            // Fills the {id} placeholder in the path, so challengeId "abc" gives
            // /v1/challenges/abc/statuses.
            this.AddUrlSegment("id", challengeId);
            this.AddBody(body);
        }

        /// <summary>
        /// Fire-and-forget form: the result arrives only through callback, and a null callback is
        /// ignored by Execute.
        /// </summary>
        public static void PostChallengeStatusAsync(string access_token, string challengeId, ChallengeStatusBody body, Action<NewChallengeStatusPostResponse> callback)
        {
            NewChallengeStatusPostRequest request = new NewChallengeStatusPostRequest(access_token, challengeId, body);
            request.Execute(callback);
        }

        /// <summary>
        /// Blocks until the call returns and hands back only the deserialized Data, dropping the
        /// rest of the response.
        /// </summary>
        public static NewChallengeStatusPostResponse PostChallengeStatusSync(string access_token, string challengeId, ChallengeStatusBody body)
        {
            NewChallengeStatusPostRequest request = new NewChallengeStatusPostRequest(access_token, challengeId, body);
            var data = request.ExecuteSynchronously<NewChallengeStatusPostResponse>().Data;
            return data;
        }

        public void Execute(Action<NewChallengeStatusPostResponse> callback)
        {
            this.Execute<NewChallengeStatusPostResponse>(
                response =>
                {
                    if (callback != null)
                    {
                        callback(response);
                    }
                },
                null);
        }

        /// <summary>
        /// The wire shape of a status sample. It holds the workout metrics without the user and
        /// challenge identity fields that NewChallengeStatusResponse also carries.
        /// </summary>
        public class ChallengeStatusBody
        {
            public ChallengeStatusBody() { }

            public string workout_id { get; set; }

            public int time { get; set; }

            public int bpm { get; set; }

            public double meters { get; set; }

            public double mps { get; set; }

            public double calories { get; set; }

            public double incline { get; set; }

            public double resistance { get; set; }

            public double elevation { get; set; }

            public double lat { get; set; }

            public double lng { get; set; }

            /// <summary>
            /// Copies all 11 metric fields one to one. A null model throws NullReferenceException.
            /// </summary>
            public static ChallengeStatusBody Create(NewChallengeStatusResponse model)
            {
                return new ChallengeStatusBody
                    {
                        workout_id = model.workout_id,
                        time = model.time,
                        bpm = model.bpm,
                        meters = model.meters,
                        mps = model.mps,
                        calories = model.calories,
                        incline = model.incline,
                        resistance = model.resistance,
                        elevation = model.elevation,
                        lat = model.lat,
                        lng = model.lng
                    };
            }
        }
    }
}
