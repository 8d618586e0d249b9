/*
 * Builds an authenticated PUT that unsubscribes from one conversation and passes the parsed
 * FenrevioResponse to an optional callback.
 */
using System;
using RestSharp;
using Android.Util;

namespace bellalio
{
	public class NewConversationUnsubscribeRequest :NewPutRequest
	{
		/// <summary>
		/// The path is joined from the id before the checks below run, so validation happens only
		/// after the base request exists.
		/// </summary>
		public NewConversationUnsubscribeRequest(string conversationId, string accessToken) : base(accessToken, String.Concat ("v1/conversations/", conversationId, "/unsubscribe"))
		{
            RequestFormat = DataFormat.Json;

			if (conversationId == null || conversationId.Length == 0)
            {
				throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
            }

			if (accessToken == null || accessToken.Length == 0)
            {
				throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
            }
		}

		public void Execute(Action<FenrevioResponse> callback)
        {
			Execute<FenrevioResponse>(delegate(FenrevioResponse response)
            {
				if (callback != null)
				{
					callback(response);
				}

            });

		}
	}
}
