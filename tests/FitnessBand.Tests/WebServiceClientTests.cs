using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using bellalio;
using Microsoft.Extensions.Hosting;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace FitnessBand.Tests
{
	/// <summary>A loopback web server whose answer each test sets, recording what it was sent.</summary>
	public sealed class LoopbackServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener ();
		public readonly ConcurrentQueue<HttpListenerRequest> Requests = new ConcurrentQueue<HttpListenerRequest> ();
		public Func<HttpListenerRequest, (int status, string body)> Answer = r => (200, "{}");
		public string Url { get; }

		public LoopbackServer ()
		{
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			Url = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add (Url);
			listener.Start ();
			new Thread (Serve) { IsBackground = true }.Start ();
		}

		void Serve ()
		{
			while (listener.IsListening) {
				HttpListenerContext context;
				try { context = listener.GetContext (); } catch { return; }
				Requests.Enqueue (context.Request);
				var (status, body) = Answer (context.Request);
				context.Response.StatusCode = status;
				context.Response.ContentType = "application/json";
				var bytes = Encoding.UTF8.GetBytes (body);
				context.Response.OutputStream.Write (bytes, 0, bytes.Length);
				context.Response.Close ();
			}
		}

		public void Dispose () { listener.Close (); }
	}

	/// <summary>The app's private folder in a temp folder, and the web service on a loopback server.</summary>
	public static class TestApp
	{
		public static readonly LoopbackServer Server = new LoopbackServer ();

		/// <summary>Starts a web-service stand-in in this process on a free port, its rows kept in that database file, and gives its URL (stopped by no test: the app may still be talking to it).</summary>
		public static string StartServer (string db)
		{
			var probe = new TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop ();
			FenrevioServer.Server.Build (new[] { "--urls", url, "--db", db }).Start ();
			return url;
		}

		static TestApp ()
		{
			Android.Content.Context.DataDirectory = Path.Combine (Path.GetTempPath (), "fitnessband-tests-" + Guid.NewGuid ().ToString ("N"));
			CrossPrefs.putString ("api:baseUrl", Server.Url);
		}

		public static void Init () { }

		/// <summary>
		/// The sample band, in range, once the app's band service has let go of any earlier band (as a
		/// closed app would): a test starts with no link, no scan, an empty queue and an idle sync.
		/// </summary>
		public static Android.Bluetooth.SimulatedBand LoadBand ()
		{
			CloseScreens ();
			if (Android.App.Application.Context == null)
				new Android.App.Application ();
			var service = FitnessBandCore.SyncingLayer.Instance.FitnessBandConnection;
			service.StopAutoConnect ();
			using (var gone = new ManualResetEventSlim ()) {
				var owner = new object ();
				MessageManager.AddListener (owner, m => gone.Set (), "BLE_DEVICE_DISCONNECTED");
				bool wasConnected = service.IsConnected ();
				service.DisconnectDevice ();
				if (wasConnected)
					gone.Wait (10000);
				MessageManager.RemoveListener (owner, "BLE_DEVICE_DISCONNECTED");
			}
			UntilSyncIdle ();
			return Android.Bluetooth.SimulatedBand.Load (BandLinkTests.SampleBand ());
		}

		/// <summary>
		/// An earlier sync may still be at its web part or charts: the app refuses a new sync until the
		/// state is idle, so wait for that, else end it as a cancelled sync does.
		/// </summary>
		static void UntilSyncIdle ()
		{
			var syncState = FitnessBandCore.SyncingLayer.Instance.SyncStateManager;
			if (!SpinWait.SpinUntil (() => syncState.SyncState == FitnessBandCore.SyncState.None, 20000))
				MessageManager.SendMessage ("SyncCancelled", null);
		}

		/// <summary>Closes the screens an earlier test left up, as closing the app does (a resumed one goes on syncing, or signs the next user out on a 401).</summary>
		public static void CloseScreens ()
		{
			Android.OS.Looper.Run (() => {
				foreach (var activity in Android.App.ActivityStack.Activities.Reverse ().ToList ())
					activity.Finish ();
			});
		}

		/// <summary>
		/// Closes the screens and signs out once the sync under way and the user details a start asked
		/// for have come (signing out under way would leave the app's chain without a user, and a sync's
		/// web part would send the next request with this user's token to the next test's server).
		/// </summary>
		public static void SignOutOnceIdle ()
		{
			CloseScreens ();
			UntilSyncIdle ();
			var inProgress = typeof (FitnessBandCore.SyncingLayer).GetField ("isUserDetailsInProgress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			SpinWait.SpinUntil (() => !(bool)inProgress.GetValue (FitnessBandCore.SyncingLayer.Instance), 20000);
			FitnessBandCore.SyncingLayer.Instance.Logout ();
		}

		public static T Wait<T> (Action<Action<T>> start, int millis = 10000) where T : class
		{
			T result = null;
			using (var done = new ManualResetEventSlim ()) {
				start (r => { result = r; done.Set (); });
				Assert.True (done.Wait (millis), "no callback");
			}
			return result;
		}
	}

	public class WebServiceClientTests
	{
		readonly LoopbackServer server = TestApp.Server;

		public WebServiceClientTests ()
		{
			TestApp.Init ();
			while (server.Requests.TryDequeue (out _)) { }
		}

		[Fact]
		public void ASuccessfulCallIsReadThroughTheJsonPropertyNames ()
		{
			server.Answer = r => (200, "{\"related_id\":\"w7\",\"related_model\":\"workouts\",\"users\":[\"u1\",\"u2\"]}");

			var response = TestApp.Wait<KudoPostResponse> (cb => new KudoPostRequest ("token", "w7", KudoPostRequest.KudoRelatedModel.Workouts).Execute (cb));

			Assert.Equal ("w7", response.related_id);
			Assert.Equal (new[] { "u1", "u2" }, response.users);
			var sent = server.Requests.First (r => r.Url.AbsolutePath == "/v1/workouts/w7/kudos");
			Assert.Equal ("Bearer token", sent.Headers ["Authorization"]);
		}

		[Fact]
		public void AnUnauthorizedBodyRenewsTheTokenTwiceThenGivesUp ()
		{
			server.Answer = r => (200, "Unauthorized");
			int renewals = 0;
			var gaveUp = new ManualResetEventSlim ();
			var owner = new object ();
			var appRenewer = FitnessBandCore.SyncingLayer.Instance;    // the app's own renewer sits out this test
			MessageManager.RemoveListener (appRenewer, BaseRestRequest.RenewUserInfoRequest);
			MessageManager.AddListener (owner, o => MessageManager.SendMessage (BaseRestRequest.UserInfoRenewed, "renewed" + (++renewals)), BaseRestRequest.RenewUserInfoRequest);
			MessageManager.AddListener (owner, o => gaveUp.Set (), BaseRestRequest.UnauthorizedRequest);
			try {
				new WeightRangeRequest ("u1", "old", DateTime.Today, DateTime.Today).Execute (r => { });

				Assert.True (gaveUp.Wait (10000));
				var tokens = server.Requests.Where (r => r.Url.AbsolutePath.Contains ("weight/range")).Select (r => r.QueryString ["access_token"] + "|" + r.Headers ["Authorization"]).ToList ();
				Assert.Equal (new[] { "old|", "renewed1|Bearer renewed1", "renewed2|Bearer renewed2" }, tokens);

				// a throttled request is run again after the renewal, within its 15 seconds, and answered
				int detailCalls = 0;
				server.Answer = r => (200, r.Url.AbsolutePath.EndsWith ("user/u1/detail") && Interlocked.Increment (ref detailCalls) == 1 ? "Unauthorized" : "{\"success\":true}");
				var details = new UserDetailsRequest ("u1");
				TestApp.Wait<UserDetailsResponse> (cb => details.ExecuteWithLock ((r, locker) => cb (r)));
				details.ReleaseLockAndSendMessage ("TEST_RELEASED", null);
				Assert.Equal (2, detailCalls);
			} finally {
				MessageManager.RemoveListener (owner, BaseRestRequest.RenewUserInfoRequest);
				MessageManager.RemoveListener (owner, BaseRestRequest.UnauthorizedRequest);
				MessageManager.AddListener (appRenewer, appRenewer.HandleRenewUserInfoRequest, BaseRestRequest.RenewUserInfoRequest);
			}
		}

		[Fact]
		public void AnErrorInTheResponseNullsTheData ()
		{
			server.Answer = r => (200, "{\"success\":false,\"error\":\"no such user\",\"range\":[]}");

			var response = TestApp.Wait<WeightRangeResponse> (cb => new WeightRangeRequest ("u1", "t", DateTime.Today, DateTime.Today).Execute (cb));

			Assert.Null (response);
		}

		[Fact]
		public void AThrottledRequestStartedTwiceWithin15SecondsRunsOnce ()
		{
			server.Answer = r => (200, "{\"success\":true}");
			var first = new UserDetailsRequest ("u1");
			var second = new UserDetailsRequest ("u1");
			int callbacks = 0;
			var done = new ManualResetEventSlim ();
			first.ExecuteWithLock ((r, locker) => { Interlocked.Increment (ref callbacks); done.Set (); });
			second.ExecuteWithLock ((r, locker) => Interlocked.Increment (ref callbacks));

			Assert.True (done.Wait (10000));
			Thread.Sleep (300);
			Assert.Equal (1, callbacks);
			Assert.Single (server.Requests, r => r.Url.AbsolutePath.EndsWith ("user/u1/detail"));
			first.ReleaseLockAndSendMessage ("TEST_RELEASED", null);
		}

		/// <summary>The password sign-in goes in a POST's body, a Basic request's header holds its credentials, the conversations come back as the list the web sends, and another user's following list is asked for by their id.</summary>
		[Fact]
		public void RequestsAreSentAndReadAsTheWebServiceSpeaks ()
		{
			server.Answer = r => (200, "{\"success\":true}");
			TestApp.Wait<AuthResponse> (cb => new AuthRequest ("sam", "secret12").Execute (cb));
			var signIn = server.Requests.Single (r => r.Url.AbsolutePath == "/oauth/password");
			Assert.Equal (("POST", ""), (signIn.HttpMethod, signIn.Url.Query));

			TestApp.Wait<List<NewMediaResponse>> (cb => new NewMediaRequest ("a1").Execute (cb));
			Assert.Equal ("Basic YOUR_BASIC_CLIENT_AUTH", server.Requests.Single (r => r.Url.AbsolutePath == "/v1/audio_clips").Headers ["Authorization"]);

			server.Answer = r => (200, "[{\"id\":\"c1\"},{\"id\":\"c2\"}]");
			var conversations = TestApp.Wait<List<NewConversationResponse>> (cb => NewConversationsGetAllRequest.GetAllConversations ("t", cb));
			Assert.Equal (new[] { "c1", "c2" }, conversations.Select (c => c.id));

			var session = FitnessBandCore.SyncingLayer.Instance.UserSession;
			string token = session.AccessToken;
			session.AccessToken = "t";
			TestApp.Wait<NewUserFollowingResponse> (cb => FitnessBandCore.SyncingLayer.Instance.GetUserFollowingById ("u42", cb));
			session.AccessToken = token;
			Assert.Single (server.Requests, r => r.Url.AbsolutePath == "/v1/users/u42/following");
		}

		[Fact]
		public void AnEmptyBodyOnADatalessRequestIsASuccess ()
		{
			server.Answer = r => (204, "");

			var response = TestApp.Wait<FenrevioResponse> (cb => new NewPasswordChangeRequest ("t", "old", "new", "u1").Execute (cb));

			Assert.True (response.success);
			Assert.Equal (HttpStatusCode.NoContent, response.responseCode);
		}
	}
}
