// The social and settings screens (002) driven through the host's Device, with the web-service
// stand-in in-process: following a friend, the leaderboard filter, an advanced setting reaching the
// band, and a purchase on the billing stand-in.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AndroidHost;
using bellalio;
using FitnessBandCore;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace FitnessBand.Tests
{
	public class ScreensPart2Tests : IDisposable
	{
		readonly SyncingLayer app;
		string server;
		string loopback;

		public ScreensPart2Tests ()
		{
			TestApp.Init ();
			app = SyncingLayer.Instance;
		}

		static Device NewDevice ()
		{
			TestApp.Init ();
			return new Device (Android.Content.Context.DataDirectory);
		}

		/// <summary>A fresh web-service stand-in in-process, the app pointed at it and signed out, no screen up.</summary>
		void StartServer ()
		{
			TestApp.CloseScreens ();
			server = TestApp.StartServer (Path.Combine (Path.GetTempPath (), "fenrevio-screens2-" + Guid.NewGuid ().ToString ("N") + ".db"));
			loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", server);
			app.Logout ();
		}

		/// <summary>Signs up through the app (which signs the new user in) and gives the user's id.</summary>
		string SignUp (string first)
		{
			var name = first.ToLowerInvariant () + ".runner";
			var registered = TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount (name, name + "@example.org", "s3cret!", first, "Runner", cb), 30000);
			Assert.True (registered.success);
			return registered.user._id;
		}

		public void Dispose ()
		{
			if (server == null) {
				TestApp.CloseScreens ();
				return;
			}
			TestApp.SignOutOnceIdle ();    // the server stays up: the app may still be talking to it
			CrossPrefs.putString ("api:baseUrl", loopback);
		}

		/// <summary>Ann finds Bob in find mode and follows him: back on her list Bob is there, and stored as her friend.</summary>
		[Fact]
		public void FollowingAFriendChangesTheFriendsList ()
		{
			StartServer ();
			string bob = SignUp ("Bob");
			app.Logout ();
			SignUp ("Ann");
			var device = NewDevice ();
			device.Launch ("FriendsScreenActivity");
			device.Wait (500);
			Assert.DoesNotContain ("Bob Runner", device.Screen ());

			device.Tap ("addFriendButton");
			device.Type ("friendSearchBar", "bob");
			StartTests.WaitForScreen (device, "Bob Runner");
			device.Tap ("AddFriendIcon");
			StartTests.WaitForScreen (device, "You have successfully followed this user");
			device.Tap ("OK");
			device.Tap ("backFromFriendsButton");

			System.Threading.SpinWait.SpinUntil (() => app.GetLocalFriends ().Any (f => f.UserId == bob), 30000);
			Assert.Contains (app.GetLocalFriends (), f => f.UserId == bob);
			StartTests.WaitForScreen (device, "Bob Runner");
		}

		/// <summary>Reports today's steps and meters as the app's web sync does.</summary>
		void Report (int steps, int meters)
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
			var body = new DailyActivitiesLogBody (app.UserSession.AccessToken, "sw");
			body.steps.Add (new DailyActivitiesLogBody.Steps { steps = steps, startTime = now, endTime = now });
			body.distance.Add (new DailyActivitiesLogBody.Distance { amount = meters, startTime = now, endTime = now });
			Assert.True (TestApp.Wait<FenrevioResponse> (cb => new DailyActivityLogRequest (body).Execute (cb)).success);
		}

		/// <summary>Bob leads Ann in steps, Ann leads in distance: the filter's "Most Distance" puts Ann first.</summary>
		[Fact]
		public void TheLeaderboardFilterPicksTheRowsItNames ()
		{
			StartServer ();
			string bob = SignUp ("Bob");
			Report (9000, 3000);
			app.Logout ();
			SignUp ("Ann");
			Report (4000, 7000);
			Assert.True (TestApp.Wait<FenrevioResponse> (cb => new UserFollowRequest (app.UserSession.AccessToken, bob, UserFollowActionTypes.FOLLOW).Execute (cb)).success);
			var device = NewDevice ();
			device.Launch ("LeaderboardScreenActivity");
			StartTests.WaitForScreen (device, "4,000 STEPS");
			Assert.True (System.Threading.SpinWait.SpinUntil (() => Android.App.Dialog.Showing.Count == 0, 20000), device.Screen ());    // the board's loading ends
			Assert.Matches ("(?s)Bob Runner.*9,000 STEPS.*Ann Runner.*4,000 STEPS", device.Screen ());

			device.Tap ("Breadcrumb_Filter");
			device.Tap ("Most Distance");
			device.Tap ("Breadcrumb_Filter");
			Assert.Matches ("(?s)Ann Runner.*MILES.*Bob Runner.*MILES", device.Screen ());
		}

		/// <summary>The vibration switch turned off in Settings > Advanced: on leaving the screen the band's system settings have the vibrator off.</summary>
		[Fact]
		public void AnAdvancedSettingSavedReachesTheBand ()
		{
			StartServer ();
			SignUp ("Cy");
			var band = TestApp.LoadBand ();
			CrossPrefs.putString (FitnessBandService.BLUETOOTH_IDENTIFIER, band.Address);
			CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, "link");
			BandSyncTests.WaitFor ("BLE_DEVICE_CONNECTED", () => app.FitnessBandConnection.AutoConnect ());
			var device = NewDevice ();
			// the start renews the user's details and writes the band's settings from them first
			BandSyncTests.WaitFor ("USER_DETAILS_RESPONSE", () => device.Launch ("SettingsScreenActivity"));
			device.Tap ("Advanced");
			StartTests.WaitForScreen (device, "\"Vibration\"");
			Assert.NotEqual (0, band.SystemSettings [2] & 0x04);    // vibrator bit

			device.Tap ("Vibration");
			device.Back ();

			Assert.True (System.Threading.SpinWait.SpinUntil (() => (band.SystemSettings [2] & 0x04) == 0, 20000), device.Screen ());
		}

		/// <summary>The billing stand-in answers unpaid: setup and the (empty) inventory succeed, a purchase fails.</summary>
		[Fact]
		public void APurchaseOnTheBillingStandInEndsUnpaid ()
		{
			var device = NewDevice ();
			device.Launch ("FitnessBandAndroid.InAppPurchaseScreen");
			device.Wait (500);
			Assert.Contains ("Inventory Queried\\nresult: IabResult: Inventory refresh successful", device.Screen ());

			device.Tap ("purchaseTestButton");
			Assert.Contains ("Purchased Item\\nresult: IabResult: Unable to buy item", device.Screen ());
		}
	}
}
