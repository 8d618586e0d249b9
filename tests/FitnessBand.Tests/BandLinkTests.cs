/*
 * Runs the band link against the simulated band and checks what comes back. BandRecorder is handed
 * to the scanner, the connection and its listener list, and it puts every discovery, link event,
 * reply and error into one queue. Connect scans, takes the first device found, opens a connection
 * and waits for the "ready" event; each test then sends requests and pulls replies by type with
 * Next, comparing them with the data TestApp.LoadBand loaded. SampleBand finds the band file that
 * other test classes copy.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Bluetooth;
using BleConnectionManager;
using Xunit;

namespace FitnessBand.Tests
{
	/// <summary>Records every callback of the band link: the discovered device, link events and replies.</summary>
	public sealed class BandRecorder : IWearableListener, DeviceConnectionCallback, DeviceDiscoveryCallback
	{
		/// <summary>
		/// One queue for every kind of callback keeps their order of arrival. Link events and error
		/// messages go in as strings and replies go in as their own objects, so a test tells them
		/// apart by type.
		/// </summary>
		readonly BlockingCollection<object> got = new BlockingCollection<object> ();

		/// <summary>The next callback's object of type T (others are skipped).</summary>
		public T Next<T> (int millis = 10000) where T : class
		{
			// The deadline is fixed once, so items skipped at the next line use up the same
			// budget: with millis 10000 and 9.9 s gone, the next take waits only 100 ms.
			var until = DateTime.UtcNow.AddMilliseconds (millis);
			// Math.Max keeps the timeout at zero or above once the deadline has passed; a negative
			// value would make TryTake wait forever (-1) or throw.
			while (got.TryTake (out var item, Math.Max (0, (int)(until - DateTime.UtcNow).TotalMilliseconds)))
				if (item is T found)
					return found;
			// Items of other types taken while waiting are dropped, so a later Next cannot see
			// them.
			throw new TimeoutException ("no " + typeof (T).Name);
		}

		/// <summary>
		/// True only when nothing arrives within millis; an item that does arrive is taken and
		/// lost.
		/// </summary>
		public bool Quiet (int millis) { return !got.TryTake (out _, millis); }

		/// <summary>
		/// BlockingCollection lets callbacks on other threads add items while the test thread takes
		/// them.
		/// </summary>
		void Got (object item) { got.Add (item); }

		public void onDeviceDiscovered (BleDevice device) { Got (device); }
		/// <summary>
		/// Scan end, the bare connect, progress and stream bytes record nothing, so only "ready"
		/// tells a test that the link can be used.
		/// </summary>
		public void onScanEnded () { }
		public void OnDeviceConnected (BleDevice device) { }
		public void OnDeviceReadyToCommunicate (BleDevice device) { Got ("ready"); }
		public void OnDeviceDisconnected (BleDevice device) { Got ("disconnected"); }
		/// <summary>
		/// A failure is queued as its message, so Next&lt;string&gt; in Connect returns it in place
		/// of "ready" and the assertion shows the message.
		/// </summary>
		public void OnConnectionFailed (ErrorCode errorCode, string errorMessage) { Got (errorMessage); }
		public void OnIndexReceived (WearableIndex index) { Got (index); }
		public void OnTimeReceived (WearableTime time) { Got (time); }
		public void OnUserReceived (WearableUser user) { Got (user); }
		public void OnGoalReceived (WearableGoal goal) { Got (goal); }
		public void OnSystemReceived (WearableSystem system) { Got (system); }
		public void OnCurrentTotalsReceived (WearableCurrentTotals currentTotals) { Got (currentTotals); }
		public void OnOffsetTotalsReceived (WearableOffsetTotals offsetTotals) { Got (offsetTotals); }
		public void OnVersionReceived (WearableVersion version) { Got (version); }
		public void OnDailyOneDayReceived (WearableDay day) { Got (day); }
		public void OnDailyAllReceived (WearableDailyDays dailyDays) { Got (dailyDays); }
		public void OnHoursReceived (WearableHours hours) { Got (hours); }
		public void OnMessagesReceived (WearableMessages messages) { Got (messages); }
		public void OnSleepsReceived (WearableSleeps sleeps) { Got (sleeps); }
		public void OnWorkoutReceived (WearableWorkout workout) { Got (workout); }
		public void OnPopupReceived (WearablePopup popup) { Got (popup); }
		public void OnBatteryLevelReceived (WearableBatteryLevel batteryLevel) { Got (batteryLevel); }
		public void OnProgressUpdate (int packetNumber, int runningTotal) { }
		public void OnHeartRateReceived (WearableHeartRate heartRate) { Got (heartRate); }
		public void OnWatchCalibrationReceived (WearableWatchCalibrate calibration) { Got (calibration); }
		public void OnError (string error) { Got (error); }
		public void OnEquipmentInfoReceived (EquipmentInfo info) { Got (info); }
		public void OnDebugDataReceived (WearableDebugData data) { Got (data); }
		public void OnAccelerometerStream (byte[] bytes) { }
	}

	public class BandLinkTests
	{
		/// <summary>
		/// Walks up from the test output directory to the folder holding the solution file and
		/// builds the path of the sample band from there.
		/// </summary>
		internal static string SampleBand ()
		{
			var dir = new DirectoryInfo (AppContext.BaseDirectory);
			while (!File.Exists (Path.Combine (dir.FullName, "FitnessBand.sln")))
				dir = dir.Parent;
			return Path.Combine (dir.FullName, "stubs", "bands", "sample-band.json");
		}

		/// <summary>Scans for the band, connects through BleConnection.CreateConnection and waits until it is ready.</summary>
		internal static BleConnectionWearable Connect (BandRecorder recorder)
		{
			TestApp.Init ();
			if (Android.App.Application.Context == null)
				new Android.App.Application ();
			var scanner = new BleScanner ();
			// The whitelist makes the scan report only devices that advertise this service UUID.
			scanner.Whitelist_Add_UUID (Java.Util.UUID.FromString (BleScanner.FIT_PRO_UUID));
			Assert.True (scanner.Scan (5, recorder));
			var device = recorder.Next<BleDevice> ();
			scanner.StopScan ();
			Assert.Equal (BleDeviceType.FitPro, device.DeviceType);
			Assert.Equal ("1A2B", device.pairKey);

			// CreateConnection returns the base type; this test code relies on getting the
			// wearable kind of connection for this device.
			var connection = (BleConnectionWearable)BleConnection.CreateConnection (device, recorder, null, null);
			// The recorder is both the connection callback and a listener, so link events and
			// replies reach the same queue.
			connection.AddListener (recorder);
			connection.Connect ();
			Assert.Equal ("ready", recorder.Next<string> ());
			return connection;
		}

		[Fact]
		public void ReadsTheBandsDataAndSetsItsTimeAndGoal ()
		{
			var band = TestApp.LoadBand ();
			var recorder = new BandRecorder ();
			var connection = Connect (recorder);
			var today = band.Days.Single (d => d.DaysAgo == 0);

			connection.GetVersion ();
			var version = recorder.Next<WearableVersion> ();
			Assert.Equal ("2.3.1", version.act2ReleaseVersion);
			Assert.Equal ("1A2B", version.iconCreatedPairKey);
			Assert.Equal ("1.4", connection.CSEMVersion);
			Assert.False (version.comms.Last ().isSent);

			connection.GetCurrentTotals ();
			var totals = recorder.Next<WearableCurrentTotals> ();
			// Today's current totals are the sum, over every hour the band holds for today, of
			// walk and run steps.
			Assert.Equal (today.Hours.Sum (h => h.WalkSteps + h.RunSteps), totals.stepsTotal);
			Assert.Equal (today.Hours.Sum (h => h.Calories), totals.caloriesBurned);

			// The weekday index (Sunday is 0) picks the day. The next assertions check that the
			// reply is today's record and that it agrees with the totals.
			connection.GetDailyOneDay ((int)DateTime.Today.DayOfWeek);
			var day = recorder.Next<WearableDay> ();
			Assert.Equal (totals.stepsWalk, day.stepsWalk);
			Assert.Equal (DateTime.Today, new DateTime (day.year, day.month, day.day));

			connection.GetSleep ();
			var sleeps = recorder.Next<WearableSleeps> ();
			Assert.Equal (band.Sleeps.Count, sleeps.sleeps.Count);
			Assert.Equal ((int)WearableSleeps.Sleep.SleepStates.Light, sleeps.sleeps [0].sleepState);
			Assert.Equal ((int)WearableSleeps.Sleep.SleepStates.Asleep, sleeps.sleeps [1].sleepState);

			connection.GetHeartRateAll ();
			var heartRate = recorder.Next<WearableHeartRate> ();
			Assert.Equal (4, heartRate.heartRateGroups.Count);
			Assert.Equal (new [] { 72, 75, 81 }, heartRate.heartRateGroups [0].heartRates.Take (3));
			Assert.Equal (HeartRateOpCode.HEART_RATE_FLAT_ACTIVE_MODE_BUFFER, heartRate.heartRateGroups [1].opCode);

			// The number of workout files is known before any are read; each workout then comes
			// back as its own callback, in the band's order.
			Assert.Equal (2, connection.NumWorkoutFiles);
			connection.GetWorkouts ();
			Assert.Equal (4100, recorder.Next<WearableWorkout> ().totalSteps);
			Assert.Equal (1800, recorder.Next<WearableWorkout> ().totalSteps);

			connection.GetBatteryLevel ();
			Assert.Equal (87, recorder.Next<WearableBatteryLevel> ().batteryLevel);

			connection.SetTime (WearableTime.FromDateTime (new DateTime (2026, 3, 4, 5, 6, 7)));
			Assert.Equal (26, recorder.Next<WearableTime> ().year);
			// The band's clock keeps running after it is set, so up to 5 s of drift is allowed.
			Assert.InRange ((band.Clock - new DateTime (2026, 3, 4, 5, 6, 7)).TotalSeconds, 0, 5);

			connection.SetGoal (new WearableGoal { goalSteps = 12345, goalCaloriesBurned = 2100, moveAlertEndHour = 21 });
			Assert.Equal (12345, recorder.Next<WearableGoal> ().goalSteps);
			// The goal must be written into the band's settings, not only echoed in the reply.
			Assert.Equal (12345, band.GoalSettings.Steps);
			Assert.Equal (21, band.GoalSettings.AlertEndHour);
			connection.Disconnect ();
			Assert.Equal ("disconnected", recorder.Next<string> ());
		}

		[Fact]
		public void LongRepliesArriveWholeAndInOrder ()
		{
			var band = TestApp.LoadBand ();
			var recorder = new BandRecorder ();
			var connection = Connect (recorder);

			connection.GetDailyAll ();
			var all = recorder.Next<WearableDailyDays> ();
			// More than six packets shows that the reply came in pieces; the next asserts show it
			// was put back together in date order with each day's run distance.
			Assert.True (connection.NumPacketsReturned > 6);
			Assert.Equal (band.Days.OrderBy (d => d.Date).Select (d => d.Date), all.days.Select (d => new DateTime (d.year, d.month, d.day)));
			Assert.Equal (band.Days.OrderBy (d => d.Date).Select (d => d.Hours.Sum (h => h.RunMeters)), all.days.Select (d => d.distanceMetersRun));

			connection.GetHourForDay ((int)DateTime.Today.DayOfWeek);
			var hours = recorder.Next<WearableHours> ();
			// The reply has one entry for each hour 0 to 23 in order, so an hour's index is its
			// hour of the day.
			Assert.Equal (Enumerable.Range (0, 24), hours.hours.Select (h => h.hourIndicator));
			foreach (var hour in band.Days.Single (d => d.DaysAgo == 0).Hours)
				Assert.Equal (hour.WalkSteps, hours.hours [hour.At].stepsWalk);
			connection.Disconnect ();
		}

		[Fact]
		public void ASilentBandAnswersNothingAndADroppedLinkIsReported ()
		{
			var band = TestApp.LoadBand ();
			var recorder = new BandRecorder ();
			var connection = Connect (recorder);

			band.Silent = true;
			connection.GetVersion ();
			// With the band silent, a full second passes with no callback at all and no packet is
			// counted.
			Assert.True (recorder.Quiet (1000));
			Assert.Equal (0, connection.NumPacketsReturned);

			Thread.Sleep (10000);    // each of the request's two packets goes unacknowledged and times out (5 s); the link then writes again once the band answers
			band.Silent = false;
			connection.GetVersion ();
			// After the wait, the same request is answered normally once the band speaks again.
			Assert.Equal ("2.3.1", recorder.Next<WearableVersion> ().act2ReleaseVersion);

			band.DropLink ();
			Assert.Equal ("disconnected", recorder.Next<string> ());
			// A drop started by the band is reported as "disconnected", and the connection reports
			// that it is no longer connected.
			Assert.False (connection.IsConnected);
		}

		/// <summary>A band that names itself "Classic", with no space in its name, is found and listed by that name, as the device picker shows it.</summary>
		[Fact]
		public void ABandNamedClassicWithoutASpaceIsListedByItsName ()
		{
			var band = TestApp.LoadBand ();
			// The name must be set before the scan, because the discovered device takes its name
			// from the advertisement.
			band.Name = "Classic";
			var recorder = new BandRecorder ();
			var scanner = new BleScanner ();
			scanner.Whitelist_Add_UUID (Java.Util.UUID.FromString (BleScanner.FIT_PRO_UUID));
			Assert.True (scanner.Scan (5, recorder));
			var device = recorder.Next<BleDevice> ();
			scanner.StopScan ();
			Assert.StartsWith ("Classic 1A2B ", device.ToString ());
		}

		[Fact]
		public void AnUnknownDayIsAnError ()
		{
			var band = TestApp.LoadBand ();
			// Only the day three days back is removed, so a request for that weekday has no record
			// to return and comes back as an error string.
			band.Days.RemoveAll (d => d.DaysAgo == 3);
			var recorder = new BandRecorder ();
			var connection = Connect (recorder);

			connection.GetDailyOneDay ((int)DateTime.Today.AddDays (-3).DayOfWeek);
			Assert.Contains ("DAY", recorder.Next<string> ());
			connection.Disconnect ();
		}
	}
}
