// Sign-up's field messages, signing in with Facebook, the set-up's goal sliders and signing out,
// driven through the host's Device against the start tests' web-service stand-in: a refused sign-up
// makes no account; Facebook's sign-in makes the account once and enters it after; a goal moved in set-up is stored and sent to the
// band and the server; after signing out, back on the slides leaves the app.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using AndroidHost;
using bellalio;
using FitnessBandCore;
using Xunit;

namespace FitnessBand.Tests
{
	public class SignUpAndSetupGoalsTests
	{
		/// <summary>Empty names, a bad e-mail and differing passwords show each field's message; a taken username is refused by the server; neither makes an account.</summary>
		[Fact]
		public void ARefusedSignUpShowsEachFieldsMessageAndMakesNoAccount ()
		{
			TestApp.Init ();
			string loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", StartTests.Url);
			try {
				TestApp.SignOutOnceIdle ();
				Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => SyncingLayer.Instance.CreateAccount ("takenname", "taken@example.org", "s3cret!!", "Tak", "En", cb), 30000).success);
				SyncingLayer.Instance.Logout ();

				var device = StartTests.Launch (StartTests.Url);
				device.Tap ("registerButton");
				foreach (var (field, text) in new[] { ("emailTF", "not-an-email"), ("usernameTF", "newcomer"), ("passwordTF", "s3cret!!"), ("confirmPasswordTF", "s3cret??") })
					device.Type (field, text);
				device.Tap ("signUpActionButton");
				var screen = device.Screen ();
				foreach (var shown in new[] { "#fnameTF \"\" hint=\"First Name\" error=\"Name cannot be empty\"", "#lnameTF \"\" hint=\"Last Name\" error=\"Name cannot be empty\"",
				                              "#emailTF \"not-an-email\" error=\"Invalid email\"", "#confirmPasswordTF \"s3cret??\" error=\"Passwords do not match\"" })
					Assert.Contains (shown, screen);
				device.Type ("usernameTF", "abcdefghijklmnopqrstuvwx");    // 24 letters, no hex string
				device.Tap ("signUpActionButton");
				Assert.DoesNotContain ("24-Character hex strings not allowed", device.Screen ());

				foreach (var (field, text) in new[] { ("fnameTF", "New"), ("lnameTF", "Comer"), ("emailTF", "newcomer@example.org"), ("usernameTF", "takenname"), ("confirmPasswordTF", "s3cret!!") })
					device.Type (field, text);
				device.Tap ("signUpActionButton");
				screen = StartTests.WaitForScreen (device, "toast: \"That username is already taken.\"");
				Assert.Contains ("#signUpActionButton", screen);
				Assert.DoesNotContain ("error=", screen);
				Assert.Empty (device.UiErrors);

				using (var http = new HttpClient ())
					foreach (var login in new[] { "newcomer", "newcomer@example.org" }) {
						var body = new StringContent ("{\"grant_type\":\"password\",\"username\":\"" + login + "\",\"password\":\"s3cret!!\"}", Encoding.UTF8, "application/json");
						Assert.Contains ("invalid_grant", http.PostAsync (StartTests.Url + "oauth/token", body).Result.Content.ReadAsStringAsync ().Result);
					}
			} finally {
				TestApp.SignOutOnceIdle ();
				CrossPrefs.putString ("api:baseUrl", loopback);
			}
		}

		/// <summary>In the set-up of a Link, the steps slider moved to 7,000 shows it, and Next stores it and sends it to the band and the server.</summary>
		[Fact]
		public void AStepsGoalMovedInSetupIsStoredAndReachesTheBand ()
		{
			TestApp.Init ();
			var band = TestApp.LoadBand ();
			var app = SyncingLayer.Instance;
			app.Logout ();
			app.FitnessBandConnection.ForgetCurrentDevice ();
			string loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", StartTests.Url);
			string name = "goal.setter" + Guid.NewGuid ().ToString ("N").Substring (0, 6);
			try {
				Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount (name, name + "@example.org", "s3cret!", "Gus", "Goal", cb), 30000).success);
				app.Logout ();

				var device = OnboardingTests.SignInAndConnectTheLink (StartTests.Launch (StartTests.Url), name);

				device.Seek ("stepsSlider", 5000);    // from the slider's minimum, 2,000
				var screen = device.Screen ();
				var steps = screen.Substring (screen.IndexOf ("#stepsSlider"));
				Assert.Contains ("#lblValue \"7,000\"", steps.Substring (0, steps.IndexOf ("#sleepSlider")));
				Assert.Contains ("SeekBar #Slider 5000/28000", steps);
				device.Tap ("button");
				Until (device, "settingListView");

				Assert.Equal (7000, app.GetDeviceGoals ().Steps);
				Assert.True (SpinWait.SpinUntil (() => band.GoalSettings.Steps == 7000, 30000), "the band's steps goal: " + band.GoalSettings.Steps);
				string targets = null;
				using (var http = new HttpClient ())
					SpinWait.SpinUntil (() => (targets = http.GetStringAsync (StartTests.Url + "activities/daily-target/get?access_token=" + app.UserSession.AccessToken).Result).Contains ("\"steps\":7000"), 30000);
				Assert.Contains ("\"steps\":7000", targets);
				Assert.Empty (device.UiErrors);
			} finally {
				TestApp.SignOutOnceIdle ();
				CrossPrefs.putString ("api:baseUrl", loopback);
			}
		}

		/// <summary>Sign in with Facebook as a new person: asked, "no account" leads to the registration screen filled from Facebook, which makes the account; the next Facebook sign-in as that person enters it at once.</summary>
		[Fact]
		public void SigningInWithFacebookMakesTheAccountOnceAndEntersItAfter ()
		{
			TestApp.Init ();
			TestApp.SignOutOnceIdle ();
			try {
				var device = StartTests.Launch (StartTests.Url);
				device.Tap ("loginButton");
				device.Tap ("facebook_login_button");
				device.Facebook ("Fay", "Book");
				Assert.Contains ("#fnameTF \"Fay\"", StartTests.WaitForScreen (device, "dialog: AlertDialog \"Do you already have"));
				device.Tap ("No");
				device.Tap ("OK");
				var screen = device.Screen ();
				Assert.Contains ("#lnameTF \"Book\"", screen);
				Assert.Contains ("#emailTF \"fay.book@example.com\"", screen);
				foreach (var (field, text) in new[] { ("usernameTF", "faybook"), ("passwordTF", "s3cret!!"), ("confirmPasswordTF", "s3cret!!") })
					device.Type (field, text);
				device.Tap ("signUpActionButton");
				StartTests.WaitForScreen (device, "#HeightButton");
				foreach (var picker in new[] { "HeightButton", "WeightButton", "BirthdayButton" }) {
					device.Tap (picker);
					device.Tap ("RegistrationTwoDoneButton");
				}
				device.Tap ("SignUpButton");
				StartTests.WaitForScreen (device, "#customerName \"HI FAY\"");
				string userId = SyncingLayer.Instance.UserSession.UserId;

				TestApp.SignOutOnceIdle ();
				device = StartTests.Launch (StartTests.Url);
				device.Tap ("loginButton");
				device.Tap ("facebook_login_button");
				device.Facebook ("Fay", "Book");
				Assert.DoesNotContain ("dialog:", StartTests.WaitForScreen (device, "#customerName \"HI FAY\""));
				Assert.Equal (userId, SyncingLayer.Instance.UserSession.UserId);
			} finally {
				TestApp.SignOutOnceIdle ();
			}
		}

		/// <summary>Signing out from Settings leaves the slides alone in the task: back on them leaves the app.</summary>
		[Fact]
		public void AfterSigningOutBackOnTheSlidesLeavesTheApp ()
		{
			TestApp.Init ();
			string loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", StartTests.Url);
			try {
				TestApp.SignOutOnceIdle ();
				Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => SyncingLayer.Instance.CreateAccount ("signsout", "signsout@example.org", "s3cret!!", "Sig", "Out", cb), 30000).success);
				var device = StartTests.Launch (StartTests.Url);
				StartTests.WaitForScreen (device, "#dashboard_screen_progress_bar_steps");
				device.Start ("SettingsScreenActivity");
				Until (device, "Sign Out").Tap ("Sign Out");
				device.Tap ("Yes");
				var screen = StartTests.WaitForScreen (device, "#startupSlidesPager");
				Assert.DoesNotContain ("task:", screen);
				device.Back ();
				Assert.Null (device.Current);
			} finally {
				FitnessBandAndroid.BaseFitnessBandActivity.ShouldBackButtonBeAllowed = true;    // signing out turned it off for the process
				TestApp.SignOutOnceIdle ();
				CrossPrefs.putString ("api:baseUrl", loopback);
			}
		}

		static Device Until (Device device, string shown)
		{
			StartTests.WaitForScreen (device, shown);
			return device;
		}
	}
}
