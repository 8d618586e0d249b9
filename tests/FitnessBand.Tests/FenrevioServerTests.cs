using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using bellalio;
using FitnessBandCore;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace FitnessBand.Tests
{
	/// <summary>The web-service stand-in, started in-process, driven through the app's own sign-up and sign-in.</summary>
	public class FenrevioServerTests
	{
		[Fact]
		public void AnAccountMadeThroughTheAppSignsInWithItsPasswordOnly ()
		{
			TestApp.Init ();
			string url = TestApp.StartServer (Path.Combine (Path.GetTempPath (), "fenrevio-test-" + Guid.NewGuid ().ToString ("N") + ".db"));
			string loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", url);
			var app = SyncingLayer.Instance;
			try {
				var registered = TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount ("ann.runner", "ann@example.org", "s3cret!", "Ann", "Runner", cb), 30000);
				Assert.True (registered.success);
				Assert.Equal (registered.user._id, app.UserSession.UserId);    // signed in after sign-up
				Assert.Equal ("Ann", app.UserSession.User.FirstName);

				// Registration's second step: the user's height, then the weight log read back.
				var user = app.UserSession.User;
				user.HeightMeters = 1.8;
				user.WeightKg = 70.5;
				var updated = TestApp.Wait<UserDetailsResponse> (cb => app.UpdateUserDetails (user, cb), 30000);
				Assert.Equal (1.8, updated.user.HeightMeters);
				var weights = TestApp.Wait<System.Collections.Generic.List<NewUserLogResponse>> (cb => app.GetLastWeight (cb));
				Assert.Equal ("70.5", weights [0].value);

				app.Logout ();
				var signedIn = TestApp.Wait<AuthResponse> (cb => app.LoginUser ("ann.runner", "s3cret!", cb), 30000);
				Assert.True (signedIn.success);
				Assert.Equal (signedIn.access_token, app.UserSession.AccessToken);
				Assert.Equal (registered.user._id, TestApp.Wait<NewMeResponse> (cb => new NewMeRequest (app.UserSession.AccessToken).Execute (cb)).id);

				// An unknown token gets 401: the app renews its token with the refresh token and asks again.
				string token = app.UserSession.AccessToken;
				Assert.Equal (registered.user._id, TestApp.Wait<NewMeResponse> (cb => new NewMeRequest ("expired").Execute (cb), 30000).id);
				Assert.NotEqual (token, app.UserSession.AccessToken);

				app.Logout ();
				Assert.Null (TestApp.Wait<AuthResponse> (cb => app.LoginUser ("ann.runner", "wrong", cb), 30000));
				Assert.Empty (app.UserSession.AccessToken);
			} finally {
				TestApp.SignOutOnceIdle ();    // the server stays up: the app may still be talking to it
				CrossPrefs.putString ("api:baseUrl", loopback);
			}
		}

		/// <summary>In Turkish (dotless i, decimal comma) the weight log still comes back, read as the service writes it.</summary>
		[Fact]
		public void TheWeightLogComesBackInTurkish ()
		{
			TestApp.Init ();
			string url = TestApp.StartServer (Path.Combine (Path.GetTempPath (), "fenrevio-test-" + Guid.NewGuid ().ToString ("N") + ".db"));
			string loopback = CrossPrefs.getString ("api:baseUrl");
			CrossPrefs.putString ("api:baseUrl", url);
			var app = SyncingLayer.Instance;
			var culture = CultureInfo.CurrentCulture;
			try {
				Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount ("cem.runner", "cem@example.org", "s3cret!", "Cem", "Runner", cb), 30000).success);
				CultureInfo.CurrentCulture = new CultureInfo ("tr-TR");
				var user = app.UserSession.User;
				user.WeightKg = 70.5;
				TestApp.Wait<UserDetailsResponse> (cb => app.UpdateUserDetails (user, cb), 30000);
				var weights = TestApp.Wait<System.Collections.Generic.List<NewUserLogResponse>> (cb => app.GetLastWeight (cb));
				Assert.Equal ("70.5", weights [0].value);
				Assert.Equal (70.5, app.UserSession.User.WeightKg);
			} finally {
				CultureInfo.CurrentCulture = culture;
				TestApp.SignOutOnceIdle ();
				CrossPrefs.putString ("api:baseUrl", loopback);
			}
		}
	}
}
