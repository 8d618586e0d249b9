/*
 * Sends a bearer-authorized DELETE to v1/{entity}/{id}/kudos to remove kudos from a related item.
 * The entity segment is the lowercase name of the KudoPostRequest model value and the id segment
 * is the item's id. Execute reports through a FenrevioResponse callback.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class KudoDeleteRequest : NewDeleteRequest
	{
		public KudoDeleteRequest (string access_token, string related_id, KudoPostRequest.KudoRelatedModel related_model) : base (access_token, "v1/{entity}/{id}/kudos", "Bearer")
		{
			if (string.IsNullOrEmpty (access_token)) {
				throw new ArgumentException ("access_token cannot be null or empty");
			}
			if (string.IsNullOrEmpty (related_id)) {
				throw new ArgumentException ("related_id cannot be null or empty");
			}
			if (string.IsNullOrEmpty (related_model.ToString ().ToLower ())) {
				throw new ArgumentException ("related_model cannot be null or empty");
			}

			this.RequestFormat = DataFormat.Json;
			// The segment is the enum member's name in lower case.
			AddUrlSegment ("entity", related_model.ToString ().ToLower ());
			AddUrlSegment ("id", related_id);
		}

		public void Execute (Action<FenrevioResponse> callback)
		{
			Execute<FenrevioResponse> (response => {
				if (callback != null)
					callback (response);
			}, null);
		}

		protected override bool RequestWithDatalessResponse ()
		{
			return true;
		}
	}
}
