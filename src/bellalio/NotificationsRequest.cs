/*
 * Requests the unviewed notifications for a token and forwards the NotificationResponse to an
 * optional callback. It also overrides the base error hook.
 */
using System;
using RestSharp;

namespace bellalio
{
	public class NotificationsRequest: FenrevioGetRequest
	{
		public NotificationsRequest(string accessToken): base("notifications/unviewed")
		{
			if (accessToken == null || accessToken.Length == 0)
			{
				throw new System.ArgumentException("parameters cannot be null " + this.GetType().Name);
			}
			this.AddParameter("access_token", accessToken);
		}

		public void Execute(Action<NotificationResponse> callback)
		{
			this.Execute<NotificationResponse>((NotificationResponse response) => {
				if (callback != null)
				{
					callback(response);
				}
			});
		}

		/// <summary>
		/// Always answers false when the base asks ShouldNullIfError for this request.
		/// </summary>
		protected override bool ShouldNullIfError() {
			return false;
		}
	}
}
