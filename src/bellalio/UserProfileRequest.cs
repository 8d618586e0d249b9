using System;
using RestSharp;
namespace bellalio
{
    /// <summary>
    /// This request encapsulates the request to retrieve a user's profile image and it's corresponding redirect uri.
    /// </summary>
    public class UserProfileRequest : FenrevioGetRequest
    {
        public class UriWrapper
        {
            public Uri Uri { get; set; }
        }

        public string userId;
        public UserProfileRequest(string accessToken, string id, string size) : base("user/profile/{size}/{userId}")
        {
            if (id == null || id.Length == 0)
            {
                throw new ArgumentException("userId cannot be null or empty");
            }

            if (accessToken == null || accessToken.Length == 0)
            {
                throw new ArgumentException("accessToken cannot be null or empty");
            }

            if (size == null || size.Length == 0)
            {
                throw new ArgumentException("size cannot be null or empty");
            }

            this.AddUrlSegment("userId", id);
            this.AddUrlSegment("size", size);
            this.AddParameter("access_token", accessToken);
            userId = id;
        }

        /// <summary>
        /// This method performs the API call and passes the user id and the response URI to the callback.
        /// </summary>
        /// <param name="callback">The callback accepting the user id and a system URI.</param>
        public void Execute(Action<string, Uri> callback)
        {
            this.Execute<UriWrapper>((responseUriWrapper) =>
            {
                if (null != callback)
                {
                    if (responseUriWrapper == null || responseUriWrapper.Uri == null)
                    {
                        callback(null, null);
                    }
                    else
                    {
                        callback(userId, responseUriWrapper.Uri);
                    }
                }
            });
        }

        protected override void CallbackSuccessLogic<T>(Action<T> callback, IRestResponse<T> response)
        {
            if(callback != null)
            {
                var responseObj = new T();
                var responseUriWrapper = responseObj as UriWrapper;
                responseUriWrapper.Uri = response.ResponseUri;

                callback(responseObj);
            }
        }

        protected override bool ShouldIgnoreExceptions()
        {
            return true;
        }
    }
}
