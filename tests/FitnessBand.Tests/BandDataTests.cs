// What the band's data rests on: the sleep states as the app stores them, a band day that changes
// between syncs across a restart, and a logged workout and food the web sync gives back.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.Bluetooth;
using bellalio;
using FitnessBandCore;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FitnessBand.Tests
{
	public class BandDataTests
	{
		static void Sync ()
		{
			BandSyncTests.WaitFor ("FINISHED_WEB_SYNC", () => BandSyncTests.WaitFor ("FINISHED_SYNC", () => SyncingLayer.Instance.SyncDeviceData ()));
		}

		[Fact]
		public void TheBandsDeepSleepIsStoredAsDeepAndItsAwakeAsAwake ()
		{
			var band = new BandSyncTests ().SignedInWithSavedBand ();
			var night = DateTime.Today.AddHours (-1);
			band.Sleeps = new[] { (0, "light"), (60, "deep"), (120, "awake"), (135, "light"), (180, "deep"), (210, "awake") }
				.Select (s => new SimulatedBand.Sleep { When = night.AddMinutes (s.Item1), State = s.Item2 }).ToList ();

			Sync ();
			var sleeps = SyncingLayer.Instance.FitnessBandDataManager.GetSleepItems (SyncingLayer.Instance.UserSession.UserId);
			int Minutes (string type) => sleeps.Where (s => s.Type == type).Sum (s => s.EndTime - s.StartTime) / 60;
			Assert.Equal (60 + 30, Minutes (SleepItem.TYPE_DEEP));
			Assert.Equal (60 + 45, Minutes (SleepItem.TYPE_LIGHT));    // the awake quarter after deep sleep is not sleep
		}

		/// <summary>A web-service stand-in of this class's own (stopped by none: the app may still be talking to it).</summary>
		static readonly string Url = TestApp.StartServer (Path.Combine (Path.GetTempPath (), "fenrevio-data-" + Guid.NewGuid ().ToString ("N") + ".db"));

		/// <summary>A new account on the stand-in, signed in through the app once the earlier tests' band and sync are done with.</summary>
		static SimulatedBand SignedUp ()
		{
			var band = TestApp.LoadBand ();
			TestApp.SignOutOnceIdle ();
			CrossPrefs.putString ("api:baseUrl", Url);
			string name = "user" + Guid.NewGuid ().ToString ("N").Substring (0, 8);
			Assert.True (TestApp.Wait<UserRegistrationResponse> (cb => SyncingLayer.Instance.CreateAccount (name, name + "@example.org", "s3cret!", "Al", "User", cb), 30000).success);
			return band;
		}

		/// <summary>Back to the loopback web service once the app is done with the stand-in (no sync, no link, signed out).</summary>
		static void Done (string loopback)
		{
			TestApp.LoadBand ();
			TestApp.SignOutOnceIdle ();
			CrossPrefs.putString ("api:baseUrl", loopback);
		}

		[Fact]
		public void ADayThatChangesOnTheBandBetweenSyncsArrivesAfterARestart ()
		{
			TestApp.Init ();
			string loopback = CrossPrefs.getString ("api:baseUrl");
			try {
				var sample = SignedUp ();
				var layer = SyncingLayer.Instance;
				string file = Path.Combine (Path.GetTempPath (), "band-" + Guid.NewGuid ().ToString ("N") + ".json");
				File.Copy (BandLinkTests.SampleBand (), file);
				var band = SimulatedBand.Load (file, keepState: true);
				CrossPrefs.putString (FitnessBandService.BLUETOOTH_IDENTIFIER, sample.Address);
				CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, "link");
				layer.hasCompletedSetup = true;
				new FitnessBandSyncer (layer.FitnessBandConnection, layer, DateTime.Now).Sync ();    // the first: the initial web sync
				Assert.True (SpinWait.SpinUntil (DailyActivitiesHelper.HasUserSyncedWeb, 30000));
				int TodaysSteps () => layer.FitnessBandDataManager.GetStepItems (layer.UserSession.UserId, DateTimeUtils.BeginningOfDayLocal (DateTime.Today), DateTimeUtils.EndOfDayLocal (DateTime.Today)).Sum (s => s.Steps);
				Sync ();
				// the sync's end: its last act tells the band the day's totals where they differ from the band's (just after
				// midnight they may not: no hour of the day has passed)
				Assert.True (SpinWait.SpinUntil (() => layer.SyncStateManager.SyncState == SyncState.None, 30000));
				int before = TodaysSteps ();

				// the phone restarts while the band records 1500 more steps today
				var changed = JObject.Parse (File.ReadAllText (file));
				var today = (JArray)changed ["days"].Single (d => (int)d ["daysAgo"] == 0) ["hours"];
				today.Add (new JObject { ["at"] = 0, ["walkSteps"] = 1500, ["runSteps"] = 0, ["walkMeters"] = 1100, ["runMeters"] = 0, ["calories"] = 90, ["heartRate"] = 0 });
				File.WriteAllText (file, changed.ToString ());
				TestApp.LoadBand ();
				SimulatedBand.Load (file, keepState: true);
				Sync ();
				Assert.Equal (before + 1500, TodaysSteps ());    // a band that forgot what the app wrote looks reset: the database's numbers would stay
			} finally {
				Done (loopback);
			}
		}

		/// <summary>A workout the user logged from another phone comes down with the web sync.</summary>
		[Fact]
		public void AWorkoutLoggedOnAnotherPhoneComesDownWithTheWebSync ()
		{
			TestApp.Init ();
			string loopback = CrossPrefs.getString ("api:baseUrl");
			var app = SyncingLayer.Instance;
			try {
				SignedUp ();
				ulong start = (ulong)DateTimeOffset.UtcNow.AddHours (-3).ToUnixTimeSeconds () * 1000;
				Assert.True (TestApp.Wait<FenrevioResponse> (cb => new ActivityLogRequest (app.UserSession.AccessToken, null, 1800000, "run", start, start + 1800000, new LogActivityStats ()).Execute (cb), 30000).success);
				string userId = app.UserSession.UserId;
				app.SyncWorkoutsWithWeb ();
				Assert.True (SpinWait.SpinUntil (() => app.FitnessBandDataManager.GetWorkoutItems (userId, false).Any (w => w.StartTime == (int)(start / 1000) && w.Duration == 1800), 30000));
			} finally {
				Done (loopback);
			}
		}

		/// <summary>A logged food keeps its servings and calories through the web sync, also where numbers are written with a decimal comma.</summary>
		[Fact]
		public void ALoggedFoodStaysLoggedAfterTheWebSync ()
		{
			TestApp.Init ();
			string loopback = CrossPrefs.getString ("api:baseUrl");
			var app = SyncingLayer.Instance;
			var culture = CultureInfo.CurrentCulture;
			try {
				SignedUp ();
				CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
				var apple = TestApp.Wait<FoodDetailResponse> (cb => new FoodDetailRequest (app.UserSession.AccessToken, "1001").Execute (cb), 30000);
				var foods = new FoodsToLog ();
				foods.AddFoodToLog (new FoodDetailFormatted (apple));
				foods.FoodItems [0].currentNumOfServings = 1.5f;
				foods.LogFood (BusinessLayer.Instance);
				string userId = app.UserSession.UserId;
				Assert.Equal (78, app.FitnessBandDataManager.GetCalorieConsumedItems (userId, DateTimeUtils.BeginningOfDayLocal (DateTime.Now), DateTimeUtils.EndOfDayLocal (DateTime.Now)).Single ().Calories);    // 52 a serving of 100 g, 1.5 servings
				Assert.True (SpinWait.SpinUntil (() => app.FitnessBandDataManager.GetUnsyncedCalorieConsumeItems (userId).Count == 0, 30000));    // food/log took it

				Assert.True (TestApp.Wait<DailyActivitiesResponse> (cb => app.SyncDataFromWeb (cb, DateTime.Today), 30000).success);
				var food = app.FitnessBandDataManager.GetFoodItems (userId, DateTime.Now).Single ();
				Assert.Equal (("Apple", 1.5f), (food.FoodName, food.Servings));
				var eaten = app.FitnessBandDataManager.GetCalorieConsumedItems (userId, DateTimeUtils.BeginningOfDayLocal (DateTime.Now), DateTimeUtils.EndOfDayLocal (DateTime.Now)).Single ();
				Assert.False (eaten.Deleted);
				Assert.True (eaten.Calories > 0);

				// a food logged while the web is out of reach is sent by the food sync, not marked sent by the day's sync
				Thread.Sleep (1100);
				CrossPrefs.putString ("api:baseUrl", "http://127.0.0.1:9/");
				foods.AddFoodToLog (new FoodDetailFormatted (apple));
				foods.LogFood (BusinessLayer.Instance);
				CrossPrefs.putString ("api:baseUrl", Url);
				bool FoodUnsent () => app.FitnessBandDataManager.GetUnsyncedCalorieConsumeItems (userId).Any (c => app.FitnessBandDataManager.GetFoodItem (c.Id) != null);
				Assert.NotNull (TestApp.Wait<FenrevioResponse> (cb => app.SyncDataToWeb (cb), 30000));
				Assert.True (FoodUnsent ());
				app.SyncLoggedFoodToWeb ();
				Assert.True (SpinWait.SpinUntil (() => !FoodUnsent (), 30000));
			} finally {
				CultureInfo.CurrentCulture = culture;
				Done (loopback);
			}
		}
	}
}
