/*
 * Fetches the followers of a given user id and its follow_requests list from
 * v1/users/{id}/followers, and is built the same way as the following request.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class NewUserFollowerRequest : NewGetRequest
	{
		public NewUserFollowerRequest (string accessToken, string id) : 
			base(accessToken, "v1/users/{id}/followers", "Bearer")
		{
			if(String.IsNullOrEmpty(accessToken) ||
				String.IsNullOrEmpty(id))
			{
				throw new ArgumentException ("parameters cannot be null or empty " + GetType().Name);
			}

			AddUrlSegment ("id", id);
		}

		/// <summary>
		/// The callback is optional: when it is null the request still runs and the parsed
		/// NewUserFollowerResponse is discarded.
		/// </summary>
		public void Execute(Action<NewUserFollowerResponse> callback) {
			Execute<NewUserFollowerResponse> (
				(response) => {
					if(callback != null) {
						callback (response);
					}
				},null
			);
		}

	}

	public class NewUserFollowerResponse : FenrevioResponse
	{
		public class Users {
			public string id {get; set;}
			public string username {get;set;}
			public string name {get; set;}
		}

		public System.Collections.Generic.List<Users> followers {get; set;}
		public System.Collections.Generic.List<Users> follow_requests {get; set;}
	}
}
