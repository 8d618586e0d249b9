// Settings driven through the host's Device, with the web-service stand-in in-process (which is also
// the firmware host): a profile change reaching the server, the app and the band; a newer firmware
// offered by the app's own message, run in its dialog, and the band then reporting the new version.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AndroidHost;
using bellalio;
using FitnessBandCore;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace FitnessBand.Tests
{
	public class SettingsTests : IDisposable
	{
		readonly SyncingLayer app = SyncingLayer.Instance;
		readonly string loopback;
		Android.Bluetooth.SimulatedBand band;

		/// <summary>A fresh web-service stand-in in-process, the app pointed at it (web service and firmware host), a new user signed up and the sample Link linked.</summary>
		public SettingsTests ()
		{
			TestApp.Init ();
			TestApp.CloseScreens ();
			string url = TestApp.StartServer (Path.Combine (Path.GetTempPath (), "fenrevio-settings-" + Guid.NewGuid ().ToString ("N") + ".db"));
			loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", url);
			CrossPrefs.putString ("firmware:baseUrl", url);
			app.Logout ();
			var name = "set" + Guid.NewGuid ().ToString ("N").Substring (0, 8);
			Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount (name, name + "@example.org", "s3cret!", "Dee", "Setter", cb), 30000).success);
			band = TestApp.LoadBand ();
			CrossPrefs.putString (FitnessBandService.BLUETOOTH_IDENTIFIER, band.Address);
			CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, "link");
			BandSyncTests.WaitFor ("BLE_DEVICE_CONNECTED", () => app.FitnessBandConnection.AutoConnect ());
		}

		public void Dispose ()
		{
			TestApp.SignOutOnceIdle ();    // the server stays up: the app may still be talking to it
			CrossPrefs.putString ("api:baseUrl", loopback);
			CrossPrefs.clearPrefForKey ("firmware:baseUrl");
		}

		/// <summary>Height set to 6 ft 2 in on the User screen: on leaving it the server, the app's stored user and the band have 1.88 m.</summary>
		[Fact]
		public void AProfileChangeReachesTheServerTheAppAndTheBand ()
		{
			var device = new Device (Android.Content.Context.DataDirectory);
			device.Launch ("SettingsScreenActivity");
			device.Tap ("User");
			Assert.True (SpinWait.SpinUntil (() => Android.App.Dialog.Showing.Count == 0, 20000), "the user's details did not come");
			StartTests.WaitForScreen (device, "\"Height\"");
			device.Tap ("field_input#4");
			device.Row ("heightPicker", 6);
			device.Row ("cmHeightPicker", 2);
			device.Tap ("btnSet");
			StartTests.WaitForScreen (device, "6 ft   2 in");
			device.Back ();

			Assert.True (SpinWait.SpinUntil (() => band.UserSettings.HeightCm == 187, 20000), "the band has " + band.UserSettings.HeightCm + " cm");
			Assert.Equal (1.8796, app.GetCurrentUser ().HeightMeters, 3);
			var stored = TestApp.Wait<UserDetailsResponse> (cb => new UserDetailsRequest (app.UserSession.UserId).Execute (cb));
			Assert.Equal (1.8796, stored.user.HeightMeters, 3);
		}

		/// <summary>Advanced > Update Device with a newer Link image on the firmware host: the app's offer opens the update dialog, which uploads it; the band then runs and reports 2.4.0.</summary>
		[Fact]
		public void AnOfferedFirmwareUpdateRunsInItsDialogAndTheBandReportsTheNewVersion ()
		{
			// the user's first sync fetches their days from the web; the next reads the band (its version too)
			app.hasCompletedSetup = true;
			new FitnessBandSyncer (app.FitnessBandConnection, app, DateTime.Now).Sync ();
			Assert.True (SpinWait.SpinUntil (DailyActivitiesHelper.HasUserSyncedWeb, 30000), "no initial web sync");
			BandSyncTests.WaitFor ("FINISHED_WEB_SYNC", () => BandSyncTests.WaitFor ("FINISHED_SYNC", () => app.SyncDeviceData ()));
			Assert.True (SpinWait.SpinUntil (() => app.SyncStateManager.SyncState == SyncState.None, 30000), "the sync did not end");
			var service = (FitnessBandService)app.FitnessBandConnection;
			Assert.Equal ("2.3.1", service.GetBandVersion ());
			var device = new Device (Android.Content.Context.DataDirectory);
			// coming to the front syncs the band again, and Update Device refuses to start during a sync
			BandSyncTests.WaitFor ("FINISHED_WEB_SYNC", () => device.Launch ("SettingsScreenActivity"));
			Assert.True (SpinWait.SpinUntil (() => app.SyncStateManager.SyncState == SyncState.None, 30000), "the start's sync did not end");
			device.Tap ("Advanced");
			StartTests.WaitForScreen (device, "\"Update Device\"");
			device.Tap ("Update Device");

			StartTests.WaitForScreen (device, "dialog: Dialog title=\"Updating Device\"");
			Assert.True (SpinWait.SpinUntil (() => { device.Wait (200); return device.Screen ().Contains ("Update Successful"); }, 120000), device.Screen ());
			device.Tap ("OK");
			Assert.Equal ("2.4.0", band.Firmware);
			Assert.Equal ("2.4.0", service.GetBandVersion ());
			Assert.False (FirmwareUpdater.UpdatePopupShowing);
		}
	}
}
