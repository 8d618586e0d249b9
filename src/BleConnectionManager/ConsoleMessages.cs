/*
 * The treadmill console's messages: the builders of the requests RealConsole sends, the decoder of
 * the fields in a reply, and the table of the console's fields (Commands: one ConsoleFieldCommand each, with
 * its bytes). The messages travel through the band (BleConnectionWearable, op 0x04).
 *
 * Every message, request or reply: [device id, length, command, ..., checksum]
 *   device id  the equipment addressed (ConsoleEquipment.Current); a reply gives the console's own
 *   length     bytes in the whole message, the checksum included
 *   checksum   the low byte of the sum of every byte before it
 * A reply is [device id, length, command (the request's), status, payload, checksum]: status 0x02
 * done, 0x03 failed (unknown command, bad message, a field command while locked; no payload).
 * Numbers are little-endian.
 *
 * Commands: request payload; reply payload.
 *   0x02 fields        write count, per write: field number, value; read count, field numbers;
 *                      the values of the read fields, in the order asked
 *   0x80 fields supported   -; software version, hardware version, serial u32, manufacturer u16,
 *                      bitmap length, bitmap (bit n%8 of byte n/8: field n is supported)
 *   0x81 machine info  -; hardware comm version u16, min protocol version, model u32, part u32,
 *                      firmware version u16 (x1000), beta build, manufacturer u16, serial u32,
 *                      USB vendor u16, has club unit, is club unit, public id (2 bytes),
 *                      MCU name (length, ASCII), name (length, ASCII)
 *   0x82 sub-devices   -; count, device ids
 *   0x84 version       -; master library version, build u16
 *   0x88 commands supported   -; the command numbers
 *   0x90 verification  serial u32, part u32, model u32, master library version; -
 *                      (the console takes field commands once these are its own)
 *   0x92 (146) limits  -; count, per limit from the lowest grade: grade s8 (%), max kph x10 (0: none)
 *
 * Fields (number = ConsoleField; w: the app may write it):
 *   Kph (w), MaxKph                          u16 kph x100
 *   Grade (w), AvgGrade, MaxGrade, MinGrade  s16 % x100
 *   Resistance (w), MaxResistance            u8 level
 *   Distance, WarmupDistance, CooldownDistance        u32 meters
 *   RunningTime, WarmupTime, CooldownTime             u32 seconds
 *   WarmupTimeout (w), CooldownTimeout (w)            u16 seconds
 *   Calories, WarmupCalories, CooldownCalories        u16 kcal
 *   VerticalMetersGain, VerticalMetersNet             s32 meters x10
 *   SystemMode (w)   ConsoleSystemMode
 *   Pulse            source (ConsolePulseSource), bpm, average bpm, readings count
 *   SystemUnits (w)  0 metric, 1 imperial;   Gender (w)  0 female, 1 male
 *   WeightKg (w)     u16 kg x10
 * Decoded, measures are doubles, seconds and the unit/gender bytes ints, the mode a ConsoleSystemMode and
 * the pulse a ConsolePulse.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BleConnectionManager
{
	public static class ConsoleMessages
	{
		const byte CMD_FIELDS = 0x02;
		const byte CMD_SUPPORTED_FIELDS = 0x80;
		const byte CMD_MACHINE_INFO = 0x81;
		const byte CMD_SUB_DEVICES = 0x82;
		const byte CMD_VERSION_INFO = 0x84;
		const byte CMD_SUPPORTED_COMMANDS = 0x88;
		const byte CMD_VERIFICATION = 0x90;
		const byte CMD_MACHINE_LIMITS = 0x92;
		const int REPLY_HEADER_SIZE = 4;

		/// <summary>
		/// Every field, by its number. Each ConsoleFieldCommand adds itself when made, so this comes first.
		/// </summary>
		public static readonly Dictionary<ConsoleField, ConsoleFieldCommand> Commands = new Dictionary<ConsoleField, ConsoleFieldCommand>();

		public static readonly ConsoleFieldCommand Kph = new ConsoleFieldCommand(ConsoleField.Kph, true, 2, Number(2, 100, false), Bytes(2, 100));
		public static readonly ConsoleFieldCommand Grade = new ConsoleFieldCommand(ConsoleField.Grade, true, 2, Number(2, 100, true), Bytes(2, 100));
		public static readonly ConsoleFieldCommand Resistance = new ConsoleFieldCommand(ConsoleField.Resistance, true, 1, Number(1, 1, false), Bytes(1, 1));
		public static readonly ConsoleFieldCommand MaxKph = new ConsoleFieldCommand(ConsoleField.MaxKph, false, 2, Number(2, 100, false));
		public static readonly ConsoleFieldCommand MaxGrade = new ConsoleFieldCommand(ConsoleField.MaxGrade, false, 2, Number(2, 100, true));
		public static readonly ConsoleFieldCommand MinGrade = new ConsoleFieldCommand(ConsoleField.MinGrade, false, 2, Number(2, 100, true));
		public static readonly ConsoleFieldCommand MaxResistance = new ConsoleFieldCommand(ConsoleField.MaxResistance, false, 1, Number(1, 1, false));
		static readonly ConsoleFieldCommand AvgGrade = new ConsoleFieldCommand(ConsoleField.AvgGrade, false, 2, Number(2, 100, true));
		static readonly ConsoleFieldCommand Distance = new ConsoleFieldCommand(ConsoleField.Distance, false, 4, Number(4, 1, false));
		static readonly ConsoleFieldCommand WarmupDistance = new ConsoleFieldCommand(ConsoleField.WarmupDistance, false, 4, Number(4, 1, false));
		static readonly ConsoleFieldCommand CooldownDistance = new ConsoleFieldCommand(ConsoleField.CooldownDistance, false, 4, Number(4, 1, false));
		static readonly ConsoleFieldCommand RunningTime = new ConsoleFieldCommand(ConsoleField.RunningTime, false, 4, Whole(4));
		static readonly ConsoleFieldCommand WarmupTime = new ConsoleFieldCommand(ConsoleField.WarmupTime, false, 4, Whole(4));
		static readonly ConsoleFieldCommand CooldownTime = new ConsoleFieldCommand(ConsoleField.CooldownTime, false, 4, Whole(4));
		static readonly ConsoleFieldCommand WarmupTimeout = new ConsoleFieldCommand(ConsoleField.WarmupTimeout, true, 2, Whole(2), Bytes(2, 1));
		static readonly ConsoleFieldCommand CooldownTimeout = new ConsoleFieldCommand(ConsoleField.CooldownTimeout, true, 2, Whole(2), Bytes(2, 1));
		static readonly ConsoleFieldCommand Calories = new ConsoleFieldCommand(ConsoleField.Calories, false, 2, Number(2, 1, false));
		static readonly ConsoleFieldCommand WarmupCalories = new ConsoleFieldCommand(ConsoleField.WarmupCalories, false, 2, Number(2, 1, false));
		static readonly ConsoleFieldCommand CooldownCalories = new ConsoleFieldCommand(ConsoleField.CooldownCalories, false, 2, Number(2, 1, false));
		static readonly ConsoleFieldCommand VerticalMetersGain = new ConsoleFieldCommand(ConsoleField.VerticalMetersGain, false, 4, Number(4, 10, true));
		static readonly ConsoleFieldCommand VerticalMetersNet = new ConsoleFieldCommand(ConsoleField.VerticalMetersNet, false, 4, Number(4, 10, true));
		static readonly ConsoleFieldCommand SystemMode = new ConsoleFieldCommand(ConsoleField.SystemMode, true, 1, (b, at) => (ConsoleSystemMode)b[at], Bytes(1, 1));
		static readonly ConsoleFieldCommand Pulse = new ConsoleFieldCommand(ConsoleField.Pulse, false, 4,
			(b, at) => new ConsolePulse { Src = (ConsolePulseSource)b[at], Pulse = b[at + 1], Average = b[at + 2], Count = b[at + 3] });
		static readonly ConsoleFieldCommand SystemUnits = new ConsoleFieldCommand(ConsoleField.SystemUnits, true, 1, Whole(1), Bytes(1, 1));
		static readonly ConsoleFieldCommand Gender = new ConsoleFieldCommand(ConsoleField.Gender, true, 1, Whole(1), Bytes(1, 1));
		static readonly ConsoleFieldCommand WeightKg = new ConsoleFieldCommand(ConsoleField.WeightKg, true, 2, Number(2, 10, false), Bytes(2, 10));

		/// <summary>
		/// The fields of a treadmill's basic info (TreadmillBasicInfo), as RealConsole reads them.
		/// </summary>
		public static readonly ConsoleFieldCommand[] TreadmillBasicInfo = { Kph, Grade, Distance, RunningTime, Calories, SystemMode, Pulse, VerticalMetersGain, VerticalMetersNet };

		#region requests

		/// <summary>
		/// Reads the fields.
		/// </summary>
		public static byte[] GetBytesForBle(byte deviceId, ConsoleFieldCommand[] reads)
		{
			return FieldsMessage(deviceId, new Tuple<ConsoleFieldCommand, object>[0], reads);
		}

		/// <summary>
		/// Writes one field and reads the fields.
		/// </summary>
		public static byte[] GetBytesForBle(byte deviceId, ConsoleFieldCommand[] reads, ConsoleFieldCommand write, object value)
		{
			return FieldsMessage(deviceId, new[] { Tuple.Create(write, value) }, reads);
		}

		/// <summary>
		/// Writes the fields and reads the fields, on the current equipment (ConsoleEquipment.Current).
		/// </summary>
		public static byte[] GetBytesForBle(ConsoleFieldCommand[] reads, Tuple<ConsoleFieldCommand, object>[] writes)
		{
			return FieldsMessage(ConsoleEquipment.Current, writes, reads);
		}

		public static byte[] GetSupportedConsoleFieldCommandsBytesForBle() { return Message(ConsoleEquipment.Current, CMD_SUPPORTED_FIELDS, new byte[0]); }
		public static byte[] GetMachineInfoBytesForBle() { return Message(ConsoleEquipment.Current, CMD_MACHINE_INFO, new byte[0]); }
		public static byte[] GetSubDevicesBytesForBle() { return Message(ConsoleEquipment.Current, CMD_SUB_DEVICES, new byte[0]); }
		public static byte[] GetVersionInfoBytesForBle() { return Message(ConsoleEquipment.Current, CMD_VERSION_INFO, new byte[0]); }
		public static byte[] GetSupportedCommandsBytesForBle() { return Message(ConsoleEquipment.Current, CMD_SUPPORTED_COMMANDS, new byte[0]); }
		public static byte[] GetMachineLimitsBytesForBle() { return Message(ConsoleEquipment.Current, CMD_MACHINE_LIMITS, new byte[0]); }

		public static byte[] GetVerificationBytesForBle(uint serialNumber, int partNumber, int modelNumber, int masterLibraryVersion)
		{
			List<byte> payload = new List<byte>();
			payload.AddRange(LittleEndian(serialNumber, 4));
			payload.AddRange(LittleEndian(partNumber, 4));
			payload.AddRange(LittleEndian(modelNumber, 4));
			payload.Add((byte)masterLibraryVersion);
			return Message(ConsoleEquipment.Current, CMD_VERIFICATION, payload);
		}

		/// <summary>
		/// Fields the app may not write are left out of the writes.
		/// </summary>
		static byte[] FieldsMessage(byte deviceId, Tuple<ConsoleFieldCommand, object>[] writes, ConsoleFieldCommand[] reads)
		{
			Tuple<ConsoleFieldCommand, object>[] writable = writes.Where(w => w.Item1.CanWrite).ToArray();
			List<byte> payload = new List<byte>();
			payload.Add((byte)writable.Length);
			foreach (Tuple<ConsoleFieldCommand, object> write in writable)
			{
				payload.Add((byte)write.Item1.Id);
				payload.AddRange(write.Item1.ToBytes(write.Item2));
			}
			payload.Add((byte)reads.Length);
			payload.AddRange(reads.Select(r => (byte)r.Id));
			return Message(deviceId, CMD_FIELDS, payload);
		}

		static byte[] Message(byte deviceId, byte command, IEnumerable<byte> payload)
		{
			List<byte> message = new List<byte> { deviceId, 0, command };
			message.AddRange(payload);
			message[1] = (byte)(message.Count + 1);
			message.Add((byte)message.Sum(b => (int)b));
			return message.ToArray();
		}

		#endregion

		/// <summary>
		/// The values of the read fields in a whole fields reply (header included), in the order
		/// asked; a reply too short for a field ends the values there.
		/// </summary>
		public static Dictionary<ConsoleField, object> DecodeBytesFromBle(ConsoleFieldCommand[] reads, byte[] reply)
		{
			Dictionary<ConsoleField, object> values = new Dictionary<ConsoleField, object>();
			int at = REPLY_HEADER_SIZE;
			foreach (ConsoleFieldCommand cmd in reads)
			{
				if (at + cmd.Length > reply.Length - 1)
				{
					break;
				}
				values[cmd.Id] = cmd.FromBytes(reply, at);
				at += cmd.Length;
			}
			return values;
		}

		#region bytes

		static Func<byte[], int, object> Number(int length, double scale, bool signed)
		{
			return (bytes, at) => FromLittleEndian(bytes, at, length, signed) / scale;
		}

		static Func<byte[], int, object> Whole(int length)
		{
			return (bytes, at) => (int)FromLittleEndian(bytes, at, length, false);
		}

		static Func<object, byte[]> Bytes(int length, double scale)
		{
			return value => LittleEndian((long)Math.Round(Convert.ToDouble(value) * scale), length);
		}

		static long FromLittleEndian(byte[] bytes, int at, int length, bool signed)
		{
			long value = 0;
			for (int i = 0; i < length; i++)
			{
				value |= (long)bytes[at + i] << (8 * i);
			}
			if (signed && (bytes[at + length - 1] & 0x80) != 0)
			{
				value -= 1L << (8 * length);
			}
			return value;
		}

		static byte[] LittleEndian(long value, int length)
		{
			byte[] bytes = new byte[length];
			for (int i = 0; i < length; i++)
			{
				bytes[i] = (byte)(value >> (8 * i));
			}
			return bytes;
		}

		#endregion
	}
}
