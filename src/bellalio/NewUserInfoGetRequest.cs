/*
 * Fetches one user's profile by id with a Bearer token. Static helpers build the request and run
 * it either through a callback or synchronously.
 */
namespace bellalio
{
    using System;

    /// <summary>
    /// NewUserInfoGetRequest
    /// </summary>
    public class NewUserInfoGetRequest : NewGetRequest
    {
		/// <summary>
		/// The token is not validated here, so a null or empty token is passed straight to the base
		/// request.
		/// </summary>
		public NewUserInfoGetRequest(string accessToken, string userId)
			: base(accessToken, "/v1/users/{id}", "Bearer")
		{
			this.RequestFormat = RestSharp.DataFormat.Json;
			// Fills the {id} placeholder, so userId "42" gives /v1/users/42.
			this.AddUrlSegment("id", userId);
		}

        /// <summary>
        /// Results arrive only through callback. A null callback makes Execute drop the response.
        /// </summary>
        public static void GetUserInfoAsync(string access_token, string userId, Action<NewUserInfoGetResponse> callback)
        {
            NewUserInfoGetRequest request = new NewUserInfoGetRequest(access_token, userId);
            request.Execute(callback);
        }

        /// <summary>
        /// Blocks until the call returns and hands back only Data.
        /// </summary>
        public static NewUserInfoGetResponse GetUserInfoSync(string access_token, string userId)
        {
            NewUserInfoGetRequest request = new NewUserInfoGetRequest(access_token, userId);
            var data = request.ExecuteSynchronously<NewUserInfoGetResponse>().Data;
            return data;
        }

        public void Execute(Action<NewUserInfoGetResponse> callback)
        {
            this.Execute<NewUserInfoGetResponse>(
                response =>
                {
                    if (callback != null)
                    {
                        callback(response);
                    }
                },
                null);
        }
    }
}
