/*
 * Fetches the users that a given user id follows, plus the pending_following_requests list, from
 * v1/users/{id}/following.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class NewUserFollowingRequest : NewGetRequest
	{
		public NewUserFollowingRequest (string accessToken, string id) : 
			base(accessToken, "v1/users/{id}/following", "Bearer")
		{
			if(String.IsNullOrEmpty(accessToken) ||
			   String.IsNullOrEmpty(id))
			{
				throw new ArgumentException ("parameters cannot be null or empty " + GetType().Name);
			}

			// Replaces the {id} placeholder in the resource path, so id "42" gives
			// v1/users/42/following.
			AddUrlSegment ("id", id);
		}

		public void Execute(Action<NewUserFollowingResponse> callback) {
			Execute<NewUserFollowingResponse> (
				(response) => {
					if(callback != null) {
						callback (response);
					}
				},null
			);
		}
	}

	public class NewUserFollowingResponse : FenrevioResponse
	{
		/// <summary>
		/// This nested type belongs to this response only, so it is a different type from the Users
		/// class in NewUserFollowerResponse despite having the same fields.
		/// </summary>
		public class Users {
			public string id {get; set;}
			public string username {get;set;}
			public string name {get; set;}
		}

		public System.Collections.Generic.List<Users> following {get; set;}
		public System.Collections.Generic.List<Users> pending_following_requests {get; set;}
	}
}
