using System;
using System.Linq;
using System.Threading;
using Android.Bluetooth;
using bellalio;
using FitnessBandCore;
using Xunit;

namespace FitnessBand.Tests
{
	/// <summary>A sync as the app runs it: SyncingLayer finds the saved band, connects and reads it.</summary>
	public class BandSyncTests
	{
		/// <summary>Each test's own user, so that one test's days are not another's.</summary>
		readonly string UserId = "sync-" + Guid.NewGuid ().ToString ("N");

		internal SimulatedBand SignedInWithSavedBand (bool classic = false)
		{
			TestApp.Init ();
			TestApp.Server.Answer = r => (200, r.Url.AbsolutePath.EndsWith ("activities/daily/get") ? "{\"success\":true}" : "{}");    // a new user: no days on the web yet
			if (Android.App.Application.Context == null)
				new Android.App.Application ();
			TestApp.SignOutOnceIdle ();    // no earlier sign-in's chain signs this user out mid-sync
			var band = TestApp.LoadBand ();
			if (classic) {
				band.Model = "classic";
				band.Name = "Vantor Classic";
				band.Address = "F0:0D:1A:2B:00:02";
			}
			var layer = SyncingLayer.Instance;
			layer.UserSession.AccessToken = "token";
			layer.UserSession.UserId = UserId;
			layer.UserSession.User = new UserDetailsResponse.User { UserId = UserId, WeightKg = 75, HeightMeters = 1.75, fitnessBand = new UserDetailsResponse.Fitnessband () };
			layer.FitnessBandDataManager.DeleteUsers ();
			layer.FitnessBandDataManager.SaveUser (layer.UserSession.User);
			layer.hasCompletedSetup = true;
			// the user's first sync only fetches their days from the web service; the band is read from the next sync on
			Assert.False (DailyActivitiesHelper.HasUserSyncedWeb ());
			new FitnessBandSyncer (layer.FitnessBandConnection, layer, DateTime.Now).Sync ();
			Assert.True (SpinWait.SpinUntil (DailyActivitiesHelper.HasUserSyncedWeb, 30000), "no initial web sync");
			CrossPrefs.putString (FitnessBandService.BLUETOOTH_IDENTIFIER, band.Address);
			CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, classic ? "classic" : "link");
			return band;
		}

		public static object WaitFor (string message, Action start, int millis = 60000)
		{
			object got = null;
			var listener = new object ();
			using (var done = new ManualResetEventSlim ()) {
				MessageManager.AddListener (listener, m => { got = m; done.Set (); }, message);
				start ();
				bool arrived = done.Wait (millis);
				MessageManager.RemoveListener (listener, message);
				Assert.True (arrived, "no " + message);
			}
			return got;
		}

		/// <summary>Runs the app's sync to its end: today's past hours of steps and the nights are in the database.</summary>
		void SyncAndCheckTodaysStepsAndSleep (SimulatedBand band)
		{
			var layer = SyncingLayer.Instance;
			WaitFor ("FINISHED_WEB_SYNC", () => WaitFor ("FINISHED_SYNC", () => layer.SyncDeviceData ()));

			var today = band.Days.Single (d => d.DaysAgo == 0);
			var now = DateTimeUtils.UnixTimeNow ();
			var steps = layer.FitnessBandDataManager.GetStepItems (UserId, DateTimeUtils.BeginningOfDayLocal (DateTime.Today), now);
			Assert.Equal (today.Hours.Where (h => h.At < DateTime.Now.Hour).Sum (h => h.WalkSteps + h.RunSteps), steps.Where (s => s.EndTime <= now).Sum (s => s.Steps));
			Assert.NotEmpty (layer.FitnessBandDataManager.GetSleepItems (UserId));
		}

		[Fact]
		public void ASyncStoresTheBandsDaysSleepAndHeartRatesAndSetsItsClockAndUser ()
		{
			var band = SignedInWithSavedBand ();
			var layer = SyncingLayer.Instance;

			SyncAndCheckTodaysStepsAndSleep (band);
			// (the app keeps the readings that have begun: from yesterday on there are some at any hour)
			Assert.NotEmpty (layer.FitnessBandDataManager.GetHeartRateItems (UserId, DateTimeUtils.BeginningOfDayLocal (DateTime.Today.AddDays (-1)), DateTimeUtils.UnixTimeNow ()));
			var goalCaloriesConsumed = layer.GetDeviceGoals ().CaloriesConsumed;
			SpinWait.SpinUntil (() => band.GoalSettings.CaloriesConsumed == goalCaloriesConsumed, 10000);
			Assert.Equal (goalCaloriesConsumed, band.GoalSettings.CaloriesConsumed);
			Assert.Equal (750, band.UserSettings.WeightKgTenths);
			Assert.InRange ((band.Clock - DateTime.Now).TotalSeconds, -5, 5);
		}

		[Fact]
		public void AClassicBandsSyncStoresItsDaysSleepAndRuns ()
		{
			var band = SignedInWithSavedBand (classic: true);

			SyncAndCheckTodaysStepsAndSleep (band);
			Assert.NotEmpty (SyncingLayer.Instance.FitnessBandDataManager.GetWorkoutItems (UserId, false));
		}

		/// <summary>A classic band given its settings (as its set-up ends) gets the stride of the user's height; Calibrate shows it, and saving it is taken.</summary>
		[Fact]
		public void AClassicBandGetsTheUsersStrideAndCalibrateShowsAndSavesIt ()
		{
			SignedInWithSavedBand (classic: true);
			WaitFor ("BLE_DEVICE_CONNECTED", () => SyncingLayer.Instance.FitnessBandConnection.AutoConnect ());
			WaitFor ("BAND_CALIBRATION_DATA", () => BusinessLayer.Instance.SetFitnessBandWatchSetting ());
			var calibrate = new StrideCalculationListProvider (BusinessLayer.Instance);
			Assert.Equal ("WALKING - current stride: 28 in", calibrate.GetSectionHeaderText (StrideCalculationListProvider.WalkStrideSection));    // 1.75 m tall
			Assert.True (calibrate.SaveCalibrationAsync ().Result);
		}

		[Fact]
		public void ABandThatDropsTheLinkMidSyncEndsTheSync ()
		{
			var band = SignedInWithSavedBand ();
			var layer = SyncingLayer.Instance;
			var owner = new object ();
			MessageManager.AddListener (owner, m => band.DropLink (), "STARTED_SYNCING_DAILY_DATA");
			try {
				WaitFor ("FINISHED_SYNC", () => WaitFor ("BLE_DEVICE_DISCONNECTED", () => layer.SyncDeviceData ()));
			} finally {
				MessageManager.RemoveListener (owner, "STARTED_SYNCING_DAILY_DATA");
			}
			Assert.False (layer.FitnessBandConnection.IsConnected ());
		}

		[Fact]
		public void ARequestTheBandNeverAnswersTimesOutAndCancelsTheSync ()
		{
			var band = SignedInWithSavedBand ();
			var layer = SyncingLayer.Instance;
			layer.UserSession.AccessToken = "";
			WaitFor ("BLE_DEVICE_CONNECTED", () => layer.FitnessBandConnection.AutoConnect ());
			layer.UserSession.AccessToken = "token";
			using (var answered = new ManualResetEventSlim ()) {    // what the new link queued first is done once a request is answered
				layer.FitnessBandConnection.RequestCurrentCalorieData ((caloriesIn, caloriesOut, distance, steps, bpm) => answered.Set (), null, false, false);
				Assert.True (answered.Wait (60000));
			}
			band.Silent = true;
			var syncer = new FitnessBandSyncer (layer.FitnessBandConnection, layer, DateTime.Now);
			using (var ended = new ManualResetEventSlim ()) {
				layer.FitnessBandConnection.RequestCurrentCalorieData ((caloriesIn, caloriesOut, distance, steps, bpm) => { }, ended.Set, false, false, syncer);
				Assert.True (ended.Wait (60000));
			}
			Assert.True (syncer.IsSyncCancelled);
		}

		[Fact]
		public void ADayWithABadYearOrAMissingHourIsNotValid ()
		{
			var day = new DailyData { Year = 26, Month = 12, Day = 1 };
			for (int i = 0; i < 24; i++)
				day.Hourlies [i] = new DailyData.HourlyData { Hour = i };
			Assert.True (day.IsValid);
			day.Year = 39;
			Assert.False (day.IsValid);
			day.Year = 26;
			day.Hourlies [5] = null;
			Assert.False (day.IsValid);
		}
	}
}
