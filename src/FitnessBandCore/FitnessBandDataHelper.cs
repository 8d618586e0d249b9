/*
 * Builds the classic band's command packets (layout in FitnessBandConsts) and reads the numbers in
 * its replies: numbers are big-endian, most significant byte first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// Write helpers start from FitnessBandConsts.Packet, which zero-fills the buffer, so any byte
	/// a builder leaves unset goes to the band as 0.
	/// </summary>
	public static class FitnessBandDataHelper
	{
		/// <summary>
		/// Byte positions, not values. They sit after the payload area, which ends at byte 16.
		/// </summary>
		const int LAST_PACKET_INDEX = 17;
		const int PACKET_INDEX = 18;
		/// <summary>
		/// Text starts at byte 2, so 15 characters fill bytes 2 to 16 and never reach the
		/// last-packet flag at byte 17.
		/// </summary>
		const int MESSAGE_CHARS_PER_PACKET = 15;

		public static bool HeadersMatch (byte[] bytes, byte[] header)
		{
			// Compares only the first two bytes, so a reply of any length with the matching header
			// passes. The header argument must itself hold at least two bytes.
			return bytes != null && bytes.Length >= 2 && bytes [0] == header [0] && bytes [1] == header [1];
		}

		/// <summary>
		/// Reads length bytes big-endian. For example, bytes 0x01 0x2C at start give 1 × 256 + 44 =
		/// 300. The caller must keep start + length within the array.
		/// </summary>
		public static int intFromBytes (int start, int length, byte[] bytes)
		{
			int value = 0;
			for (int i = start; i < start + length; i++) {
				value = (value << 8) | bytes [i];
			}
			return value;
		}

		/// <summary>
		/// Writes value big-endian into length bytes, starting from the last byte. Only the low
		/// length bytes are kept: 1700 in two bytes becomes 0x06 0xA4, and 300 in one byte becomes
		/// 0x2C.
		/// </summary>
		static void PutInt (byte[] packet, int start, int length, int value)
		{
			for (int i = start + length - 1; i >= start; i--) {
				packet [i] = (byte)(value & 0xFF);
				value >>= 8;
			}
		}

		/// <summary>
		/// Marks a packet of a multi-packet command with its position. Byte 17 gets 2 only on the
		/// last packet.
		/// </summary>
		static byte[] NumberedPacket (byte command, int index, bool last)
		{
			var packet = FitnessBandConsts.Packet (command);
			packet [LAST_PACKET_INDEX] = (byte)(last ? 2 : 0);
			packet [PACKET_INDEX] = (byte)index;
			return packet;
		}

		/// <summary>
		/// Three packets numbered 0, 1 and 2; only the alerts packet is marked last. They are
		/// expected to reach the band in this order.
		/// </summary>
		public static byte[][] CreateSetWatchPackets (FitnessBandSetting setting)
		{
			var time = NumberedPacket (FitnessBandConsts.WATCH_SETTING, 0, false);
			PutInt (time, 2, 1, setting.YearSince2000);
			PutInt (time, 3, 1, setting.Month);
			PutInt (time, 4, 1, setting.Day);
			PutInt (time, 5, 1, setting.Hour);
			PutInt (time, 6, 1, setting.Minute);
			PutInt (time, 7, 1, setting.Second);
			time [8] = (byte)(setting.IsTwelveHourClock ? 1 : 0);
			time [9] = setting.DisplayTimeout;
			time [10] = (byte)(setting.IsMetricUnits ? 1 : 0);
			time [11] = (byte)(setting.IsMale ? 1 : 0);
			PutInt (time, 12, 1, setting.Age);
			// Height and weight take two bytes each, for values up to 65535. The one-byte fields
			// keep only the low byte.
			PutInt (time, 13, 2, setting.HeightCm);
			PutInt (time, 15, 2, setting.WeightKg);

			var goals = NumberedPacket (FitnessBandConsts.WATCH_SETTING, 1, false);
			// Step and distance goals use three bytes each, for values up to 16777215.
			PutInt (goals, 2, 3, setting.GoalStep);
			PutInt (goals, 5, 3, setting.GoalDistanceMeters);
			PutInt (goals, 8, 2, setting.GoalCaloriesConsumed);
			PutInt (goals, 10, 2, setting.GoalCaloriesBurned);
			PutInt (goals, 12, 1, setting.ToBedHour);
			PutInt (goals, 13, 1, setting.ToBedMinute);
			PutInt (goals, 14, 1, setting.WakeUpHour);
			PutInt (goals, 15, 1, setting.WakeUpMinute);
			PutInt (goals, 16, 1, setting.WakeUpWindow);

			var alerts = NumberedPacket (FitnessBandConsts.WATCH_SETTING, 2, true);
			alerts [2] = (byte)(setting.IsAlarmOn ? 1 : 0);
			alerts [3] = (byte)(setting.IsMotorOn ? 1 : 0);
			alerts [4] = (byte)(setting.IsIdleTimeOn ? 1 : 0);
			PutInt (alerts, 5, 1, setting.IdleTimeHours);
			PutInt (alerts, 6, 1, setting.IdleTimeMinutes);
			alerts [7] = (byte)(setting.IsHourlyAlertOn ? 1 : 0);
			PutInt (alerts, 8, 1, setting.PhoneStartTimeHour);
			PutInt (alerts, 9, 1, setting.PhoneStartTimeMinute);
			PutInt (alerts, 10, 1, setting.PhoneEndTimeHour);
			PutInt (alerts, 11, 1, setting.PhoneEndTimeMinute);
			PutInt (alerts, 12, 1, setting.Location);
			PutInt (alerts, 13, 1, setting.DeviceLanguage);
			alerts [14] = (byte)(setting.IsDateFormatDayMonth ? 1 : 0);
			alerts [15] = (byte)(setting.IsManualSleep ? 1 : 0);

			return new [] { time, goals, alerts };
		}

		public static byte[] CreateInCaloriePacket (int inCalories, int weightKg, int outCalories, int distanceMeters, int steps)
		{
			var packet = FitnessBandConsts.Packet (FitnessBandConsts.SET_IN_CALORIES);
			PutInt (packet, 2, 2, inCalories);
			PutInt (packet, 4, 2, weightKg);
			PutInt (packet, 6, 2, outCalories);
			PutInt (packet, 8, 3, distanceMeters);
			PutInt (packet, 11, 3, steps);
			return packet;
		}

		public static byte[][] CreateMessagePackets (string message)
		{
			// A null message is sent as empty. ASCII encoding replaces any character outside ASCII
			// with '?'.
			var text = Encoding.ASCII.GetBytes (message ?? string.Empty);
			// Ceiling division with a minimum of one packet. A 40-character message gives (40 +
			// 14) / 15 = 3 packets holding 15, 15 and 10 characters. An empty message gives one
			// blank packet, still marked last.
			int count = Math.Max (1, (text.Length + MESSAGE_CHARS_PER_PACKET - 1) / MESSAGE_CHARS_PER_PACKET);
			var packets = new byte[count][];
			for (int i = 0; i < count; i++) {
				packets [i] = NumberedPacket (FitnessBandConsts.PUSH_MESSAGE, i, i == count - 1);
				// Can be zero or negative only for an empty message, which is why the copy is
				// guarded.
				int length = Math.Min (MESSAGE_CHARS_PER_PACKET, text.Length - i * MESSAGE_CHARS_PER_PACKET);
				if (length > 0) {
					Array.Copy (text, i * MESSAGE_CHARS_PER_PACKET, packets [i], 2, length);
				}
			}
			return packets;
		}

		public static byte[] CreateRegulateStridePacket (int walkStrideCm, int runStrideCm)
		{
			var packet = FitnessBandConsts.Packet (FitnessBandConsts.REGULATE_STRIDE);
			PutInt (packet, 2, 2, walkStrideCm);
			PutInt (packet, 4, 2, runStrideCm);
			return packet;
		}

		public static byte[][] CreateSetVibrationPackets ()
		{
			// A single packet numbered 0 and marked last, with 1 in byte 2.
			var packet = NumberedPacket (FitnessBandConsts.SET_VIBRATION, 0, true);
			packet [2] = 1;
			return new [] { packet };
		}

		public static void LogBytesSent (byte[] bytes)
		{
			Logger.L ("Bluetooth", "Sent: " + BitConverter.ToString (bytes));
		}

		/// <summary>
		/// Sets the negative hourly values that a band's counter wrap leaves behind to 0. True when
		/// something was changed.
		/// </summary>
		public static bool CorrectInvalidValues (DailyData dailyData)
		{
			// The null check is done in the query, so hours the band did not send are skipped.
			bool changed = false;
			foreach (var hourly in dailyData.Hourlies.Where (x => x != null)) {
				// If any one of the five counters is negative, all five are clamped to 0 together;
				// other fields of the hour are left as they are.
				if (hourly.Step < 0 || hourly.RunSteps < 0 || hourly.WalkSteps < 0 || hourly.DistanceMeters < 0 || hourly.CaloriesBurned < 0) {
					hourly.Step = Math.Max (0, hourly.Step);
					hourly.RunSteps = Math.Max (0, hourly.RunSteps);
					hourly.WalkSteps = Math.Max (0, hourly.WalkSteps);
					hourly.DistanceMeters = Math.Max (0, hourly.DistanceMeters);
					hourly.CaloriesBurned = Math.Max (0, hourly.CaloriesBurned);
					changed = true;
				}
			}
			return changed;
		}
	}
}
