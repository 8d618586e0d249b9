/*
 * Unsubscribes the user from a conversation with a GET that carries the id and token as
 * parameters, and returns only the common success and error fields.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class ConversationUnsubscribeRequest : FenrevioGetRequest
	{
		public ConversationUnsubscribeRequest (string conversationId, string accessToken) : base ("/conversation/unsubscribe")
		{
			// Both the id and the token must be non-empty or the constructor throws.
			if (conversationId == null || conversationId.Length == 0 || accessToken == null || accessToken.Length == 0)
			{
				throw new ArgumentException ("parameters cannot be null or empty " + GetType().Name);
			}
			AddParameter ("id", conversationId);
			AddParameter ("access_token", accessToken);
		}
		
		public void Execute (Action<FenrevioResponse> callback)
		{
			Execute<FenrevioResponse>(response =>
			{
				if (callback != null)
				{
					callback (response);
				}
			});
		}
	}
}
