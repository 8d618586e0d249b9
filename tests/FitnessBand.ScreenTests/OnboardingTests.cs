// Onboarding after sign-in, as the host's Device drives the app: set-up of a Link up to the dashboard.
using System;
using AndroidHost;
using bellalio;
using FitnessBandCore;
using Xunit;

namespace FitnessBand.Tests
{
	public class OnboardingTests
	{
		/// <summary>A user signs in with the sample band in range, sets up a Link and lands on the dashboard with that band saved.</summary>
		[Fact]
		public void SignedInUserSetsUpTheLinkInRangeAndReachesTheDashboard ()
		{
			TestApp.Init ();
			var band = TestApp.LoadBand ();
			var app = SyncingLayer.Instance;
			app.Logout ();
			app.FitnessBandConnection.ForgetCurrentDevice ();
			string loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", StartTests.Url);
			string name = "link.owner" + Guid.NewGuid ().ToString ("N").Substring (0, 6);
			try {
				Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount (name, name + "@example.org", "s3cret!", "Lin", "Owner", cb), 30000).success);
				TestApp.SignOutOnceIdle ();    // the sign-up's own sign-in chain ends first

				var device = SignInAndSetUpTheLink (name);
				Assert.Empty (device.UiErrors);
				Assert.Equal (band.Address, app.FitnessBandConnection.SavedDeviceIdentifier ());
				Assert.Equal ("link", CrossPrefs.getString (PrefConsts.CONNECTED_DEVICE_TYPE));
			} finally {
				TestApp.SignOutOnceIdle ();
				CrossPrefs.putString ("api:baseUrl", loopback);
			}
		}

		/// <summary>Starts the app, signs in (password s3cret!) and sets up the Link in range, up to the dashboard.</summary>
		internal static Device SignInAndSetUpTheLink (string name)
		{
			var device = new Device (Android.Content.Context.DataDirectory);
			device.Launch ();
			SignInAndConnectTheLink (device, name).Tap ("button");
			Until (device, "settingListView").Tap ("btnNext");
			foreach (var page in new[] { "SEE YOUR GOALS", "VIEW BATTERY LIFE", "START A WORKOUT", "ROWS BELOW FOR STATS", "TO LOG CALORIES" })
				Until (device, page).Tap ("nextButton");
			Until (device, "dashboard_screen_progress_bar_steps");
			return device;
		}

		/// <summary>On the started app, signs in (password s3cret!) and connects the Link in range, up to set-up's goals page.</summary>
		internal static Device SignInAndConnectTheLink (Device device, string name)
		{
			Until (device, "loginButton").Tap ("loginButton");
			device.Type ("login_username_field", name);
			device.Type ("login_password_field", "s3cret!");
			device.Tap ("login_login_btn");
			Until (device, "nextBtn").Tap ("nextBtn");
			Until (device, "listView").Row ("listView", 1);
			device.Tap ("nextButton");
			device.Tap ("nextButton");
			Until (device, "SEARCHING FOR YOUR LINK");
			Until (device, "FitPro Link").Row ("device_list", 0);
			Until (device, "YOU'RE CONNECTED").Tap ("nextButton");
			return Until (device, "calSlider");
		}

		static Device Until (Device device, string shown)
		{
			StartTests.WaitForScreen (device, shown);
			return device;
		}
	}
}
