/*
 * Fetches one conversation from "v1/conversations/{conversationId}" with a bearer token and maps
 * it to NewConversationResponse, which holds the participant ids and a list of comments.
 * GetConversations builds the request and runs it through the Execute wrapper, which lets the
 * callback be null.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
	public class NewConversationResponse : BaseResponse {

		public NewConversationResponse () { }

		[JsonProperty]
		public string id { get; set; }
		[JsonProperty]
		public string updated { get; set; }
		[JsonProperty]
		public List<string> participants { get; set; }
		[JsonProperty]
		public List<Comment> comments { get; set; }

		/// <summary>
		/// One comment in the thread; time is a long.
		/// </summary>
		public class Comment {

			public Comment () {}

			[JsonProperty]
			public string id { get; set; }
			[JsonProperty]
			public string user_id { get; set; }
			[JsonProperty]
			public string name { get; set; }
			[JsonProperty]
			public string text { get; set; }
			[JsonProperty]
			public long time { get; set; }

		}
	}

	public class NewConversationRequest: NewGetRequest
	{
		/// <summary>
		/// Note the argument order: the conversation id comes first and the token second, the
		/// reverse of the other bearer-token requests here.
		/// </summary>
		public NewConversationRequest(string conversationId, string accessToken) : base(accessToken,"v1/conversations/{conversationId}","Bearer")
		{
			if(conversationId == null || conversationId.Length == 0 || accessToken == null || accessToken.Length == 0)
			{			
				throw new ArgumentException ("parameters cannot be null or empty " + this.GetType().Name);
			}
			// Fills the {conversationId} placeholder, which is only done after both arguments pass
			// the check.
			AddUrlSegment ("conversationId", conversationId);
		}

		public static void GetConversations(string conversationId, string accessToken, Action<NewConversationResponse> callback)
		{
			NewConversationRequest request = new NewConversationRequest (conversationId, accessToken);
			request.Execute (callback);
		}

		public void Execute(Action<NewConversationResponse> callback)
		{
			Execute<NewConversationResponse> (response => {
				if (callback != null) {
					callback (response);
				}
			}, null);
		}
	}
}
