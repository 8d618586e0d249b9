/*
 * Sends Google Analytics events through EasyTracker. androidContext must be set before
 * LogAppLaunch or any event reaches the tracker. TrackingId must be non-null, or LogEvent silently
 * drops every event. The shorter LogEvent overloads and the helper methods all end in the
 * four-argument LogEvent, which replaces an empty or null label with "No label" and wraps the
 * value as a Java Long. LogAppLaunch keeps a launch counter and a last-launch time in CrossPrefs
 * to throttle launch events.
 */
using System;
using Xamarin.GoogleAnalyticsV3.Tracking;
using Android.Content;
using Android.Content.PM;

namespace bellalio
{
	public static class GAUtil
	{
		//GoogleAnalytics keys
		//categories
		public const string REGISTRATION = "REGISTRATION";
		public const string FB_REGISTRATION = "FB_REGISTRATION";
		public const string GP_REGISTRATION = "GP_REGISTRATION";
		public const string LOGIN = "LOGIN";
		public const string FB_LOGIN = "FB_LOGIN";
		public const string GP_LOGIN = "GP_LOGIN";

		public const string BLE_DEVICE_CONNECTED = "BLE_DEVICE_CONNECTED";

		public const string SLEEP_SETTINGS_SET  = "SLEEP_SETTINGS_SET";
		public const string FOOD_LOGGED = "FOOD_LOGGED";
		public const string BAND_LOCATION = "BAND_LOCATION";
		public const string LOGOUT = "LOGOUT";
		public const string AUTHENTICATION = "AUTHENTICATION";

		//labels
		public const string LOGOUT_USER_INITIATED = "USER_INITIATED";
		public const string LOGOUT_FORCED = "FORCED";

		public const string MESSAGE_SENT_TO_BAND = "MESSAGE_SENT_TO_BAND";
		public const string MESSAGE_SENT = "MESSAGE_SENT";
		public const string DUPLICATE_STEPS = "DUPLICATE_STEPS";


		private static Android.Content.Context myContext;
		private static string trackingId;

		public static Android.Content.Context androidContext {
			set {
				myContext = value;
			}
		}

		public static string TrackingId {
			set {
				trackingId = value;
			}
		}

		/// <summary>
		/// A FIRST_LAUNCH event fires while TIMES_LAUNCHED reads 0. A LAUNCH event and a counter
		/// increment happen only when more than 14400 seconds (4 hours) have passed since
		/// DATE_LAUNCHED. For example, a stored time of 1,000,000 and a current time of 1,010,000
		/// differ by 10,000, so only the first-launch check can fire. Both events can fire on the
		/// same call.
		/// </summary>
		public static void LogAppLaunch ()
		{
			string version = string.Empty;
			var packageInfo = myContext.PackageManager.GetPackageInfo(myContext.PackageName, 0);
			version = packageInfo.VersionName;

			int timesLaunched = CrossPrefs.getInt ("TIMES_LAUNCHED");
			int dateLaunched = CrossPrefs.getInt ("DATE_LAUNCHED");
		
			int currentTimeSeconds = (int) (DateTime.Now.ToUniversalTime () - new DateTime (1970,1,1, 0,0,0, DateTimeKind.Utc)).TotalSeconds;
			if (timesLaunched == 0) {
				LogEvent ("APP_LAUNCH", "FIRST_LAUNCH", version, 0);
			}
			if (currentTimeSeconds > dateLaunched + 14400) {
				LogEvent ("APP_LAUNCH", "LAUNCH", version, timesLaunched);
				CrossPrefs.putInt ("TIMES_LAUNCHED", timesLaunched + 1);
				CrossPrefs.putInt ("DATE_LAUNCHED", currentTimeSeconds);
			}
		}

		public static void LogEvent (string eventName)
		{
			LogEvent (eventName, 0);
		}

		public static void LogEvent (string eventName, int val)
		{
			LogEvent ("APP_USAGE", eventName, string.Empty, val);
		}

		public static void LogEvent (string category, string action, string label, int val = 0)
		{
			if (trackingId == null) {
				return;
			}
			if (string.IsNullOrEmpty (label)) {
				label = "No label";
			}
			Java.Lang.Long IntVal = new Java.Lang.Long (val);
			EasyTracker myTracker = EasyTracker.GetInstance (myContext);
			myTracker.Send (MapBuilder.CreateEvent (category, action, label, IntVal).Build ());
		}

		public static void LogCrash (string crashType, string crashDetail)
		{
			LogEvent ("APP_CRASH", crashType, crashDetail, 0);
		}

		/// <summary>
		/// Example: LogErrorCode(401) sends category ERROR_CODE_401, with AppUtil.GetVersion() as
		/// the action and, since the detail is empty, the label "No label".
		/// </summary>
		public static void LogErrorCode(int errorCode, string errorDetail = "")
		{
			String version = AppUtil.GetVersion ();
			LogEvent ("ERROR_CODE_" + errorCode, version, errorDetail == null ? string.Empty : errorDetail, 0);
		}

		public static void LogLogoutToGA (bool userInitiatedLogout)
		{
			if (userInitiatedLogout) {
				LogEvent (AUTHENTICATION, LOGOUT, LOGOUT_USER_INITIATED, 0);
			} else {
				LogEvent(AUTHENTICATION, LOGOUT, LOGOUT_FORCED, 0);
			}
		}

		public static void LogMessageSentToTheBand () {
			LogEvent(MESSAGE_SENT_TO_BAND, 0);
		}

		public static void LogMessageSentFromTheUser () {
			LogEvent(MESSAGE_SENT, 0);
		}
	}
}
