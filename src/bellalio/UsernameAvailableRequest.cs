/*
 * Asks "user/taken/username" about one username, either asynchronously through a callback or
 * synchronously.
 */
using System;

namespace bellalio
{
	public class UsernameAvailableRequest : FenrevioGetRequest
	{
		public UsernameAvailableRequest (string username) : base ("user/taken/username")
		{			
			if(username == null || username.Length == 0) {
				throw new ArgumentException("username cannot be empty or null");					
			}

			this.AddParameter("username", username);
		}

		public void Execute (Action<AvailabilityResponse> callback)
		{
			Execute<AvailabilityResponse> (response => {
				if (callback != null) {
					callback (response);
				}
			}, null);
		}

		/// <summary>
		/// Blocks the caller and returns only Data; a null or empty username throws
		/// ArgumentException before any request is made.
		/// </summary>
		public static AvailabilityResponse IsUsernameAvailableSync (string username) {
			return new UsernameAvailableRequest (username).ExecuteSynchronously<AvailabilityResponse> ().Data;
		}
	}
}
