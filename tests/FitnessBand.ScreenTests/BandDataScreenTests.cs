// The band's data through the screens, as the host's Device drives the app against an in-process
// web-service stand-in: set-up, the first sync, the dashboard, Stats and the server's rows; Log Workout.
using System;
using System.IO;
using System.Linq;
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
	public class BandDataScreenTests : IDisposable
	{
		static readonly string Db = Path.Combine (Path.GetTempPath (), "fenrevio-band-" + Guid.NewGuid ().ToString ("N") + ".db");
		/// <summary>The stand-in these tests share (stopped by none: the app may still be talking to it).</summary>
		static readonly string Url = TestApp.StartServer (Db);
		readonly string loopback;

		public BandDataScreenTests ()
		{
			TestApp.Init ();
			loopback = CrossPrefs.getString ("api:baseUrl");
		}

		public void Dispose ()
		{
			TestApp.SignOutOnceIdle ();
			CrossPrefs.putString ("api:baseUrl", loopback);
		}

		/// <summary>A new user, signed up through the app, sets up the sample band; the app is left on the dashboard.</summary>
		static Device NewUserWithTheLink (Android.Bluetooth.SimulatedBand band)
		{
			var app = SyncingLayer.Instance;
			app.Logout ();
			app.FitnessBandConnection.ForgetCurrentDevice ();
			CrossPrefs.putString ("api:baseUrl", Url);
			string name = "band.owner" + Guid.NewGuid ().ToString ("N").Substring (0, 6);
			Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => app.CreateAccount (name, name + "@example.org", "s3cret!", "Ban", "Owner", cb), 30000).success);
			TestApp.SignOutOnceIdle ();    // the sign-up's own sign-in chain ends first
			return OnboardingTests.SignInAndSetUpTheLink (name);
		}

		/// <summary>The workouts the server keeps for the user (none before its first: no table yet).</summary>
		static int ServerWorkouts (string userId, string where = "", params object[] args)
		{
			using (var db = new SQLite.SQLiteConnection (Db)) {
				try {
					return db.ExecuteScalar<int> ("SELECT COUNT(*) FROM activity_logs WHERE UserId = ?" + where, new object[] { userId }.Concat (args).ToArray ());
				} catch (SQLite.SQLiteException) {
					return 0;
				}
			}
		}

		[Fact]
		public void AfterSetUpTheBandsDaysReachTheDashboardStatsAndTheServer ()
		{
			var band = TestApp.LoadBand ();
			var device = NewUserWithTheLink (band);
			var app = SyncingLayer.Instance;
			int Percent (int steps) => (int)Math.Round (steps / (float)app.GetDeviceGoals ().Steps * 100);
			int Steps (int daysAgo) => band.Days.Single (d => d.DaysAgo == daysAgo).Hours.Sum (h => h.WalkSteps + h.RunSteps);

			// the first sync (no test-made web sync log) reads the band: today's steps, its battery and the sync time show
			StartTests.WaitForScreen (device, "#dashboardItemProgressPercent \"" + Percent (Steps (0)) + "%\"");
			StartTests.WaitForScreen (device, "#batterylevel \"" + band.Battery + "%\"");
			Assert.Contains ("#last_sync \"Last updated", device.Screen ());
			device.Tap ("leftArrow");
			StartTests.WaitForScreen (device, "#dashboardItemProgressPercent \"" + Percent (Steps (1)) + "%\"");
			device.Tap ("rightArrow");

			// the server holds today's steps, the nights with their deep sleep, and the band's workouts
			// (a sleep is kept once it has ended: from yesterday on there is a deep one at any hour; the
			// server keeps an upload's items one by one, so wait for the deep sleep, not the first item)
			string userId = app.UserSession.UserId;
			DailyActivitiesResponse web = null;
			SpinWait.SpinUntil (() => (web = APIRequest.GetDailyActivitiesRequestAsync (app.UserSession.AccessToken, DateTime.Today.AddDays (-1), DateTime.Now.AddHours (1)).Result).sleep.Any (s => s.typeDetails == SleepItem.TYPE_DEEP), 30000);
			long today = new DateTimeOffset (DateTime.Today).ToUnixTimeMilliseconds ();
			Assert.Equal (Steps (0), web.steps.Where (s => s.startTime >= today).Sum (s => s.value));
			Assert.Contains (web.sleep, s => s.typeDetails == SleepItem.TYPE_DEEP);
			int ended = band.Workouts.Count (w => w.Date + w.End <= DateTime.Now);    // (the app keeps a workout once it has ended)
			SpinWait.SpinUntil (() => ServerWorkouts (userId) == ended, 30000);
			Assert.Equal (ended, ServerWorkouts (userId));

			// Stats opens on today's column; the filter regroups it by weeks from today
			device.Menu ("home");
			device.Tap ("Stats");
			StartTests.WaitForScreen (device, "#stats_screen_top_chart_label \"Steps: " + Steps (0).ToString ("N0") + "\"");
			device.Tap ("actionbar_stats_filter_imageview");
			device.Row ("stats_screen_filter_list", 2);
			StartTests.WaitForScreen (device, "\"" + DateTime.Today.Day + "-" + DateTime.Today.AddDays (6).Day + "\\n");
			Assert.Empty (device.UiErrors);
		}

		[Fact]
		public void LogWorkoutOffersTheServersTypesRefusesNoDurationAndUploadsARun ()
		{
			var band = TestApp.LoadBand ();
			band.Workouts.RemoveAll (w => w.DaysAgo == 0);    // no band workout in the half hour the log starts in
			var device = NewUserWithTheLink (band);
			var app = SyncingLayer.Instance;

			device.Tap ("dashboard_screen_progress_bar_steps");
			StartTests.WaitForScreen (device, "#cGoalCenterButtonImage");
			device.Tap ("cGoalCenterButtonImage");
			StartTests.WaitForScreen (device, "#activityType \"Aerobics\"");    // the first of the server's types
			device.Tap ("activityType");
			device.Pick (0, "Running");
			device.Tap ("set");
			device.Tap ("duration");
			device.Pick (1, "0 mins");
			device.Tap ("set");
			device.Menu ("Done");
			Assert.Contains ("toast: \"Please enter how long your workout lasted.\"", device.Screen ());

			device.Tap ("duration");
			device.Pick (1, "20 mins");
			device.Tap ("set");
			device.Menu ("Done");
			Assert.Contains ("toast: \"Workout has been logged\"", device.Screen ());
			var run = app.FitnessBandDataManager.GetWorkoutItems (app.UserSession.UserId, false).Single (w => w.Title == "Running");
			Assert.Equal (20 * 60, run.Duration);
			string userId = app.UserSession.UserId;
			SpinWait.SpinUntil (() => ServerWorkouts (userId, " AND Start = ? AND Duration = ?", run.StartTime * 1000L, 1200000) == 1, 30000);
			Assert.Equal (1, ServerWorkouts (userId, " AND Start = ? AND Duration = ?", run.StartTime * 1000L, 1200000));
			Assert.Empty (device.UiErrors);
		}
	}
}
