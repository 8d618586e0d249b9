/*
 * Builds an authenticated GET for the subscribed conversations and hands the resulting list to a
 * callback.
 */
using Android.Util;
using RestSharp;
using System;
using System.Collections.Generic;

namespace bellalio
{
    public class NewConversationsGetAllRequest : NewGetRequest
    {
        public NewConversationsGetAllRequest(string accessToken)
            : base(accessToken, "v1/conversations/?subscribed='true'", "Bearer")
        {
        }

        /// <summary>
        /// Convenience entry that creates the request and passes callback straight to the generic
        /// Execute, without the null check that the instance Execute below adds.
        /// </summary>
        public static void GetAllConversations(string accessToken, Action<List<NewConversationResponse>> callback)
        {
            NewConversationsGetAllRequest request = new NewConversationsGetAllRequest(accessToken);

             request.Execute<List<NewConversationResponse>>(callback);
        }

        public void Execute(Action<List<NewConversationResponse>> callback)
        {

            Execute<List<NewConversationResponse>>(delegate(List<NewConversationResponse> response)
            {
                if (callback != null)
                {
                    callback(response);
                }
            });

        }
    }
}
