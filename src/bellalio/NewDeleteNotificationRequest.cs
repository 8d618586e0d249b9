/*
 * Deletes one notification by id, sending the access token as an access_token parameter rather
 * than an Authorization header.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class NewDeleteNotificationRequest : FenrevioDeleteRequest
	{
		/// <summary>
		/// The id is appended to the path in the base call, which runs before the check below, so a
		/// null id reaches the base as a bare "v1/notifications/" before the exception is thrown.
		/// </summary>
		public NewDeleteNotificationRequest (string accessToken, string notificationId) : base ("v1/notifications/" + notificationId)
		{
			if (notificationId == null || notificationId.Length == 0)
				throw new ArgumentException ("notificationId cannot be null or empty");

			AddParameter ("access_token", accessToken);
		}

		public void Execute (Action<FenrevioResponse> callback)
		{
			Execute<FenrevioResponse> (response => {
				if (callback != null)
					callback (response);
			}, null);
		}
	}
}
