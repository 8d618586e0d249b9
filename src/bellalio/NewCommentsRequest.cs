/*
 * Builds and sends a GET for the comments attached to one conversation, activity log or food, and
 * delivers the parsed list to a callback. The entity and its id fill the two URL placeholders.
 */
using System;
using System.Collections.Generic;

//third party libs
using Newtonsoft.Json;
using RestSharp;

namespace bellalio
{
	public class NewCommentsRequest : NewGetRequest
	{
		#region enums

		public enum Entity
		{
			Conversations,
			Activity_Logs,
			Foods
		}

		#endregion

		#region Constructors

		public NewCommentsRequest(string accessToken, Entity entity, string entityId) : 
		base(accessToken, "v1/{entity}/{entity_id}/comments", "Bearer")
		{
			if(accessToken == null || accessToken.Length == 0 || entityId == null || entityId.Length == 0) {
				throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
			}

			// Lowercases the enum name, so Activity_Logs becomes "activity_logs" and Foods becomes
			// "foods".
			AddUrlSegment ("entity", entity.ToString ().ToLower());
			AddUrlSegment ("entity_id", entityId);
		}

		#endregion

		#region Execution

		/// <summary>
		/// Argument checks happen in the constructor, so an empty token or id throws before
		/// anything is sent.
		/// </summary>
		public static void GetComments(
			string accessToken,
			Entity entity,
			string entityId,
			Action<List<NewCommentsResponse>> callback)
		{
			var request = new NewCommentsRequest (
				accessToken, 
				entity, 
				entityId);

			request.Execute (callback);
		}

		public void Execute(Action<List<NewCommentsResponse>> callback)
		{
			base.Execute<List<NewCommentsResponse>> (response =>
				{
					if (callback != null) {
						callback(response);
					}
				}, null);
		}

		#endregion
	}
}
