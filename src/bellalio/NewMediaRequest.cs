/*
 * Fetches audio clip records for a set of ids in one GET call, authorized with a fixed Basic
 * credential. The ids go out as a single comma-separated query parameter, and the result is a list
 * of NewMediaResponse.
 */
namespace bellalio
{
    using System;
    using System.Collections.Generic;
    public class NewMediaRequest : NewGetRequest
    {
        /// <summary>
        /// Sent as the Basic credential for every media request. No per-user token is involved.
        /// </summary>
        private const string BASIC_CLIENT_AUTH = "YOUR_BASIC_CLIENT_AUTH";
        public NewMediaRequest(string ids)
            : base(BASIC_CLIENT_AUTH, "v1/audio_clips", "Basic")
        {
            this.AddParameter("ids", ids);
        }

        /// <summary>
        /// The list is joined with commas, so ["a","b"] becomes "a,b". An empty list sends an empty
        /// value, and a null list makes string.Join throw ArgumentNullException.
        /// </summary>
        public NewMediaRequest(List<string> ids)
            : this(string.Join(",", ids))
        {

        }

        public void Execute(Action<List<NewMediaResponse>> callback)
        {
            this.Execute<List<NewMediaResponse>>(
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
        /// Blocks the calling thread and returns only the deserialized list.
        /// </summary>
        public List<NewMediaResponse> ExecuteSynchronously()
        {
            var data = ExecuteSynchronously<List<NewMediaResponse>>().Data;
            return data;
        }
    }
}
