// Stand-in for a treadmill console linked to the simulated band: the equipment at the other end of
// the band protocol's op 0x04 (see BleConnectionWearableConsole). The band passes each console
// message on and sends back the console's reply, or no data when no console is linked (Treadmill
// null). The console speaks the message format documented at the top of ConsoleMessages: it describes
// itself (machine info, fields and commands supported, version, sub-devices, speed limits), takes
// field commands once the verification matches its serial, part, model and library version, keeps
// the fields written to it and answers reads with the values it holds. It does not move: values
// change only when written.
//
// The band can also be an insole (a shoe): with Insole set it advertises as one (a 0x05 in its
// FitPro block) and has the shoe service 31545800 with its characteristics 5801-5805 (the packet
// layouts are in BleConnectionShoe). While the app has notifications on for one of them, the
// insole sends that characteristic's packet every IntervalMs, its counter (first two bytes of an
// accelerometer packet, first byte of the others) counting up.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace Android.Bluetooth
{
	public partial class SimulatedBand
	{
		const byte OpConsole = 0x04;

		/// <summary>The treadmill console linked to the band; null when none is.</summary>
		public TreadmillConsole Treadmill { get; set; }

		void AnswerConsole (byte number, byte[] message)
		{
			var treadmill = Treadmill;
			Reply (OpConsole, 0, number, treadmill != null ? treadmill.Answer (message) : new byte[0]);
		}

		public class TreadmillConsole
		{
			const byte Done = 0x02, Failed = 0x03;
			const byte CmdFields = 0x02, CmdSupportedFields = 0x80, CmdMachineInfo = 0x81, CmdSubDevices = 0x82,
				CmdVersion = 0x84, CmdSupportedCommands = 0x88, CmdVerification = 0x90, CmdLimits = 0x92;

			/// <summary>The fields by name (the app's ConsoleField): number, bytes, scale, signed.</summary>
			static readonly Dictionary<string, (byte number, int length, double scale, bool signed)> Layout = new Dictionary<string, (byte, int, double, bool)> {
				{ "Kph", (0, 2, 100, false) }, { "Grade", (1, 2, 100, true) }, { "Resistance", (2, 1, 1, false) },
				{ "Distance", (3, 4, 1, false) }, { "RunningTime", (4, 4, 1, false) }, { "Calories", (5, 2, 1, false) },
				{ "SystemMode", (6, 1, 1, false) }, { "Pulse", (7, 4, 1, false) }, { "AvgGrade", (8, 2, 100, true) },
				{ "VerticalMetersGain", (9, 4, 10, true) }, { "VerticalMetersNet", (10, 4, 10, true) }, { "SystemUnits", (11, 1, 1, false) },
				{ "Gender", (12, 1, 1, false) }, { "WeightKg", (13, 2, 10, false) }, { "WarmupTime", (14, 4, 1, false) },
				{ "WarmupDistance", (15, 4, 1, false) }, { "WarmupCalories", (16, 2, 1, false) }, { "WarmupTimeout", (17, 2, 1, false) },
				{ "CooldownTime", (18, 4, 1, false) }, { "CooldownDistance", (19, 4, 1, false) }, { "CooldownCalories", (20, 2, 1, false) },
				{ "CooldownTimeout", (21, 2, 1, false) }, { "MaxKph", (22, 2, 100, false) }, { "MaxGrade", (23, 2, 100, true) },
				{ "MinGrade", (24, 2, 100, true) }, { "MaxResistance", (25, 1, 1, false) },
			};

			public byte DeviceId { get; set; } = 4;
			public string Name { get; set; } = "Treadmill";
			public string Mcu { get; set; } = "TM1";
			public int Model { get; set; } = 24815;
			public int Part { get; set; } = 392011;
			public uint Serial { get; set; } = 7700123;
			public int Manufacturer { get; set; } = 1;
			public byte SoftwareVersion { get; set; } = 80;
			public byte HardwareVersion { get; set; } = 3;
			public int FirmwareVersion { get; set; } = 2100;
			public byte MasterLibraryVersion { get; set; } = 5;
			public int MasterLibraryBuild { get; set; } = 812;
			public List<int> SubDevices { get; set; } = new List<int> { 4 };

			/// <summary>The fields the console has (so supports), by name, in their units; Pulse is bpm (from the hand grips), SystemMode the mode's byte.</summary>
			public Dictionary<string, double> Fields { get; set; } = new Dictionary<string, double> {
				{ "Kph", 0 }, { "Grade", 0 }, { "Distance", 0 }, { "RunningTime", 0 }, { "Calories", 0 }, { "SystemMode", 0 }, { "Pulse", 0 },
				{ "VerticalMetersGain", 0 }, { "VerticalMetersNet", 0 }, { "WeightKg", 70 }, { "MaxKph", 19.3 }, { "MaxGrade", 15 }, { "MinGrade", -3 } };

			/// <summary>Speed limits from the lowest grade: [grade % (below it), max kph]; empty: none (no command 146).</summary>
			public List<double[]> Limits { get; set; } = new List<double[]> { new [] { 10.0, 19.3 }, new [] { 16.0, 16.0 } };

			/// <summary>True once the verification matched: the console takes field commands.</summary>
			[JsonIgnore]
			public bool Unlocked { get; private set; }

			/// <summary>The reply to one message: [device id, length, command, status, payload, checksum].</summary>
			internal byte[] Answer (byte[] m)
			{
				byte command = m.Length > 2 ? m [2] : (byte)0;
				if (m.Length < 4 || m [1] != m.Length || m [m.Length - 1] != Checksum (m, m.Length - 1))
					return Message (command, Failed, new List<byte> ());
				var p = new List<byte> ();
				bool done = true;
				lock (this) {
					switch (command) {
					case CmdFields:
						done = Unlocked && TakeFields (m, p);
						break;
					case CmdSupportedFields:
						p.Add (SoftwareVersion); p.Add (HardwareVersion); Put (p, Serial, 4); Put (p, Manufacturer, 2);
						var bitmap = new byte[(Layout.Values.Max (f => f.number) + 8) / 8];
						foreach (string name in Fields.Keys.Where (Layout.ContainsKey))
							bitmap [Layout [name].number / 8] |= (byte)(1 << (Layout [name].number % 8));
						p.Add ((byte)bitmap.Length);
						p.AddRange (bitmap);
						break;
					case CmdMachineInfo:
						Put (p, 1, 2); p.Add (1); Put (p, Model, 4); Put (p, Part, 4); Put (p, FirmwareVersion, 2); p.Add (0);
						Put (p, Manufacturer, 2); Put (p, Serial, 4); Put (p, 0, 2); p.Add (0); p.Add (0); p.Add (0); p.Add (0);
						foreach (string s in new [] { Mcu, Name }) {
							p.Add ((byte)s.Length);
							p.AddRange (Encoding.ASCII.GetBytes (s));
						}
						break;
					case CmdSubDevices:
						p.Add ((byte)SubDevices.Count);
						p.AddRange (SubDevices.Select (d => (byte)d));
						break;
					case CmdVersion:
						p.Add (MasterLibraryVersion);
						Put (p, MasterLibraryBuild, 2);
						break;
					case CmdSupportedCommands:
						p.AddRange (new [] { CmdFields, CmdSupportedFields, CmdMachineInfo, CmdSubDevices, CmdVersion, CmdSupportedCommands, CmdVerification });
						if (Limits.Count > 0)
							p.Add (CmdLimits);
						break;
					case CmdVerification:
						done = Unlocked = m.Length == 17 && Get (m, 3, 4) == Serial && Get (m, 7, 4) == Part && Get (m, 11, 4) == Model && m [15] == MasterLibraryVersion;
						break;
					case CmdLimits:
						p.Add ((byte)Limits.Count);
						foreach (var limit in Limits) {
							p.Add ((byte)(sbyte)limit [0]);
							p.Add ((byte)Math.Round (limit [1] * 10));
						}
						break;
					default:
						done = false;
						break;
					}
				}
				return Message (command, done ? Done : Failed, done ? p : new List<byte> ());
			}

			/// <summary>Keeps the written fields, then puts the read ones; false on a field the console has not or a short message.</summary>
			bool TakeFields (byte[] m, List<byte> p)
			{
				int at = 3, end = m.Length - 1;
				var written = new Dictionary<string, double> ();
				for (int count = at < end ? m [at++] : -1, i = 0; i < count; i++) {
					string name = Named (m [at++]);
					if (name == null || at + Layout [name].length > end)
						return false;
					written [name] = Decode (name, m, at);
					at += Layout [name].length;
				}
				if (at >= end)
					return false;
				var reads = new List<string> ();
				for (int count = m [at++], i = 0; i < count; i++) {
					string name = at < end ? Named (m [at++]) : null;
					if (name == null)
						return false;
					reads.Add (name);
				}
				foreach (var w in written)
					Fields [w.Key] = w.Value;
				foreach (string name in reads)
					p.AddRange (Encode (name, Fields [name]));
				return true;
			}

			/// <summary>The name of a field the console has; null for others.</summary>
			string Named (byte number)
			{
				return Fields.Keys.FirstOrDefault (name => Layout.ContainsKey (name) && Layout [name].number == number);
			}

			static double Decode (string name, byte[] m, int at)
			{
				var f = Layout [name];
				if (name == "Pulse")
					return m [at + 1];
				long value = Get (m, at, f.length);
				if (f.signed && (m [at + f.length - 1] & 0x80) != 0)
					value -= 1L << (8 * f.length);
				return value / f.scale;
			}

			static byte[] Encode (string name, double value)
			{
				var f = Layout [name];
				if (name == "Pulse")
					return new [] { (byte)(value > 0 ? 1 : 0), (byte)value, (byte)value, (byte)(value > 0 ? 1 : 0) };
				var bytes = new List<byte> ();
				Put (bytes, (long)Math.Round (value * f.scale), f.length);
				return bytes.ToArray ();
			}

			byte[] Message (byte command, byte status, List<byte> payload)
			{
				var m = new List<byte> { DeviceId, (byte)(payload.Count + 5), command, status };
				m.AddRange (payload);
				m.Add (Checksum (m.ToArray (), m.Count));
				return m.ToArray ();
			}

			static byte Checksum (byte[] m, int length)
			{
				int sum = 0;
				for (int i = 0; i < length; i++)
					sum += m [i];
				return (byte)sum;
			}

			static void Put (List<byte> f, long value, int length)
			{
				for (int i = 0; i < length; i++)
					f.Add ((byte)(value >> (8 * i)));
			}

			static long Get (byte[] f, int at, int length)
			{
				long value = 0;
				for (int i = 0; i < length; i++)
					value |= (long)f [at + i] << (8 * i);
				return value;
			}
		}

		const string ShoeService = "31545800-c481-43fa-956b-089d55c74453";

		/// <summary>The band is an insole when set; null: it is not.</summary>
		public Shoe Insole { get; set; }

		Thread insoleStream;

		public class Shoe
		{
			public int IntervalMs { get; set; } = 100;

			/// <summary>The packet of each characteristic ("5801" .. "5805"), in hex.</summary>
			public Dictionary<string, string> Packets { get; set; } = new Dictionary<string, string> {
				{ "5801", "0000 6400 3200 E803 6600 3400 E603 6800 3600 E403" },
				{ "5802", "0000 6500 3300 E703 6700 3500 E503 6900 3700 E303" },
				{ "5803", "00 FA00 2003 01 01 02 AA00 2C01 0000 5A" },
				{ "5804", "00 FA00 FF00 2003 1603 01 01 01 01 00 5A 58" },
				{ "5805", "00 B0040000 0300 0100 02 AA00 2C01" },
			};

			internal static string Uuid (string id) { return "3154" + id + "-c481-43fa-956b-089d55c74453"; }

			internal byte[] Packet (string id, int counter)
			{
				string hex = Packets [id].Replace (" ", "");
				byte[] packet = Enumerable.Range (0, hex.Length / 2).Select (i => Convert.ToByte (hex.Substring (2 * i, 2), 16)).ToArray ();
				packet [0] = (byte)counter;
				if (id == "5801" || id == "5802")
					packet [1] = (byte)(counter >> 8);
				return packet;
			}
		}

		/// <summary>An insole's FitPro block has a 0x05 before the pair key.</summary>
		void MarkInsole (List<byte> record)
		{
			if (Insole == null)
				return;
			record.Insert (8, 0x05);
			record [3]++;
		}

		IDictionary<string, string[]> WithInsole (IDictionary<string, string[]> services)
		{
			if (Insole != null)
				services [ShoeService] = Insole.Packets.Keys.Select (Shoe.Uuid).ToArray ();
			return services;
		}

		/// <summary>Starts sending while the app is connected and notified of a shoe characteristic.</summary>
		void StreamInsole ()
		{
			var insole = Insole;
			lock (sync) {
				if (insole == null || insoleStream != null)
					return;
				insoleStream = new Thread (() => {
					for (int counter = 1; ; counter++) {
						Thread.Sleep (insole.IntervalMs);
						BluetoothGatt gatt;
						string[] on;
						lock (sync) {
							gatt = connected;
							on = insole.Packets.Keys.Where (id => notifying.Contains (Shoe.Uuid (id))).ToArray ();
							if (gatt == null || on.Length == 0) {
								insoleStream = null;
								return;
							}
						}
						foreach (string id in on)
							gatt.Notify (Shoe.Uuid (id), insole.Packet (id, counter));
					}
				}) { IsBackground = true };
				insoleStream.Start ();
			}
		}
	}
}
