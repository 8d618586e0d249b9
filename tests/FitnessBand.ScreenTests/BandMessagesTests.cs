// The band's failures and warnings as the user meets them: the app started by the host's Device with
// a saved band, and the dialogs that its screen in front shows.
using System;
using System.Threading;
using Android.Bluetooth;
using AndroidHost;
using bellalio;
using FitnessBandCore;
using Xunit;

namespace FitnessBand.Tests
{
	public class BandMessagesTests
	{
		readonly SyncingLayer layer = SyncingLayer.Instance;
		SimulatedBand band;

		/// <summary>A new user signed in on the server stand-in, the sample band (changed by setUp) in range and saved, the first (web) sync done.</summary>
		void SignedInWithSavedBand (Action<SimulatedBand> setUp)
		{
			TestApp.Init ();
			CrossPrefs.putString ("api:baseUrl", StartTests.Url);
			TestApp.SignOutOnceIdle ();
			band = TestApp.LoadBand ();
			setUp (band);
			string name = "band.user" + Guid.NewGuid ().ToString ("N").Substring (0, 8);
			Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => layer.CreateAccount (name, name + "@example.org", "s3cret!!", "Bea", "Band", cb), 30000).success);
			layer.hasCompletedSetup = true;    // as the band set-up's end does
			new FitnessBandSyncer (layer.FitnessBandConnection, layer, DateTime.Now).Sync ();
			Assert.True (SpinWait.SpinUntil (DailyActivitiesHelper.HasUserSyncedWeb, 30000), "no initial web sync");
			CrossPrefs.putString (FitnessBandService.BLUETOOTH_IDENTIFIER, band.Address);
			CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, "link");
		}

		static string WaitForDialog (Device device, string text, int millis)
		{
			string screen = null;
			SpinWait.SpinUntil (() => (screen = device.Screen ()).Contains (text), millis);
			Assert.True (screen.Contains (text), "no dialog " + text + "\n" + screen);
			return screen;
		}

		void SignOut ()
		{
			TestApp.SignOutOnceIdle ();
			CrossPrefs.putString ("api:baseUrl", TestApp.Server.Url);
		}

		/// <summary>A band that misses its answer to the sleep request fails the sync with the sync-failed dialog; its Retry syncs again and reads the band's nights.</summary>
		[Fact]
		public void ABandSilentDuringTheSyncGivesTheSyncFailedDialogAndRetrySyncsAgain ()
		{
			SignedInWithSavedBand (b => b.SilentAt = 14);    // the sleep file
			try {
				var device = StartTests.Launch (StartTests.Url);
				var screen = WaitForDialog (device, "Unable to sync with your device", 60000);
				Assert.Contains ("Error Code: 403", screen);    // bad sleep data
				Assert.Empty (layer.FitnessBandDataManager.GetSleepItems (layer.UserSession.UserId));

				device.Tap ("Retry");
				Assert.True (SpinWait.SpinUntil (() => layer.FitnessBandDataManager.GetSleepItems (layer.UserSession.UserId).Count > 0, 60000), "Retry read no nights");
				Assert.DoesNotContain ("dialog:", device.Screen ());
			} finally {
				SignOut ();
			}
		}

		/// <summary>A band at 15% gives "BATTERY LOW" when it connects, and not again at its next reading.</summary>
		[Fact]
		public void ABandAt15PercentWarnsOfItsBatteryOnce ()
		{
			SignedInWithSavedBand (b => b.Battery = 15);
			try {
				var device = StartTests.Launch (StartTests.Url);
				WaitForDialog (device, "BATTERY LOW", 30000);
				device.Tap ("OK");

				var reading = new Reading ();
				layer.FitnessBandConnection.AddBatteryLevelListener (reading);
				try {
					layer.FitnessBandConnection.GetBatteryLevelAgain ();
					Assert.True (reading.Done.Wait (10000), "no second reading");
				} finally {
					layer.FitnessBandConnection.RemoveBatteryLevelListener (reading);
				}
				device.Wait (500);
				Assert.DoesNotContain ("BATTERY LOW", device.Screen ());
			} finally {
				SignOut ();
			}
		}

		class Reading : BatteryLevelListener
		{
			public readonly ManualResetEventSlim Done = new ManualResetEventSlim ();
			public void BatteryLevelChange (int newLevel) { Done.Set (); }
		}
	}
}
