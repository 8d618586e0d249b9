// The developer tools and the app's background services, through the host's Device: a debug row's
// Bluetooth set/get test with the sample band, the Main Menu's rows, a push message turned into a
// notification by the app's receiver, the background sync started by the app's own alarm, and a
// crash on the UI thread sent at the next start.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using AndroidHost;
using bellalio;
using FitnessBandCore;
using Xunit;

namespace FitnessBand.Tests
{
	public class DebugToolsTests
	{
		public DebugToolsTests ()
		{
			TestApp.Init ();
		}

		/// <summary>Ten taps on About's app version show the debug rows; Bluetooth Test > Test set/get then finds the band keeps what it was set.</summary>
		[Fact]
		public void TheBluetoothTestsSetGetPassesWithTheSampleBand ()
		{
			var app = SyncingLayer.Instance;
			TestApp.SignOutOnceIdle ();
			string loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", StartTests.Url);
			try {
				SignedInWithTheSampleBand (app, "dev");

				// each start renews the user's details and writes the band's settings from them: the set/get
				// test's own writes wait for those
				var device = new Device (Android.Content.Context.DataDirectory);
				BandSyncTests.WaitFor ("USER_DETAILS_RESPONSE", () => device.Launch ("SettingsScreenActivity"));
				device.Tap ("About");
				for (int i = 0; i < 10; i++)
					device.Row ("listView", 2);    // "App Version: ..."
				BandSyncTests.WaitFor ("USER_DETAILS_RESPONSE", () => device.Launch ("SettingsScreenActivity"));
				device.Tap ("BLUETOOTH TEST");
				device.Tap ("Test set/get");
				var screen = StartTests.WaitForScreen (device, "Test set/get result");
				Assert.True (screen.Contains ("Things appear to be working!"), screen);
			} finally {
				AboutScreenListViewModel.shouldShowDebug = false;
				TestApp.SignOutOnceIdle ();
				((FitnessBandService)app.FitnessBandConnection).NotifyWatchSetting (null);    // the test's setting is no band's (a next new user would start from it)
				CrossPrefs.putString ("api:baseUrl", loopback);
			}
		}

		/// <summary>The debug rows' Main Menu: Home and Dashboard open the dashboard, Stats the stats.</summary>
		[Fact]
		public void TheMainMenusHomeDashboardAndStatsRowsOpenTheirScreens ()
		{
			var app = SyncingLayer.Instance;
			TestApp.SignOutOnceIdle ();
			string loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", StartTests.Url);
			try {
				string name = "menu" + Guid.NewGuid ().ToString ("N").Substring (0, 6);
				Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount (name, name + "@example.org", "s3cret!!", "Dev", "Menu", cb), 30000).success);
				app.hasCompletedSetup = true;
				AboutScreenListViewModel.shouldShowDebug = true;    // as ten taps on About's app version
				var device = new Device (Android.Content.Context.DataDirectory);
				foreach (var (row, shown) in new[] { ("Home", "#dashboard_screen_progress_bar_steps"), ("Dashboard", "#dashboard_screen_progress_bar_steps"), ("Stats", "activity: FitnessBandCore.StatsScreenActivity") }) {
					device.Launch ("SettingsScreenActivity");
					device.Tap ("Main Menu");
					device.Tap (row);
					StartTests.WaitForScreen (device, shown);
				}
				Assert.Empty (device.UiErrors);
			} finally {
				AboutScreenListViewModel.shouldShowDebug = false;
				TestApp.SignOutOnceIdle ();
				CrossPrefs.putString ("api:baseUrl", loopback);
			}
		}

		/// <summary>A new account on the server signed in (as signing up does), the sample band connected as its Link.</summary>
		static void SignedInWithTheSampleBand (SyncingLayer app, string prefix)
		{
			string name = prefix + Guid.NewGuid ().ToString ("N").Substring (0, 6);
			Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount (name, name + "@example.org", "s3cret!!", "Dev", "Tools", cb), 30000).success);
			var band = TestApp.LoadBand ();
			CrossPrefs.putString (FitnessBandService.BLUETOOTH_IDENTIFIER, band.Address);
			CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, "link");
			BandSyncTests.WaitFor ("BLE_DEVICE_CONNECTED", () => app.FitnessBandConnection.AutoConnect ());
		}

		/// <summary>A push message as Google's service delivers it reaches the app's receiver and becomes the app's notification.</summary>
		[Fact]
		public void APushMessageBecomesANotification ()
		{
			var device = new Device (Android.Content.Context.DataDirectory);
			device.Launch ("FitnessBandAndroid.ProtoDefaultScreen");
			device.Push (new[] { Extra ("type", "message"), Extra ("description", "Ann sent you a message") });
			var posted = ((Android.App.NotificationManager)Android.App.Application.Context.GetSystemService (Android.Content.Context.NotificationService)).Posted;
			Assert.True (SpinWait.SpinUntil (() => { lock (posted) return posted.TryGetValue (FitnessBandAndroid.MyIntentService.NOTIFICATION_ID, out var n) && n.Text == "Ann sent you a message"; }, 10000));
			Assert.Equal ("Message from Vantor", posted [FitnessBandAndroid.MyIntentService.NOTIFICATION_ID].Title);
			TestApp.CloseScreens ();
		}

		static System.Collections.Generic.KeyValuePair<string, string> Extra (string key, string value) => new System.Collections.Generic.KeyValuePair<string, string> (key, value);

		/// <summary>Half an hour on, the alarm the app set when it started runs DataSyncService, which syncs the signed-in user's band.</summary>
		[Fact]
		public void TheAppsAlarmRunsTheBackgroundSyncHalfAnHourOn ()
		{
			var app = SyncingLayer.Instance;
			TestApp.SignOutOnceIdle ();    // no user for the app's start to renew
			var device = new Device (Android.Content.Context.DataDirectory);
			device.Launch ("FitnessBandAndroid.ProtoDefaultScreen");    // the app made, its alarm set
			TestApp.CloseScreens ();
			string loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", StartTests.Url);
			try {
				SignedInWithTheSampleBand (app, "bg");
				app.hasCompletedSetup = true;    // as set-up ends
				var alarms = (Android.App.AlarmManager)Android.App.Application.Context.GetSystemService (Android.Content.Context.AlarmService);
				Assert.Contains (alarms.Alarms, a => a.operation.Intent.Component == typeof (FitnessBandAndroid.DataSyncService));
				Assert.True (SpinWait.SpinUntil (app.SyncStateManager.ShouldStartAnotherSync, 30000), "sync state " + app.SyncStateManager.SyncState);    // no sync under way

				BandSyncTests.WaitFor ("STARTED_SYNC_WITH_CONNECTED_DEVICE", () => device.Later (30));
				Assert.DoesNotContain (alarms.Alarms, a => a.operation.Intent.Component == typeof (FitnessBandAndroid.DataSyncService));
			} finally {
				TestApp.SignOutOnceIdle ();
				CrossPrefs.putString ("api:baseUrl", loopback);
			}
		}

		/// <summary>An error on the UI thread ends the app after its handler keeps the report; the next start sends it.</summary>
		[Fact]
		public void ACrashOnTheUiThreadIsSentAtTheNextStart ()
		{
			var device = new Device (Android.Content.Context.DataDirectory);
			device.Launch ("FitnessBandAndroid.ProtoDefaultScreen");
			string crash = "ui crash " + Guid.NewGuid ().ToString ("N");
			new Android.OS.Handler ().Post (() => throw new InvalidOperationException (crash));
			Assert.True (SpinWait.SpinUntil (() => device.Current == null, 10000), "the app did not end");
			Assert.Contains (device.UiErrors, e => e.Message == crash);

			device.Launch ();
			var sent = Path.Combine (Android.Content.Context.DataDirectory, "crashes", "sent");
			Assert.True (SpinWait.SpinUntil (() => Directory.Exists (sent) && Directory.GetFiles (sent).Any (f => File.ReadAllText (f).Contains (crash)), 10000), "not sent");
			TestApp.CloseScreens ();
		}
	}
}
