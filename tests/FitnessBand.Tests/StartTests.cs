// The start as a user runs it: the host's Device starts the app against the web-service stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AndroidHost;
using bellalio;
using FitnessBandCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace FitnessBand.Tests
{
	public class StartTests : IDisposable
	{
		readonly WebApplication server;
		readonly string url;

		public StartTests ()
		{
			TestApp.Init ();
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop ();
			server = FenrevioServer.Server.Build (new[] { "--urls", url, "--db", Path.Combine (Path.GetTempPath (), "fenrevio-start-" + Guid.NewGuid ().ToString ("N") + ".db") });
			server.Start ();
			CrossPrefs.putString ("api:baseUrl", url);
			SyncingLayer.Instance.Logout ();
		}

		public void Dispose ()
		{
			SyncingLayer.Instance.Logout ();
			CrossPrefs.putString ("api:baseUrl", TestApp.Server.Url);
			server.StopAsync ().Wait ();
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
			Assert.Contains ("#startupSlidesPager", Launch (url).Screen ());

			// signing in leads into the band set-up, the user stored; a restart goes straight to the dashboard
			WaitForScreen (SignIn (url, "sam.stride", "s3cret!"), "#customerName \"HI SAM\"");
			WaitForScreen (Launch (url), "#dashboard_screen_progress_bar_steps");
		}

		[Fact]
		public void AWrongPasswordKeepsTheLoginScreenAndSaysSo ()
		{
			AnAccount ("pat.pace", "s3cret!");
			var screen = WaitForScreen (SignIn (url, "pat.pace", "wrong"), "Failed to login");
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
			var device = Launch (url);
			device.Tap ("registerButton");
			foreach (var (field, text) in new[] { ("fnameTF", "Kim"), ("lnameTF", "Lap"), ("emailTF", "kim@example.org"), ("usernameTF", "kimlap"), ("passwordTF", "s3cret!!"), ("confirmPasswordTF", "s3cret!!") })
				device.Type (field, text);
			device.Tap ("signUpActionButton");
			WaitForScreen (device, "#HeightButton");
			device.Tap ("RegistrationTwoFemaleButton");
			foreach (var picker in new[] { "HeightButton", "WeightButton", "BirthdayButton" }) {
				device.Tap (picker);
				device.Tap ("RegistrationTwoDoneButton");    // the picker's first value: 5 ft 4 in, 120 lbs
			}
			device.Tap ("SignUpButton");
			WaitForScreen (device, "#customerName \"HI KIM\"");

			var user = TestApp.Wait<UserDetailsResponse> (cb => SyncingLayer.Instance.GetUserDetails (cb), 30000).user;
			Assert.Equal (1.6256, user.HeightMeters, 3);
			Assert.Equal (54.4, double.Parse (TestApp.Wait<List<NewUserLogResponse>> (cb => SyncingLayer.Instance.GetLastWeight (cb), 30000) [0].value), 1);
		}
	}
}
