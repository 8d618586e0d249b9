/*
 * Posts a comment to a discussion as a JSON body, addressing the discussion either by a type and
 * id or by id alone, and returns the updated thread with its comments.
 */
using System;
using RestSharp;
using System.Collections.Generic;

namespace bellalio
{
	public class CommentRequest : FenrevioPostRequest
	{
		public CommentRequest (CommentBody body, string type, string d_id) : base ("discuss/comment/{type}:{d_id}")
		{
			// Only the body and its token are checked; type and d_id are placed in the path as
			// given.
			if (body == null || body.access_token == null || body.access_token.Length == 0)
			{
				throw new ArgumentException ("parameters cannot be null or empty " + GetType().Name);
			}

			// For example, type workout and d_id 42 give the resource discuss/comment/workout:42.
			AddUrlSegment ("type", type);
			AddUrlSegment ("d_id", d_id);
			RequestFormat = DataFormat.Json;
			AddBody (body);
		}

		/// <summary>
		/// Variant for callers without a type, giving a path such as discuss/comment/42.
		/// </summary>
		public CommentRequest (CommentBody body, string d_id) : base ("discuss/comment/{d_id}")
		{
			if (body == null || body.access_token == null || body.access_token.Length == 0)
			{
				throw new ArgumentException ("parameters cannot be null or empty " + GetType().Name);
			}

			AddUrlSegment ("d_id", d_id);
			RequestFormat = DataFormat.Json;
			AddBody (body);
		}

		public void Execute (Action<CommentResponse> callback)
		{
			Execute<CommentResponse>(response =>
			{
				if (callback != null)
				{
					callback (response);
				}
			});
		}
	}

	public class CommentResponse : FenrevioResponse {
		/// <summary>
		/// This refers to the nested Thread class below, not System.Threading.Thread, which this
		/// file does not import.
		/// </summary>
		public Thread thread { get; set; }
		public class Thread {
			public int __v { get; set; }
			public string _id { get; set; }
			public string entity { get; set; }	
			public bool prepend { get; set; }
			public string url { get; set; }
			public List<Comment> comments { get; set; }
			public Comment lastComment { get; set; }
			public string id { get; set; }
		}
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
