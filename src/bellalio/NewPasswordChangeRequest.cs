/*
 * Sends a user's old and new passwords as a JSON body to that user's password path, rejecting an
 * empty token, user id or either password, and passes the reply to a callback.
 */
using System;

namespace bellalio
{
	public class NewPasswordChangeRequest : NewPutRequest
	{
		public NewPasswordChangeRequest(string accessToken, string oldPassword, string newPassword, string userId) : base (accessToken, "v1/users/" + userId + "/password")
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Access Token cannot be null or empty.");

			if (string.IsNullOrEmpty(userId))
				throw new ArgumentException("User Id cannot be null or empty.");

			// Both passwords must be non-empty; if either is empty, this throws before any body is
			// built.
			if (string.IsNullOrEmpty(oldPassword) || string.IsNullOrEmpty(newPassword))
				throw new ArgumentException("Old and/or New Password cannot be null or empty.");

			RequestFormat = RestSharp.DataFormat.Json;
			var parameter = new PasswordChangeObject () {
				old_password = oldPassword,
				new_password = newPassword
			};
		
			AddBody (parameter);
		}

		public void Execute(Action<FenrevioResponse> callback)
		{
			this.Execute<FenrevioResponse>(response => {
				if (callback != null) {
					callback (response);
				}
			});
		}

		/// <summary>
		/// Returns true for this request only; the other requests here leave this hook alone.
		/// </summary>
		protected override bool RequestWithDatalessResponse ()
		{
			return true;
		}

		public class PasswordChangeObject
		{
			public PasswordChangeObject ()
			{
			}

			public string old_password { get; set; }
			public string new_password { get; set; }
		}
	}
}
