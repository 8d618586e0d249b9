// The treadmill console and the app's Bluetooth self-tests: the mock treadmill's workout, the self-tests (BleTests) against the simulated band, ConsoleMessages' reply decoding.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Bluetooth;
using BleConnectionManager;
using Xunit;

namespace FitnessBand.Tests
{
	/// <summary>What the app's self-tests report (BleTests.testListener), in order.</summary>
	sealed class SelfTestReports : BleTests.IBleTestListener
	{
		/// <summary>
		/// Each report keeps its text and, when the overload carries one, its data object. The
		/// shorter overloads store null, and the suite treats null as a failed step.
		/// </summary>
		readonly BlockingCollection<(string text, WearableBaseData data)> got = new BlockingCollection<(string, WearableBaseData)> ();

		/// <summary>The reports of one self-test: up to the one <paramref name="last"/> accepts, or until none came for a while.</summary>
		public List<(string text, WearableBaseData data)> Of (Action test, Func<(string text, WearableBaseData data), bool> last = null)
		{
			test ();
			var reports = new List<(string, WearableBaseData)> ();
			// The first report, and every report when last is given, may take up to 30 s. Without
			// last, later reports need to come within 400 ms, so a test ends at its first quiet
			// gap.
			while (got.TryTake (out var report, reports.Count == 0 || last != null ? 30000 : 400)) {
				reports.Add (report);
				// The report that last accepts is kept, and any report after it stays queued for
				// the next call.
				if (last != null && last (report))
					break;
			}
			return reports;
		}

		public void HandleResponse (string output) { got.Add ((output, null)); }
		public void HandleResponse (string output, double delay, int numPacketsSent, int numPacketsReturned) { got.Add ((output, null)); }
		public void HandleResponse (string output, double delay, int numPacketsSent, int numPacketsReturned, WearableBaseData dataObj) { got.Add ((output, dataObj)); }
		public int StreamPackets;
		/// <summary>
		/// Interlocked keeps the count right when stream callbacks come on another thread.
		/// </summary>
		public void OnAccelerometerStream (byte[] bytes) { Interlocked.Increment (ref StreamPackets); }
		public void OnProgessUpdate (int packet, int runningTotal) { }
	}

	public class ConsoleTests
	{
		sealed class Values : IConsoleCallback
		{
			public Dictionary<ConsoleField, object> Last;
			/// <summary>
			/// The dictionary is copied, so later changes made by the console do not alter the
			/// values a test already holds.
			/// </summary>
			public void OnInfoReceived (Dictionary<ConsoleField, object> info) { Last = new Dictionary<ConsoleField, object> (info); }
			public void OnBasicInfoReceived (EquipmentBasicInfo info) { }
			public void OnConsoleInfoReceived (ConsoleInfo info) { }
		}

		[Fact]
		public void TheMockTreadmillsWarmUpRunningAndCoolDownAddTimeDistanceAndCaloriesUntilTheResult ()
		{
			var connection = (BleConnectionWearable)BleConnection.CreateConnection (new BleDeviceMockConsole (BleDeviceType.FitPro), null, null, null);
			IConsole console = null;
			connection.GetConsole (c => console = c);
			// This assertion needs GetConsole to have called back by the time it returns.
			Assert.IsType<MockTreadmillConsole> (console);
			var values = new Values ();
			console.AddConsoleCallback (values);
			console.SetValue (ConsoleField.WarmupTimeout, 0);
			console.SetValue (ConsoleField.CooldownTimeout, 0);
			console.SetValue (ConsoleField.WeightKg, 80d);
			console.SetKph (7.2);

			// Warm-up turns into running after its timeout (a second), cool-down into the result.
			console.SetValue (ConsoleField.SystemMode, ConsoleSystemMode.WarmUp);
			// One second of warm-up leaves about 2.5 s of running, so the running time is checked
			// between 1 and 3.
			Thread.Sleep (3500);
			console.SetValue (ConsoleField.SystemMode, ConsoleSystemMode.CoolDown);
			Thread.Sleep (2500);
			// values.Last is read right away, so GetValues must deliver its callback before it
			// returns.
			console.GetValues ();
			var v = values.Last;
			Assert.Equal (ConsoleSystemMode.Result, v [ConsoleField.SystemMode]);
			Assert.Equal (1, v [ConsoleField.WarmupTime]);
			Assert.InRange ((int)v [ConsoleField.RunningTime], 1, 3);
			Assert.Equal (1, v [ConsoleField.CooldownTime]);
			// 7.2 kph is 2 m/s; running at 0% grade burns (0.2 * 2 + 0.0583333) * 80 kg / 1000 * 5 kcal a second.
			Assert.Equal (2.0, (double)v [ConsoleField.WarmupDistance], 6);
			// Distance grows by 2 m each running second: 2 s of running gives 4.0 m.
			Assert.Equal (2.0 * (int)v [ConsoleField.RunningTime], (double)v [ConsoleField.Distance], 6);
			// 0.4583333 × 0.4 is about 0.1833 kcal a second, so 2 s of running gives about 0.3667.
			Assert.Equal (0.4583333 * 0.4 * (int)v [ConsoleField.RunningTime], (double)v [ConsoleField.Calories], 6);
			// Cool-down lasted one second, so it adds exactly one second's calories.
			Assert.Equal (0.4583333 * 0.4, (double)v [ConsoleField.CooldownCalories], 6);

			// The result stops the clock.
			Thread.Sleep (1200);
			console.GetValues ();
			// Once the result is reached, running and cool-down times stay where they were.
			Assert.Equal (v [ConsoleField.RunningTime], values.Last [ConsoleField.RunningTime]);
			Assert.Equal (v [ConsoleField.CooldownTime], values.Last [ConsoleField.CooldownTime]);
		}

		[Fact]
		public void TheAppsBleSelfTestsPassAgainstTheSimulatedInsoleAndItsTreadmill ()
		{
			var band = TestApp.LoadBand ();
			// The treadmill and insole are added to the simulated band before the scan; the cast
			// at the connection relies on CreateConnection then giving the shoe kind.
			band.Treadmill = new SimulatedBand.TreadmillConsole ();
			band.Insole = new SimulatedBand.Shoe ();
			if (Android.App.Application.Context == null)
				new Android.App.Application ();
			var recorder = new BandRecorder ();
			var scanner = new BleScanner ();
			scanner.Whitelist_Add_UUID (Java.Util.UUID.FromString (BleScanner.FIT_PRO_UUID));
			Assert.True (scanner.Scan (5, recorder));
			var device = recorder.Next<BleDevice> ();
			scanner.StopScan ();
			var connection = (BleConnectionShoe)BleConnection.CreateConnection (device, recorder, null, null);
			connection.Connect ();
			Assert.Equal ("ready", recorder.Next<string> ());
			var reports = new SelfTestReports ();
			// testListener is static, so every self-test reports to this one collector.
			BleTests.testListener = reports;

			Assert.Equal (26, BleTests.tests.Length);
			foreach (var test in BleTests.tests) {
				// The time stress test sends several reports and ends at the one with its results;
				// the other tests end at a 400 ms gap.
				var got = test.name == "Time Stress Test"
					? reports.Of (() => test.testMethod (connection), r => r.data is TimeStressTestResults)
					: reports.Of (() => test.testMethod (connection));
				// The test's report texts are joined into the message, so a failure shows what the
				// self-test said.
				Assert.True (got.Count > 0 && got.All (r => r.data != null), test.name + ": " + string.Join (" / ", got.Select (r => r.text)));
				if (test.name == "Time Stress Test") {
					var times = (TimeStressTestResults)got.Last ().data;
					Assert.Equal (100, times.NumberOfGetTimes);
					Assert.Empty (times.Notes);
					// It stays a listener of the band for 50 ms after its report.
					Thread.Sleep (200);
				}
			}
			// Reading the goal gives a single report whose step goal matches the band's settings.
			Assert.Equal (band.GoalSettings.Steps, ((WearableGoal)reports.Of (() => BleTests.TestReadGoal (connection)).Single ().data).goalSteps);

			var equipment = reports.Of (() => BleTests.EquipmentBasicInfoStressTest (connection), r => r.data is EquipmentBasicInfoStressTestResults);
			var results = (EquipmentBasicInfoStressTestResults)equipment.Last ().data;
			Assert.Equal (100, results.NumberOfGetTimes);
			Assert.Empty (results.Notes);

			// The write test ends at its results header, and writing to the treadmill also unlocks
			// it.
			var writeRead = reports.Of (() => BleTests.ConsoleWriteTest (connection), r => r.text.StartsWith ("### WRITE/READ TEST RESULTS"));
			Assert.Contains ("Number of writes: 40", writeRead.Last ().text);
			Assert.Contains ("Number of failures: 0", writeRead.Last ().text);
			Assert.True (band.Treadmill.Unlocked);

			// The shoe's streams, one kind at a time (each report is the packet's PrettyString).
			Assert.Contains ("X1:   100, Y1:    50, Z1:  1000", reports.Of (() => BleTests.EnableAccelerometerStreaming (connection), r => r.text.StartsWith ("###ShoeAccelerometer")).Last ().text);
			// The accelerometer stream must have reached OnAccelerometerStream as well as
			// producing its text report.
			Assert.True (reports.StreamPackets > 0);
			Assert.Contains ("GroundContactTime: 250", reports.Of (() => BleTests.EnableSingleShoeStreaming (connection), r => r.text.StartsWith ("###ShoeSingleProcessedData")).Last ().text);
			Assert.Contains ("LeftFootContactTime : 255", reports.Of (() => BleTests.EnableShoePair1Streaming (connection), r => r.text.StartsWith ("###ShoePairedShoePt1")).Last ().text);
			Assert.Contains ("ForwardDistance: 1200", reports.Of (() => BleTests.EnableShoePair2Streaming (connection), r => r.text.StartsWith ("###ShoePairedShoePt2")).Last ().text);
			// Accelerometer streaming is turned off before the link is closed.
			BleTests.DisableAccelerometerStreaming (connection);
			connection.Disconnect ();
		}

		[Fact]
		public void AConsoleReplyIsReadAfterItsHeaderInTheOrderAskedUntilItRunsShort ()
		{
			// [device, length, command, status 0x02], kph 8.50 (u16 x100), grade -2.00 (s16 x100), checksum.
			byte[] reply = { 4, 9, 0x02, 0x02, 0x52, 0x03, 0x38, 0xFF, 0x9D };
			// Fields are read in the order asked. The reply holds bytes for only the first two, so
			// MaxKph is left out of the dictionary and no error is raised.
			var values = ConsoleMessages.DecodeBytesFromBle (new [] { ConsoleMessages.Kph, ConsoleMessages.Grade, ConsoleMessages.MaxKph }, reply);
			Assert.Equal (8.5, values [ConsoleField.Kph]);
			Assert.Equal (-2.0, values [ConsoleField.Grade]);
			Assert.False (values.ContainsKey (ConsoleField.MaxKph));

			// Writing kph 8.5 and a field the app may not write (left out), reading grade.
			byte[] request = ConsoleMessages.GetBytesForBle (new [] { ConsoleMessages.Grade }, new [] { Tuple.Create (ConsoleMessages.Kph, (object)8.5), Tuple.Create (ConsoleMessages.MaxKph, (object)20.0) });
			Assert.Equal (new byte[] { 4, 10, 0x02, 1, (byte)ConsoleField.Kph, 0x52, 0x03, 1, (byte)ConsoleField.Grade, 0x68 }, request);
		}
	}
}
