/*
 * Chooses the first screen from the locally stored users. With exactly one user and a non-empty
 * access token, it attaches that user to the shared session, checks the saved device ID and asks
 * for the subclass's logged-in screen; otherwise it logs out and asks for the logged-out screen.
 * Subclasses supply the two screen types, and the caller supplies the delegate that shows them.
 */
using System;
using bellalio;
using Vernacular;
using alriNor;

namespace FitnessBandCore
{
	public abstract class SyncApplicationModel
	{
		protected abstract Type LoggedInScreen { get; }
		protected abstract Type LoggedOutScreen { get; }

        protected SyncApplicationModel ()
		{
        }

		public virtual void SetupUser (Action<Type> showScreenDelegate)
		{
			Logger.L("SyncingLayer", "Auth chain / User object: SetupUser() started.");
			var users = SyncingLayer.Instance.FitnessBandDataManager.GetUsers ();
			// Zero users and more than one user both count as no user and lead to the logged-out
			// screen.
			bool userExists = (users.Count == 1);
			if (userExists) {
				var session = SyncingLayer.Instance.UserSession;
				Logger.L("SyncingLayer", "Auth chain / User object: SetupUser(): userExists = true (there is exactly one user in the database).");
				var user = users [0];

				if (session.AccessToken == null)
                {
					Logger.L("SyncingLayer", "3/19/2015 Auth chain / User object: SetupUser(): User Object error - Users access token is null in database");
								GAUtil.LogCrash("USER_OBJECT", "3/19/2015  FROM DATABASE - User access token null");
				} else if (session.AccessToken == string.Empty) {
					Logger.L("SyncingLayer", "3/19/2015 Auth chain / User object: SetupUser(): User Object error - Users access token is empty in database");
					GAUtil.LogCrash("USER_OBJECT", "3/19/2015  FROM DATABASE - User access token empty string");
				}
				// The null and empty tokens are logged separately above, but both end the same
				// way: Logout(false) runs and the logged-out screen is shown.
				if (string.IsNullOrEmpty (session.AccessToken)) 
				{
					SyncingLayer.Instance.Logout (false);
					userExists = false;
				}
				else 
				{
					Logger.L("SyncingLayer", "Auth chain / User object: SetupUser(): Setting UserSession");
					session.User = user;
					SyncingLayer.Instance.VerifySavedDeviceIDIsPosted ();
					showScreenDelegate.Invoke(LoggedInScreen);
				}
			}
			if (!userExists) 
			{
				Logger.L("SyncingLayer", "Auth chain / User object: SetupUser(): User doesn't exist, showing startup slides screen.");
				showScreenDelegate.Invoke(LoggedOutScreen);
			}
		}
	}
}
