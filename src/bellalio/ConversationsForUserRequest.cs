/*
 * Lists the user's discussions. The server replies with a bare JSON array, so Execute parses it as
 * a list and wraps it in a response object before calling back.
 */
using System;
using RestSharp;
using System.Collections.Generic;

namespace bellalio
{
	public class ConversationsForUserRequest : FenrevioGetRequest
	{

		public ConversationsForUserRequest (string accessToken) : base ("conversations")
		{
			if (accessToken == null || accessToken.Length == 0)
			{
				throw new ArgumentException ("parameters cannot be null or empty " + GetType().Name);
			}
			AddParameter ("access_token", accessToken);
		}

		public void Execute (Action<ConversationsForUserResponse> callback)
		{
			Execute<List <Discussion>>(response =>
			{
				// A null list, from an error or a failed parse, reaches the callback as null
				// instead of as an empty response.
				if (response == null)
				{
					if (callback != null)
					{
						callback (null);
					}
				}
				else
				{
					if (callback != null)
					{
						var res = new ConversationsForUserResponse();
						res.Discussions = response;
						// The list is non-null on this branch, so success is always true.
						res.success = response == null ? false : true;

						callback (res);
					}
				}
			});
		}
	}

	public class ConversationsForUserResponse : FenrevioResponse {
		public List <Discussion> Discussions { get; set; }
	}

	public class Discussion {
		public string _id { get; set; }
		public string discussion { get; set; }
		public string updated { get; set; }
	}
}
