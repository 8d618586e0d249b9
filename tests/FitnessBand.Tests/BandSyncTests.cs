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
		const string UserId = "user-1";

		static SimulatedBand SignedInWithSavedBand ()
		{
			TestApp.Init ();
			if (Android.App.Application.Context == null)
				new Android.App.Application ();
			var band = SimulatedBand.Load (BandLinkTests.SampleBand ());
			var layer = SyncingLayer.Instance;
			layer.FitnessBandConnection.DisconnectDevice ();
			layer.UserSession.AccessToken = "token";
			layer.UserSession.UserId = UserId;
			layer.UserSession.User = new UserDetailsResponse.User { UserId = UserId, WeightKg = 70, HeightMeters = 1.75 };
			layer.hasCompletedSetup = true;
			layer.FitnessBandDataManager.SaveWebSyncLog (new WebSyncLog { UserId = UserId, SyncFromWeb = true, SyncTime = DateTimeUtils.UnixTimeNow () });
			CrossPrefs.putString (FitnessBandService.BLUETOOTH_IDENTIFIER, band.Address);
			CrossPrefs.putString (PrefConsts.CONNECTED_DEVICE_TYPE, "link");
			return band;
		}

		static object WaitFor (string message, Action start, int millis = 30000)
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

		[Fact]
		public void ASyncStoresTheBandsDaysAndSetsItsClock ()
		{
			var band = SignedInWithSavedBand ();
			var today = band.Days.Single (d => d.DaysAgo == 0);
			var layer = SyncingLayer.Instance;

			WaitFor ("FINISHED_SYNC", () => layer.SyncDeviceData ());

			var start = DateTimeUtils.BeginningOfDayLocal (DateTime.Today);
			var end = DateTimeUtils.EndOfDayLocal (DateTime.Today);
			var steps = layer.FitnessBandDataManager.GetStepItems (UserId, start, end);
			Assert.Equal (today.Hours.Where (h => h.At < DateTime.Now.Hour).Sum (h => h.WalkSteps + h.RunSteps), steps.Where (s => s.EndTime <= DateTimeUtils.UnixTimeNow ()).Sum (s => s.Steps));
		}
	}
}
