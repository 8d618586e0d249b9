// The simulated band as a classic ("National") band, when its file says "model": "classic": it
// advertises the 0x1500 data-transfer service, takes the app's 20-byte command packets on 0x1530
// and notifies its answers on 0x1520, in the layout documented in the app's FitnessBandConsts and
// Bluetooth.TranslateBluetoothData (header 0xA5 and the command; big-endian numbers). It serves the
// days, sleep and workouts it holds and keeps what the app sets (watch settings, stride, in-calories,
// pushed messages); told its totals (in-calories), it counts the difference into the hour in progress.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Android.Bluetooth
{
	public partial class SimulatedBand
	{
		const string ClassicService = "00001500-0000-1000-8000-00805f9b34fb";
		const string ClassicCommand = "00001530-0000-1000-8000-00805f9b34fb";
		const string ClassicTransfers = "00001520-0000-1000-8000-00805f9b34fb";
		const byte Header = 0xA5;
		const byte LinkCommand = 0x01, WatchSetting = 0x02, GetSetting = 0x03, RegulateStride = 0x04, GetRunData = 0x05,
			GetSleepData = 0x06, DataEnd = 0x07, SleepNoData = 0x08, SetInCalories = 0x09, GetInCalories = 0x0A,
			SetVibration = 0x0B, PushMessage = 0x0C, DeleteData = 0x0D, DfuMode = 0x0E, GetDailyData = 0x0F, DailyData = 0x10, HourlyData = 0x11,
			SleepData = 0x12, SleepTypes = 0x13, RunData = 0x14;

		/// <summary>"classic" for a classic band; anything else is a FitPro band.</summary>
		public string Model { get; set; }

		public bool IsClassic { get { return "classic".Equals (Model, StringComparison.OrdinalIgnoreCase); } }

		/// <summary>The watch setting packets the app wrote, by index.</summary>
		public byte[][] ClassicSettings { get; } = new byte[3][];
		public int WalkStrideCm { get; set; }
		public int RunStrideCm { get; set; }
		/// <summary>The calories in the app last set for today (null: the day's own).</summary>
		public int? CaloriesInToday { get; set; }
		/// <summary>
		/// What the app's in-calories added to today's counters (calories out, meters, steps), by the hour
		/// it was set in: the band counts the difference between the totals it is told and its own into
		/// the hour in progress, so its days and its totals go on agreeing.
		/// </summary>
		public Dictionary<int, int[]> AddedToday { get; set; } = new Dictionary<int, int[]> ();
		readonly StringBuilder pushedText = new StringBuilder ();

		IDictionary<string, string[]> ClassicServices {
			get {
				return new Dictionary<string, string[]> {
					{ ClassicService, new [] { ClassicCommand, ClassicTransfers } },
					{ BatteryService, new [] { BatteryLevelCharacteristic } },
				};
			}
		}

		/// <summary>Flags, the 16-bit service list with 0x1500, then the name.</summary>
		byte[] ClassicScanRecord ()
		{
			var record = new List<byte> { 2, 0x01, 0x06, 3, 0x03, 0x00, 0x15 };
			byte[] name = Encoding.ASCII.GetBytes (Name);
			record.Add ((byte)(name.Length + 1));
			record.Add (0x09);
			record.AddRange (name);
			while (record.Count < 62)
				record.Add (0);
			return record.ToArray ();
		}

		void ClassicWrite (string characteristicUuid, byte[] packet)
		{
			if (characteristicUuid != ClassicCommand || packet.Length < 20 || packet [0] != Header)
				return;
			var answer = new List<byte[]> ();
			lock (sync) {
				switch (packet [1]) {
				case LinkCommand:
					var link = Packet (LinkCommand);
					Encoding.ASCII.GetBytes (Name.PadRight (6).Substring (0, 6)).CopyTo (link, 2);
					link [8] = (byte)new Version (Firmware).Major;
					link [9] = 1;
					link [10] = 1;
					Encoding.ASCII.GetBytes ("150401").CopyTo (link, 11);
					Set (link, 17, 3, Convert.ToInt32 (PairKey, 16));
					answer.Add (link);
					break;
				case WatchSetting:
					if (packet [18] < 3)
						ClassicSettings [packet [18]] = packet;
					answer.Add (packet);
					break;
				case GetSetting:
					for (int i = 0; i < 3; i++) {
						var setting = (byte[])(ClassicSettings [i] ?? Packet (WatchSetting)).Clone ();
						setting [1] = GetSetting;
						setting [17] = (byte)(i == 2 ? 2 : 0);
						setting [18] = (byte)i;
						answer.Add (setting);
					}
					break;
				case RegulateStride:
					if (Number (packet, 2, 2) > 0 || Number (packet, 4, 2) > 0) {
						WalkStrideCm = Number (packet, 2, 2);
						RunStrideCm = Number (packet, 4, 2);
					}
					var stride = Packet (RegulateStride);
					Set (stride, 2, 2, WalkStrideCm);
					Set (stride, 4, 2, RunStrideCm);
					answer.Add (stride);
					break;
				case GetDailyData:
					foreach (var day in Days.OrderBy (d => d.Date))
						answer.AddRange (ClassicDay (day));
					answer.Add (Packet (DataEnd));
					break;
				case GetRunData:
					answer.AddRange (Workouts.Select (ClassicRun));
					answer.Add (Packet (DataEnd));
					break;
				case GetSleepData:
					var sessions = ClassicSleeps ();
					if (sessions.Count == 0)
						answer.Add (Packet (SleepNoData));
					sessions.ForEach (answer.AddRange);
					answer.Add (Packet (DataEnd));
					break;
				case SetInCalories:
					var counted = ClassicHours (Today ()).Aggregate (new int[3], (sum, h) => new [] { sum [0] + h.Calories, sum [1] + h.WalkMeters + h.RunMeters, sum [2] + h.WalkSteps + h.RunSteps });
					var added = AddedToday.TryGetValue (DateTime.Now.Hour, out var before) ? before : new int[3];
					AddedToday [DateTime.Now.Hour] = new [] { added [0] + Number (packet, 6, 2) - counted [0], added [1] + Number (packet, 8, 3) - counted [1], added [2] + Number (packet, 11, 3) - counted [2] };
					CaloriesInToday = Number (packet, 2, 2);
					answer.Add (Packet (SetInCalories));
					break;
				case GetInCalories:
					var hours = ClassicHours (Today ());
					var totals = Packet (GetInCalories);
					Set (totals, 2, 2, CaloriesInToday ?? Today ()?.CaloriesIn ?? 0);
					Set (totals, 6, 2, hours.Sum (h => h.Calories));
					Set (totals, 8, 3, hours.Sum (h => h.WalkMeters + h.RunMeters));
					Set (totals, 11, 3, hours.Sum (h => h.WalkSteps + h.RunSteps));
					answer.Add (totals);
					break;
				case SetVibration:
					var ok = Packet (SetVibration);
					ok [4] = (byte)'O';
					ok [5] = (byte)'K';
					answer.Add (ok);
					break;
				case PushMessage:
					pushedText.Append (Encoding.ASCII.GetString (packet, 2, 15).TrimEnd ('\0'));
					if (packet [17] == 2) {
						Messages.Add (new Message { Text = pushedText.ToString () });
						pushedText.Clear ();
						answer.Add (Packet (PushMessage));
					}
					break;
				case DfuMode:
					EnterDfuMode ();
					return;
				case DeleteData:
					Sleeps.Clear ();
					Workouts.Clear ();
					erasedAt = DateTime.Now;
					answer.Add (Packet (DeleteData));
					break;
				}
				KeepState ();
			}
			BluetoothGatt gatt;
			lock (sync) {
				gatt = connected;
				if (gatt == null || Silent || !notifying.Contains (ClassicTransfers))
					return;
			}
			foreach (var reply in answer)
				gatt.Notify (ClassicTransfers, reply);
		}

		Day Today ()
		{
			return Days.FirstOrDefault (d => d.Date == DateTime.Today);
		}

		/// <summary>A day's hours as the band counts them: today's with what the app's in-calories added.</summary>
		List<Hour> ClassicHours (Day day)
		{
			var hours = day?.Hours.ToList () ?? new List<Hour> ();
			if (day != Today ())
				return hours;
			foreach (var added in AddedToday) {
				var hour = hours.FirstOrDefault (h => h.At == added.Key) ?? new Hour { At = added.Key };
				hours.Remove (hour);
				hours.Add (new Hour {
					At = hour.At, Calories = Math.Max (0, hour.Calories + added.Value [0]), WalkMeters = Math.Max (0, hour.WalkMeters + added.Value [1]),
					RunMeters = hour.RunMeters, WalkSteps = Math.Max (0, hour.WalkSteps + added.Value [2]), RunSteps = hour.RunSteps, HeartRate = hour.HeartRate });
			}
			return hours;
		}

		IEnumerable<byte[]> ClassicDay (Day day)
		{
			var hours = ClassicHours (day);
			var summary = DatePacket (DailyData, day.Date);
			Set (summary, 5, 3, hours.Sum (h => h.WalkSteps + h.RunSteps));
			Set (summary, 8, 3, hours.Sum (h => h.WalkMeters + h.RunMeters));
			Set (summary, 11, 2, hours.Sum (h => h.Calories));
			Set (summary, 13, 2, day == Today () ? CaloriesInToday ?? day.CaloriesIn : day.CaloriesIn);
			Set (summary, 15, 3, hours.Sum (h => h.RunSteps));
			yield return summary;
			for (int at = 0; at < 24; at++) {
				var hour = hours.FirstOrDefault (h => h.At == at) ?? new Hour { At = at };
				var packet = DatePacket (HourlyData, day.Date);
				packet [5] = (byte)at;
				Set (packet, 6, 2, hour.WalkSteps + hour.RunSteps);
				Set (packet, 8, 2, hour.RunSteps);
				Set (packet, 10, 2, hour.WalkMeters + hour.RunMeters);
				Set (packet, 12, 2, hour.RunMeters);
				Set (packet, 14, 2, hour.Calories);
				packet [16] = (byte)hour.HeartRate;
				yield return packet;
			}
		}

		byte[] ClassicRun (Workout workout)
		{
			var start = workout.Date + workout.Start;
			var packet = DatePacket (RunData, start);
			packet [5] = (byte)start.Hour;
			packet [6] = (byte)start.Minute;
			Set (packet, 7, 2, (int)(workout.End - workout.Start).TotalMinutes);
			Set (packet, 9, 3, workout.Steps);
			Set (packet, 12, 3, workout.Meters);
			Set (packet, 15, 2, workout.Calories);
			return packet;
		}

		/// <summary>Each night (samples less than three hours apart) in 5-minute slots: deep 0, light 1, awake 2.</summary>
		List<List<byte[]>> ClassicSleeps ()
		{
			var nights = new List<List<Sleep>> ();
			foreach (var sample in Sleeps.OrderBy (s => s.When)) {
				if (nights.Count == 0 || sample.When - nights.Last ().Last ().When > TimeSpan.FromHours (3))
					nights.Add (new List<Sleep> ());
				nights.Last ().Add (sample);
			}
			return nights.Where (n => n.Count > 1).Select (night => {
				var start = night.First ().When;
				var end = night.Last ().When;
				var types = new List<byte> ();
				for (var slot = start; slot < end; slot = slot.AddMinutes (5))
					types.Add (ClassicSleepType (night.Last (s => s.When <= slot).State));
				var packets = new List<byte[]> ();
				var head = DatePacket (SleepData, start);
				head [5] = (byte)start.Hour;
				head [6] = (byte)start.Minute;
				head [7] = (byte)(end.Year - 2000);
				head [8] = (byte)end.Month;
				head [9] = (byte)end.Day;
				head [10] = (byte)end.Hour;
				head [11] = (byte)end.Minute;
				Set (head, 12, 2, types.Count);
				packets.Add (head);
				for (int i = 0; i < types.Count; i += 17) {
					var part = Packet (SleepTypes);
					var slice = types.Skip (i).Take (17).ToArray ();
					part [2] = (byte)slice.Length;
					slice.CopyTo (part, 3);
					packets.Add (part);
				}
				return packets;
			}).ToList ();
		}

		static byte ClassicSleepType (string state)
		{
			switch (state) {
			case "deep": return 0;
			case "light": return 1;
			default: return 2;
			}
		}

		static byte[] Packet (byte command)
		{
			var packet = new byte[20];
			packet [0] = Header;
			packet [1] = command;
			return packet;
		}

		static byte[] DatePacket (byte command, DateTime date)
		{
			var packet = Packet (command);
			packet [2] = (byte)(date.Year - 2000);
			packet [3] = (byte)date.Month;
			packet [4] = (byte)date.Day;
			return packet;
		}

		/// <summary>Big-endian, as the classic band reads its numbers.</summary>
		static int Number (byte[] packet, int at, int length)
		{
			int value = 0;
			for (int i = at; i < at + length; i++)
				value = (value << 8) | packet [i];
			return value;
		}

		/// <summary>Big-endian, as the classic band writes its numbers.</summary>
		static void Set (byte[] packet, int at, int length, int value)
		{
			for (int i = at + length - 1; i >= at; i--) {
				packet [i] = (byte)value;
				value >>= 8;
			}
		}
	}
}
