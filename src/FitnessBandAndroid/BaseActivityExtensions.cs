/*
 * Logs the user out from any activity: an unauthorized API response is logged and passed to the
 * shared cleanup, which on the UI thread forgets the band device, logs out the business layer and
 * restarts MainActivity. Each cleanup step has its own try block, so one failing still lets the
 * rest and the navigation run.
 */
using Android.Content;
using FitnessBandCore;
using Android.App;
using bellalio;

namespace FitnessBandAndroid
{
	using System;
    using FitnessBandCore;
    using bellalio;
	using Android.OS;

	public static class BaseActivityExtensions
	{
		public static void HandleUnauthorizedRequest(this IBaseActivity i, Activity activity, object msg)
		{
			GAUtil.LogEvent ("Unauthorized api request. Logging user out.");
			Logger.L ("SyncingLayer", "Auth chain / User object: Unauthorized api request. Logging user out.");
			i.LogoutCleanupGoToPrelogin (activity, msg);
		}
		public static void LogoutCleanupGoToPrelogin(this IBaseActivity i, Activity activity, object msg)
		{
			activity.RunOnUiThread(delegate {
				// With no business layer there is nothing to clean up, so nothing else runs,
				// including the navigation.
				if (BusinessLayer.Instance == null) {

					return;
				}
				try
				{
                    ((FitnessBandConnector)BusinessLayer.Instance.FitnessBandConnection).ForgetCurrentDevice(null);
				}
				catch (Exception ex)
				{
					// Crash logging
					GAUtil.LogCrash("Sign out Crash", "Crash after logout() was called but before the device could be forgotten");

					Logger.L("Settings", "Crash in the ForgetCurrentDevice() " + ex.Message);
				}

				try
				{
					// Only a message equal to the settings constant counts as user initiated; null
					// or any other message is treated as a forced logout.
					bool userInitiated = (msg != null) && ((string)msg == SettingsScreenModel.UserInitiatedLogout);
					Logger.L("SyncingLayer", string.Format("Auth chain / User object: LogoutCleanupGoToPreLogin(). User initiated logout = {0}", userInitiated));
					BusinessLayer.Instance.Logout(userInitiated);
				}
				catch (Exception ex)
				{
					// Crash logging
					GAUtil.LogCrash("Sign out crash", "Crash trying to logout before the device was forgotten");

					Logger.L("Settings", "Crash in the logout() " + ex.Message);
				}
				Logger.L("Settings", "Sign Out");

				((FitnessBandApp)activity.Application).shouldExit = true;

				var intent = new Intent(activity, typeof(MainActivity));

				// ClearTask with NewTask removes the existing activities in the task, so Back
				// cannot return to screens of the logged-out user.
				intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
				activity.StartActivity(intent);
			});
		}
	}
}
