/*
 * Posts a text comment to a conversation or activity log. The entity name and id fill the path
 * placeholders, and the message goes in a JSON body with a single text field. The reply is
 * delivered to a callback as a NewPostCommentResponse.
 */
using System;

//third party libs
using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
	public class NewPostCommentRequest : NewPostRequest
	{
		#region enums

		public enum Entity
		{
			Conversations,
			ActivityLogs
		}

		#endregion
		#region Constructors

		public NewPostCommentRequest(string access_token, string entity, string entityID, string message) : 
		base(access_token, "v1/{entity}/{entity_id}/comments", "Bearer")
		{
			// Only the token is checked; entity and entityID are passed to the URL as given.
			if(access_token == null || access_token.Length == 0) {
				throw new ArgumentException("access_token cannot be null or empty");
			}

			base.RequestFormat = DataFormat.Json;

			AddUrlSegment ("entity", entity);
			AddUrlSegment ("entity_id", entityID);

			//The body needs to be a string, indicate that
			AddBody(new { text = message});
		}

		#endregion

		#region Execution

		public static void AddComment (string access_token, Entity entity, string entityID, string message, Action<NewPostCommentResponse> callback)
		{
			// The enum name is lowercased, so Conversations becomes "conversations".
			var request = new NewPostCommentRequest (access_token, entity.ToString().ToLower (), entityID, message);
			request.Execute (callback);
		}

		public void Execute(Action<NewPostCommentResponse> callback)
		{
			base.Execute<NewPostCommentResponse> (response =>
				{
					if (callback != null) {
						callback(response);
					}
				}, null);
		}

		#endregion

	}
}
