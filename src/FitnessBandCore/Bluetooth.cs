/*
 * What the classic band sends, read for a BluetoothTranslationClient: Bluetooth.TranslateBluetoothData
 * takes each notified packet with the UUID it came from. The standard characteristics are read as
 * the Bluetooth SIG defines them (battery 0x2A19, the Running Speed and Cadence service's feature
 * bits 0x2A54, sensor location 0x2A5D and measurement 0x2A53, little-endian). The classic transfer
 * packets (FitnessBandConsts' header, big-endian numbers) are:
 *   LINK_COMMAND    model ASCII 2-7, version 8, customer 9, product 10, date ASCII 11-16, serial 17-19
 *   REGULATE_STRIDE walk stride cm 2(2), run stride cm 4(2)
 *   GET_IN_CALORIES in-calories 2(2), out-calories 6(2), distance 8(3), steps 11(3)
 *   DAILY_DATA      year since 2000 2, month 3, day 4, steps 5(3), distance 8(3), calories out 11(2),
 *                   calories in 13(2), run steps 15(3); the day's 24 HOURLY_DATA packets follow
 *                   (the answer to GET_DAILY_DATA)
 *   HOURLY_DATA     year 2, month 3, day 4, hour 5, steps 6(2), run steps 8(2), distance 10(2),
 *                   run distance 12(2), calories 14(2), heart rate 16; the day is whole after hour 23
 *   SLEEP_DATA      start year month day hour minute 2-6, end 7-11, number of 5-minute types 12(2);
 *                   SLEEP_TYPES packets follow: count 2, then the types (0 deep, 1 light, 2 awake)
 *   RUN_DATA        start year month day hour minute 2-6, minutes 7(2), steps 9(3), distance 12(3),
 *                   calories 15(2)
 */
using System;
using System.Linq;
using System.Text;
using FitnessBandCore;

namespace Bluetooth
{
	public class RscFeatures
	{
		public RscFeatures (byte[] bytes)
		{
			int flags = bytes [0] | (bytes.Length > 1 ? bytes [1] << 8 : 0);
			StrideLengthSupported = (flags & 0x01) != 0;
			TotalDistanceSupported = (flags & 0x02) != 0;
			WalkRunStatusSupported = (flags & 0x04) != 0;
		}

		public bool StrideLengthSupported { get; private set; }
		public bool TotalDistanceSupported { get; private set; }
		public bool WalkRunStatusSupported { get; private set; }
	}

	public class SensorLocation
	{
		public SensorLocation (byte[] bytes)
		{
			Location = bytes [0];
		}

		public int Location { get; private set; }
	}

	public class RscMeasurement
	{
		public RscMeasurement (byte[] bytes)
		{
			byte flags = bytes [0];
			StrideLengthPresent = (flags & 0x01) != 0;
			TotalDistancePresent = (flags & 0x02) != 0;
			WalkRunStatus = (flags & 0x04) != 0 ? "Running" : "Walking";
			Speed = BitConverter.ToUInt16 (bytes, 1) / 256.0;
			Cadence = bytes [3];
			int index = 4;
			if (StrideLengthPresent) {
				StrideLength = BitConverter.ToUInt16 (bytes, index);
				index += 2;
			}
			if (TotalDistancePresent) {
				TotalDistance = BitConverter.ToUInt32 (bytes, index);
			}
		}

		public bool StrideLengthPresent { get; private set; }
		public bool TotalDistancePresent { get; private set; }
		public string WalkRunStatus { get; private set; }
		/// <summary>Metres per second.</summary>
		public double Speed { get; private set; }
		/// <summary>Steps per minute.</summary>
		public int Cadence { get; private set; }
		/// <summary>Centimetres.</summary>
		public int StrideLength { get; private set; }
		/// <summary>Decimetres.</summary>
		public long TotalDistance { get; private set; }
	}

	public static class Bluetooth
	{
		const string CHAR_BATTERY_LEVEL = "00002a19-0000-1000-8000-00805f9b34fb";
		const string CHAR_RSC_FEATURE = "00002a54-0000-1000-8000-00805f9b34fb";
		const string CHAR_SENSOR_LOCATION = "00002a5d-0000-1000-8000-00805f9b34fb";

		static DailyData day;
		static SleepData sleep;
		static int sleepTypesExpected;

		public static void TranslateBluetoothData (string uuid, byte[] bytes, BluetoothTranslationClient client)
		{
			switch (uuid.ToLowerInvariant ()) {
			case CHAR_BATTERY_LEVEL:
				client.NotifyBatteryLevel (bytes [0]);
				return;
			case CHAR_RSC_FEATURE:
				client.NotifyRscFeatures (new RscFeatures (bytes));
				return;
			case CHAR_SENSOR_LOCATION:
				client.NotifySensorLocation (new SensorLocation (bytes));
				return;
			}
			if (uuid.Equals (Uuids.CHAR_RSC_MEASUREMENT, StringComparison.OrdinalIgnoreCase)) {
				client.NotifyRscMeasurement (new RscMeasurement (bytes));
				return;
			}
			if (bytes.Length < FitnessBandConsts.PACKET_SIZE) {
				return;
			}
			switch (bytes [1]) {
			case FitnessBandConsts.LINK_COMMAND:
				client.NotifyLinkCommand (Ascii (bytes, 2, 6), bytes [8], bytes [9], bytes [10], Ascii (bytes, 11, 6), BitConverter.ToString (bytes, 17, 3).Replace ("-", ""));
				break;
			case FitnessBandConsts.REGULATE_STRIDE:
				client.NotifyNewCalibration (Int (bytes, 2, 2), Int (bytes, 4, 2));
				break;
			case FitnessBandConsts.GET_IN_CALORIES:
				client.NotifyNewCurrentCalorieData (Int (bytes, 2, 2), Int (bytes, 6, 2), Int (bytes, 8, 3), Int (bytes, 11, 3), 0);
				break;
			case FitnessBandConsts.DAILY_DATA:
				day = new DailyData {
					Year = bytes [2], Month = bytes [3], Day = bytes [4],
					Step = Int (bytes, 5, 3), Distance = Int (bytes, 8, 3), CaloriesBurned = Int (bytes, 11, 2), CaloriesConsumed = Int (bytes, 13, 2),
					RunStep = Int (bytes, 15, 3)
				};
				day.WalkStep = day.Step - day.RunStep;
				client.NotifyNewDailyDataPacket ();
				break;
			case FitnessBandConsts.HOURLY_DATA:
				TranslateHour (bytes, client);
				break;
			case FitnessBandConsts.SLEEP_DATA:
				sleep = new SleepData {
					StartYear = bytes [2], StartMonth = bytes [3], StartDay = bytes [4], StartHour = bytes [5], StartMinute = bytes [6],
					EndYear = bytes [7], EndMonth = bytes [8], EndDay = bytes [9], EndHour = bytes [10], EndMinute = bytes [11]
				};
				sleepTypesExpected = Int (bytes, 12, 2);
				client.NotifyNewSleepDataPacket ();
				break;
			case FitnessBandConsts.SLEEP_TYPES:
				TranslateSleepTypes (bytes, client);
				break;
			case FitnessBandConsts.RUN_DATA:
				TranslateRun (bytes, client);
				break;
			}
		}

		static void TranslateHour (byte[] bytes, BluetoothTranslationClient client)
		{
			int hour = bytes [5];
			if (day == null || day.Year != bytes [2] || day.Month != bytes [3] || day.Day != bytes [4] || hour > 23) {
				return;
			}
			int steps = Int (bytes, 6, 2), runSteps = Int (bytes, 8, 2), meters = Int (bytes, 10, 2), runMeters = Int (bytes, 12, 2);
			day.Hourlies [hour] = new DailyData.HourlyData {
				Hour = hour, Step = steps, RunSteps = runSteps, WalkSteps = steps - runSteps,
				DistanceMeters = meters, DistanceMetersRan = runMeters, DistanceMetersWalked = meters - runMeters,
				CaloriesBurned = Int (bytes, 14, 2), HeartRateBpm = bytes [16]
			};
			client.NotifyNewDailyDataPacket ();
			if (hour == 23) {
				day.DistanceRan = day.Hourlies.Where (x => x != null).Sum (x => x.DistanceMetersRan);
				day.DistanceWalked = day.Distance - day.DistanceRan;
				client.NotifyNewDailyData (day);
				day = null;
			}
		}

		static void TranslateSleepTypes (byte[] bytes, BluetoothTranslationClient client)
		{
			if (sleep == null) {
				return;
			}
			sleep.SleepTypesPer5Mins.AddRange (bytes.Skip (3).Take (Math.Min ((int)bytes [2], FitnessBandConsts.PACKET_SIZE - 3)).Select (x => (int)x));
			client.NotifyNewSleepDataPacket ();
			if (sleep.SleepTypesPer5Mins.Count < sleepTypesExpected) {
				return;
			}
			if (sleep.IsValid) {
				client.NotifyNewSleepData (sleep);
			} else {
				client.NotifyBadSleepData ();
			}
			sleep = null;
		}

		static void TranslateRun (byte[] bytes, BluetoothTranslationClient client)
		{
			var start = new DateTime (2000 + bytes [2], bytes [3], bytes [4], bytes [5], bytes [6], 0);
			var minutes = Int (bytes, 7, 2);
			var end = start.AddMinutes (minutes);
			var run = new RunData {
				StartYear = start.Year - 2000, StartMonth = start.Month, StartDay = start.Day, StartHour = start.Hour, StartMinute = start.Minute,
				EndYear = end.Year - 2000, EndMonth = end.Month, EndDay = end.Day, EndHour = end.Hour, EndMinute = end.Minute,
				ExerciseTimeHours = minutes / 60, ExerciseTimeMinutes = minutes % 60,
				Steps = Int (bytes, 9, 3), DistanceMeters = Int (bytes, 12, 3), CaloriesBurned = Int (bytes, 15, 2)
			};
			client.NotifyNewRunDataPacket ();
			if (run.IsValid) {
				client.NotifyNewRunData (run);
			} else {
				client.NotifyBadRunData ();
			}
		}

		static int Int (byte[] bytes, int start, int length)
		{
			return FitnessBandDataHelper.intFromBytes (start, length, bytes);
		}

		static string Ascii (byte[] bytes, int start, int length)
		{
			return Encoding.ASCII.GetString (bytes, start, length).TrimEnd ('\0');
		}
	}
}
