// The start as a user runs it: the host's Device starts the app against the web-service stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using AndroidHost;
using bellalio;
using FitnessBandCore;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace FitnessBand.Tests
{
	public class StartTests : IDisposable
	{
		/// <summary>The web-service stand-in the start tests share (stopped by no test: the app may still be talking to it).</summary>
		internal static readonly string Url = TestApp.StartServer (Path.Combine (Path.GetTempPath (), "fenrevio-start-" + Guid.NewGuid ().ToString ("N") + ".db"));

		public StartTests ()
		{
			TestApp.Init ();
			CrossPrefs.putString ("api:baseUrl", Url);
			TestApp.SignOutOnceIdle ();
		}

		public void Dispose ()
		{
			TestApp.SignOutOnceIdle ();
			CrossPrefs.putString ("api:baseUrl", TestApp.Server.Url);
		}


		/// <summary>The app started as the launcher starts it, its web service at baseUrl.</summary>
		internal static Device Launch (string baseUrl)
		{
			var device = new Device (Android.Content.Context.DataDirectory, new[] { new KeyValuePair<string, string> ("api:baseUrl", baseUrl) });
			device.Launch ();
			return device;
		}

		internal static string WaitForScreen (Device device, string shown)
		{
			string screen = null;
			SpinWait.SpinUntil (() => (screen = device.Screen ()).Contains (shown), 30000);
			Assert.True (screen.Contains (shown), "not shown: " + shown + "\n" + screen);
			return screen;
		}

		static Device SignIn (string baseUrl, string username, string password)
		{
			var device = Launch (baseUrl);
			device.Tap ("loginButton");
			device.Type ("login_username_field", username);
			device.Type ("login_password_field", password);
			device.Tap ("login_login_btn");
			return device;
		}

		void AnAccount (string username, string password)
		{
			var registered = TestApp.Wait<UserRegistrationResponse> (cb => SyncingLayer.Instance.CreateAccount (username, username + "@example.org", password, "Sam", "Stride", cb), 30000);
			Assert.True (registered.success);
			SyncingLayer.Instance.Logout ();
		}

		[Fact]
		public void AFirstRunShowsTheSlidesAndSigningInWithTheServersUserStaysSignedInAcrossARestart ()
		{
			AnAccount ("sam.stride", "s3cret!");
			Assert.Contains ("#startupSlidesPager", Launch (Url).Screen ());

			// signing in leads into the band set-up, the user stored; a restart goes straight to the dashboard
			WaitForScreen (SignIn (Url, "sam.stride", "s3cret!"), "#customerName \"HI SAM\"");
			WaitForScreen (Launch (Url), "#dashboard_screen_progress_bar_steps");
		}

		[Fact]
		public void AWrongPasswordKeepsTheLoginScreenAndSaysSo ()
		{
			AnAccount ("pat.pace", "s3cret!");
			var screen = WaitForScreen (SignIn (Url, "pat.pace", "wrong"), "Failed to login");
			Assert.Contains ("#login_login_btn", screen);
			Assert.Empty (SyncingLayer.Instance.FitnessBandDataManager.GetUsers ());
		}

		[Fact]
		public void AnEmptyPasswordIsRefusedBeforeAnyRequest ()
		{
			var loopback = TestApp.Server;
			while (loopback.Requests.TryDequeue (out _)) { }
			var screen = SignIn (loopback.Url, "pat.pace", "").Screen ();
			Assert.Contains ("Please enter your username and password", screen);
			Assert.Contains ("#login_login_btn", screen);
			Thread.Sleep (500);
			Assert.DoesNotContain (loopback.Requests, r => r.Url.AbsolutePath.Contains ("oauth"));
		}

		[Fact]
		public void RegistrationsSecondStepSendsTheHeightAndWeightItWasGiven ()
		{
			var device = Launch (Url);
			device.Tap ("registerButton");
			foreach (var (field, text) in new[] { ("fnameTF", "Kim"), ("lnameTF", "Lap"), ("emailTF", "kim@example.org"), ("usernameTF", "kimlap"), ("passwordTF", "s3cret!!"), ("confirmPasswordTF", "s3cret!!") })
				device.Type (field, text);
			device.Tap ("signUpActionButton");
			WaitForScreen (device, "#HeightButton");
			device.Tap ("RegistrationTwoFemaleButton");
			foreach (var picker in new[] { "HeightButton", "WeightButton", "BirthdayButton" }) {
				device.Tap (picker);
				device.Tap ("RegistrationTwoDoneButton");    // the picker's first value
			}
			var given = device.Screen ();
			device.Tap ("SignUpButton");
			WaitForScreen (device, "#customerName \"HI KIM\"");

			// what the buttons showed (feet and inches or centimetres, pounds or kilograms) is what the server holds
			var height = Regex.Match (given, "#HeightButton \"(?:(\\d+) ft\\s+(\\d+) in|(\\d+) cm)\"").Groups;
			double heightMeters = height [3].Success ? int.Parse (height [3].Value) / 100.0 : (int.Parse (height [1].Value) * 12 + int.Parse (height [2].Value)) * 0.0254;
			var weight = Regex.Match (given, "#WeightButton \"([\\d.]+) (lbs|kg)\"").Groups;
			double weightKg = double.Parse (weight [1].Value, CultureInfo.InvariantCulture) * (weight [2].Value == "lbs" ? 0.45359237 : 1);
			var user = TestApp.Wait<UserDetailsResponse> (cb => SyncingLayer.Instance.GetUserDetails (cb), 30000).user;
			Assert.InRange (user.HeightMeters, heightMeters - 0.0254, heightMeters + 0.0254);    // as shown, to the inch or centimetre
			Assert.InRange (double.Parse (TestApp.Wait<List<NewUserLogResponse>> (cb => SyncingLayer.Instance.GetLastWeight (cb), 30000) [0].value, CultureInfo.InvariantCulture), weightKg - 0.5, weightKg + 0.5);
		}

		/// <summary>The dashboard a signed-in start lands on totals today's steps from the database against the steps goal.</summary>
		[Fact]
		public void TheDashboardTotalsTodaysStepsFromTheDatabase ()
		{
			var layer = SyncingLayer.Instance;
			Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => layer.CreateAccount ("dana", "dana@example.org", "s3cret!!", "Dana", "Dash", cb), 30000).success);
			layer.DailyDataReceived (DataLayerTests.BandDay (DateTime.Today, 200, 150, 90), true);    // 5076 steps
			layer.ChartDataManager.Refresh (new[] { ChartDataManager.STEPS });    // as a sync ends
			string percent = (int)Math.Round (5076f / layer.GetDeviceGoals ().Steps * 100) + "%";

			var screen = WaitForScreen (Launch (Url), "#dashboardItemProgressPercent \"" + percent + "\"");
			Assert.Contains ("#dashboardProgressItemTitle \"Steps\"", screen.Substring (0, screen.IndexOf (percent)).Substring (screen.IndexOf ("#dashboard_screen_progress_bar_steps")));
		}
	}
}
