/*
 * Fetches one conversation by id, with its comments and last comment, and sends the token as an
 * access_token parameter.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using RestSharp;

namespace bellalio
{
	public class ConversationRequest : FenrevioGetRequest
	{
		/// <summary>
		/// For example, id abc gives the resource discuss/Conversation:abc.
		/// </summary>
		public ConversationRequest (string conversationId, string accessToken) : base ("discuss/Conversation:{conversationId}")
		{
			if (conversationId == null || conversationId.Length == 0 || accessToken == null || accessToken.Length == 0)
			{
				throw new ArgumentException ("parameters cannot be null or empty " + GetType().Name);
			}
			AddUrlSegment ("conversationId", conversationId);
			// The parameter name matters: when a token is renewed, the base class replaces an
			// access_token parameter with the new token, so this request still works after
			// renewal.
			AddParameter ("access_token", accessToken);
		}

		public void Execute (Action<ConversationResponse> callback)
		{
			Execute<ConversationResponse>(response =>
			{
				if (callback != null)
				{
					callback (response);
				}
			});
		}
	}

	public class ConversationResponse : FenrevioResponse {
		public bool prepend { get; set; }
		public string entity { get; set; }
		public string url { get; set; }
		public string _id { get; set; }
		public int __v { get; set; }
		public List<Comment> comments { get; set; }
		public Comment lastComment { get; set; }
		public string id { get; set; }

		/// <summary>
		/// Has the same fields as the comment class in CommentResponse but is a separate type, so
		/// values must be copied field by field to move between the two.
		/// </summary>
		public class Comment {
			public string userId { get; set; }
			public string name { get; set; }
			public string comment { get; set; }
			public string _id { get; set; }
			public string time { get; set; }
			public string commentDisplay { get; set; }
			public string id { get; set; }
		}
	}
}
