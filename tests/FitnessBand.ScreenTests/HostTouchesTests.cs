// Jobs that need the phone's touches beyond a tap, driven through the host's Device against the start
// tests' web-service stand-in: a sleep logged with times turned on the date and time wheels, and a
// barcode typed on the scanner's keyboard screen.
using System;
using System.Globalization;
using System.Linq;
using AndroidHost;
using bellalio;
using FitnessBandCore;
using Xunit;

namespace FitnessBand.Tests
{
	public class HostTouchesTests : IDisposable
	{
		readonly SyncingLayer app = SyncingLayer.Instance;

		public HostTouchesTests ()
		{
			TestApp.Init ();
			CrossPrefs.putString ("api:baseUrl", StartTests.Url);
			TestApp.SignOutOnceIdle ();
		}

		public void Dispose ()
		{
			TestApp.SignOutOnceIdle ();
			CrossPrefs.putString ("api:baseUrl", TestApp.Server.Url);
		}

		void SignUp (string username)
		{
			Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount (username, username + "@example.org", "s3cret!!", "Lee", "Rest", cb), 30000).success);
		}

		/// <summary>From the sleep detail's centre button: both times turned on the wheels (year, month, day, hour, minute, AM/PM), then Save.</summary>
		static string LogSleep (Device device, DateTime inBed, DateTime awake)
		{
			device.Tap ("cGoalCenterButtonImage");
			foreach (var (button, time) in new[] { ("inbed_time_button", inBed), ("wakeup_time_button", awake) }) {
				device.Tap (button);
				device.Pick (2, time.Year.ToString ());
				device.Pick (1, time.ToString ("MMM", CultureInfo.InvariantCulture));
				device.Pick (0, time.Day.ToString ());
				device.Pick (3, ((time.Hour + 11) % 12 + 1).ToString ());
				device.Pick (4, time.ToString ("mm"));
				device.Pick (5, time.Hour < 12 ? "AM" : "PM");
				device.Tap ("Set");
			}
			device.Menu ("Save");
			return device.Screen ();
		}

		[Fact]
		public void ASleepLoggedWithPickedTimesIsStoredWithThemAndRefusedASecondTime ()
		{
			SignUp ("lee.rest");
			var device = StartTests.Launch (StartTests.Url);
			StartTests.WaitForScreen (device, "#dashboard_screen_progress_bar_sleep");
			device.Tap ("dashboard_screen_progress_bar_sleep");
			var inBed = DateTime.Today.AddDays (-4).AddHours (23.5);
			var awake = DateTime.Today.AddDays (-3).AddHours (7.25);

			Assert.Contains ("toast: \"Sleep has been logged\"", LogSleep (device, inBed, awake));
			var sleep = app.GetSleepItems ().Single ();
			Assert.Equal ((inBed.DateTimeToUnixTime (), awake.DateTimeToUnixTime ()), (sleep.StartTime, sleep.EndTime));

			Assert.Contains ("toast: \"Sleep has already been recorded during this time.\"", LogSleep (device, inBed, awake));
			Assert.Single (app.GetSleepItems ());
			Assert.Empty (device.UiErrors);
		}

		[Fact]
		public void ABarcodeTypedOnTheScannersKeyboardScreenFindsTheFoodAndLogsIt ()
		{
			CrossPrefs.putString ("fatsecret:baseUrl", StartTests.Url);
			try {
				SignUp ("bo.barcode");
				var device = new Device (Android.Content.Context.DataDirectory);
				device.Launch ("FitnessBandAndroid.LogNutritionActivity");
				device.Tap ("SearchBarScanButton");
				Assert.Contains ("activity: ZXing.Mobile.ZxingActivity", device.Screen ());
				device.Tap ("keyboardButton");

				// a wrong check digit finds nothing; the right one finds the server's milk
				device.Type ("barcodeEditText", "2000000000047");
				device.Enter ("barcodeEditText");
				StartTests.WaitForScreen (device, "\"No food was found for this barcode.\"");
				device.Tap ("OK");
				device.Type ("barcodeEditText", "2000000000046");
				device.Enter ("barcodeEditText");
				StartTests.WaitForScreen (device, "#logFoodDetailFoodNameValueLabel \"Whole Milk\"");
				device.Tap ("searchFoodRightButton");

				Assert.Equal ("Whole Milk", app.FitnessBandDataManager.GetFoodItems (app.UserSession.UserId, DateTime.Now).Single ().FoodName);
				Assert.Empty (device.UiErrors);
			} finally {
				CrossPrefs.clearPrefForKey ("fatsecret:baseUrl");
			}
		}
	}
}
