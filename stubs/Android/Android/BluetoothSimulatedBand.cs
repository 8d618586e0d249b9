// Stand-in for the band itself, the device at the other end of Android.Bluetooth: a simulated
// FitPro band. It advertises as a FitPro band, takes one GATT connection, serves its battery level
// and answers the file requests written to it in the band's protocol (documented at the top of
// BleConnectionWearable): reads get the files built from the data it holds, writes are kept (time,
// user, goal, system settings, offset totals, messages, popups) and echoed. Its data comes from a
// JSON file (Load, the host's --band option, which also keeps what the app wrote across runs:
// BluetoothSimulatedBandState) or is set in code; dates are given as days before today (DaysAgo) or
// set in code (Date). Tests can make it drop the link (DropLink) or stay silent (Silent); a band
// file can make it leave one request unanswered (SilentAt), as a band silent for a while mid-sync.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Android.Bluetooth
{
	public partial class SimulatedBand
	{
		const string FitProService = "00001533-1412-efde-1523-785feabcd123";
		const string RequestCharacteristic = "00001534-1412-efde-1523-785feabcd123";
		const string ReplyCharacteristic = "00001535-1412-efde-1523-785feabcd123";
		const string BatteryService = "0000180f-0000-1000-8000-00805f9b34fb";
		const string BatteryLevelCharacteristic = "00002a19-0000-1000-8000-00805f9b34fb";
		const string DfuService = "00001530-1212-efde-1523-785feabcd123";
		const string DfuControlPoint = "00001531-1212-efde-1523-785feabcd123";
		const string DfuPacket = "00001532-1212-efde-1523-785feabcd123";
		const string DfuVersion = "00001534-1212-efde-1523-785feabcd123";

		// File types and the protocol's numbers.
		const byte INDEX = 0, VERSION = 1, SYSTEM_SETTINGS = 2, TIME = 3, USER = 4, GOAL = 5, CURRENT_TOTALS = 6,
			OFFSET_TOTALS = 7, MESSAGE = 8, POPUP = 9, WORKOUT = 10, DAY = 11, HOUR = 12, SLEEP = 14, DEBUG = 15, HEART_RATE = 19;
		const byte OpRead = 0x01, OpWrite = 0x02, OpError = 0x03, AllDays = 0xFF, FirstWorkoutIndex = 100, DebugIndex = 254;
		const byte ErrorNoSuchFile = 1, ErrorBadFile = 2;
		const int HeaderSize = 5, PartSize = 69;

		/// <summary>The band the adapter finds when it scans; null when none is in range.</summary>
		public static SimulatedBand InRange { get; set; }

		/// <summary>Reads a band from its JSON file and puts it in range.</summary>
		public static SimulatedBand Load (string path)
		{
			var band = JsonConvert.DeserializeObject<SimulatedBand> (File.ReadAllText (path));
			InRange = band;
			return band;
		}

		public SimulatedBand ()
		{
			Device = new BluetoothDevice (this);
		}

		// What the band is.
		public string Name { get; set; } = "FitPro Band";
		public string Address { get; set; } = "F0:00:00:00:00:01";
		public string PairKey { get; set; } = "1A2B";
		public byte HardwareType { get; set; } = 2;
		public byte HardwareRevision { get; set; } = 1;
		public string Firmware { get; set; } = "1.0.0";
		public string CsemVersion { get; set; } = "1.0";
		public string IconVersion { get; set; } = "1.0";
		public int Battery { get; set; } = 80;
		public int Rssi { get; set; } = -60;
		public string Debug { get; set; } = "";

		// What it recorded.
		public List<Day> Days { get; set; } = new List<Day> ();
		public List<Sleep> Sleeps { get; set; } = new List<Sleep> ();
		public List<Workout> Workouts { get; set; } = new List<Workout> ();

		// What the app set (or the file gives as the band's settings).
		public User UserSettings { get; set; } = new User ();
		public Goal GoalSettings { get; set; } = new Goal ();
		public byte[] SystemSettings { get; set; } = { 0, 0, 0x0E, 0, 0xC0, 0, 0, 0, 0 };
		public Totals OffsetTotals { get; set; } = new Totals ();
		public List<Message> Messages { get; set; } = new List<Message> ();
		public List<Popup> Popups { get; set; } = new List<Popup> ();
		TimeSpan clockOffset;

		/// <summary>The band's clock: the host's clock until the app sets the time.</summary>
		[JsonIgnore]
		public DateTime Clock { get { return DateTime.Now + clockOffset; } }

		/// <summary>While true the band takes requests but answers none, not even a write's acknowledgement.</summary>
		[JsonIgnore]
		public bool Silent { get; set; }

		/// <summary>The file (the protocol's number, e.g. 14 for sleep) whose next request the band leaves unanswered, once (a band file's "silentAt").</summary>
		public int? SilentAt { get; set; }

		public class Day
		{
			public int DaysAgo { get; set; }
			DateTime date;
			/// <summary>The day's date: DaysAgo days before the day the band was made.</summary>
			public DateTime Date { get { return date == default (DateTime) ? (date = DateTime.Today.AddDays (-DaysAgo)) : date; } set { date = value; } }
			public int CaloriesIn { get; set; }
			public List<Hour> Hours { get; set; } = new List<Hour> ();
			public List<HeartRates> HeartRates { get; set; } = new List<HeartRates> ();
		}

		public class Hour
		{
			public int At { get; set; }
			public int WalkSteps { get; set; }
			public int RunSteps { get; set; }
			public int WalkMeters { get; set; }
			public int RunMeters { get; set; }
			public int Calories { get; set; }
			public int HeartRate { get; set; }
		}

		/// <summary>Readings from Start, one per Interval seconds; Flat: one reading for the whole interval.</summary>
		public class HeartRates
		{
			public TimeSpan Start { get; set; }
			public int Interval { get; set; } = 60;
			public bool Flat { get; set; }
			public List<int> Bpm { get; set; } = new List<int> ();
		}

		/// <summary>The sleep state entered at a time: "awake", "light" or "deep".</summary>
		public class Sleep
		{
			public int DaysAgo { get; set; }
			public TimeSpan Time { get; set; }
			public string State { get; set; }
			DateTime when;
			public DateTime When { get { return when == default (DateTime) ? (when = DateTime.Today.AddDays (-DaysAgo) + Time) : when; } set { when = value; } }
		}

		public class Workout
		{
			public int DaysAgo { get; set; }
			DateTime date;
			public DateTime Date { get { return date == default (DateTime) ? (date = DateTime.Today.AddDays (-DaysAgo)) : date; } set { date = value; } }
			public TimeSpan Start { get; set; }
			public TimeSpan End { get; set; }
			public int Steps { get; set; }
			public int Meters { get; set; }
			public int Calories { get; set; }
			public List<double> KphByMinute { get; set; } = new List<double> ();
			public List<int> BpmByMinute { get; set; } = new List<int> ();
		}

		public class User
		{
			public int StrideCm { get; set; }
			public int WeightKgTenths { get; set; } = 700;
			public int HeightCm { get; set; } = 170;
			public bool IsMale { get; set; }
			public int Age { get; set; } = 30;
			public int RestingRmr { get; set; }
		}

		public class Goal
		{
			public int Steps { get; set; } = 10000;
			public int WalkSteps { get; set; }
			public int RunSteps { get; set; }
			public int CycleSteps { get; set; }
			public int Meters { get; set; } = 8000;
			public int CaloriesConsumed { get; set; } = 2000;
			public int CaloriesBurned { get; set; } = 2500;
			public int MoveMinutes { get; set; }
			public int AlertStartHour { get; set; }
			public int AlertStartMinute { get; set; }
			public int AlertEndHour { get; set; }
			public int AlertEndMinute { get; set; }
		}

		public class Totals
		{
			public int CaloriesConsumed, CaloriesBurned, Steps, WalkSteps, RunSteps, CycleSteps, OtherSteps, Meters, WalkMeters, RunMeters, HeartRate;
		}

		public class Message
		{
			public byte DayMask { get; set; }
			public int Hour { get; set; }
			public int Minute { get; set; }
			public string Text { get; set; }
		}

		public class Popup
		{
			public int Type { get; set; }
			public string Text { get; set; }
		}

		// ---- the radio side ----

		internal BluetoothDevice Device { get; }
		readonly object sync = new object ();
		BluetoothGatt connected;
		readonly HashSet<string> notifying = new HashSet<string> ();
		readonly List<byte> incoming = new List<byte> ();
		int incomingLength, incomingNext = -1;
		readonly Dictionary<int, List<byte>> writes = new Dictionary<int, List<byte>> ();

		internal IDictionary<string, string[]> Services {
			get {
				if (dfu != null)
					return DfuServices ();
				if (IsClassic)
					return ClassicServices;
				return WithInsole (new Dictionary<string, string[]> {
					{ FitProService, new [] { RequestCharacteristic, ReplyCharacteristic } },
					{ BatteryService, new [] { BatteryLevelCharacteristic } },
					{ DfuService, new [] { DfuControlPoint, DfuPacket, DfuVersion } },
				});
			}
		}

		/// <summary>Flags, then the FitPro block [A5 01 02, DD pair key (little-endian), CC type revision], then the name.</summary>
		internal byte[] ScanRecord ()
		{
			if (dfu != null)
				return DfuScanRecord ();
			if (IsClassic)
				return ClassicScanRecord ();
			int key = Convert.ToInt32 (PairKey, 16);
			var record = new List<byte> { 2, 0x01, 0x06, 10, 0xFF, 0xA5, 0x01, 0x02, 0xDD, (byte)key, (byte)(key >> 8), 0xCC, HardwareType, HardwareRevision };
			MarkInsole (record);
			byte[] name = Encoding.ASCII.GetBytes (Name);
			record.Add ((byte)(name.Length + 1));
			record.Add (0x09);
			record.AddRange (name);
			while (record.Count < 62)
				record.Add (0);
			return record.ToArray ();
		}

		internal bool Connect (BluetoothGatt gatt)
		{
			lock (sync) {
				if (InRange != this || connected != null)
					return false;
				connected = gatt;
				notifying.Clear ();
				incomingNext = -1;
				writes.Clear ();
				return true;
			}
		}

		internal void Disconnect (BluetoothGatt gatt)
		{
			lock (sync)
				if (connected == gatt)
					connected = null;
		}

		/// <summary>Drops the link as a band out of range does: the app gets a disconnection.</summary>
		public void DropLink ()
		{
			BluetoothGatt gatt;
			lock (sync) {
				gatt = connected;
				connected = null;
			}
			gatt?.LinkLost ();
		}

		internal byte[] Read (string characteristicUuid)
		{
			switch (characteristicUuid) {
			case BatteryLevelCharacteristic:
				return new [] { (byte)Battery };
			case DfuVersion:
				return new byte[] { 0x08, 0x00 };
			}
			return null;
		}

		internal void SetNotifications (string characteristicUuid, bool enable)
		{
			lock (sync)
				if (enable)
					notifying.Add (characteristicUuid);
				else
					notifying.Remove (characteristicUuid);
			StreamInsole ();
		}

		/// <summary>Takes one packet of a request: [0xFE, 2, length, count] opens a message, then packets 0, 1, ... and 0xFF.</summary>
		internal void Write (string characteristicUuid, byte[] packet)
		{
			if (DfuWrite (characteristicUuid, packet))
				return;
			if (IsClassic) {
				ClassicWrite (characteristicUuid, packet);
				return;
			}
			if (characteristicUuid != RequestCharacteristic || packet.Length < 2)
				return;
			byte[] message = null;
			lock (sync) {
				if (packet [0] == 0xFE && packet.Length >= 4) {
					incoming.Clear ();
					incomingLength = packet [2];
					incomingNext = 0;
					return;
				}
				if (incomingNext < 0 || (packet [0] != incomingNext && packet [0] != 0xFF) || packet.Length < 2 + packet [1]) {
					incomingNext = -1;
					return;
				}
				incoming.AddRange (packet.Skip (2).Take (packet [1]));
				incomingNext++;
				if (packet [0] != 0xFF)
					return;
				incomingNext = -1;
				if (incoming.Count != incomingLength)
					return;
				message = incoming.ToArray ();
			}
			if (message.Length >= HeaderSize)
				TakeRequestPart (message);
		}

		void TakeRequestPart (byte[] message)
		{
			byte op = message [0], type = message [1], arg = message [2], part = message [3], count = message [4];
			byte[] file;
			lock (sync) {
				if (part == 0)
					writes [type] = new List<byte> ();
				if (!writes.TryGetValue (type, out var data))
					return;
				data.AddRange (message.Skip (HeaderSize));
				if (part + 1 < count)
					return;
				writes.Remove (type);
				file = data.ToArray ();
				if (type == SilentAt) {
					SilentAt = null;
					return;
				}
			}
			if (op == OpConsole) { AnswerConsole (arg, file); return; }
			byte[] answer;
			if (op == OpWrite) {
				answer = Store (type, file) ? FileBytes (type, 0) : null;
				lock (sync)
					KeepState ();
				if (answer == null) {
					Reply (OpError, type, arg, new [] { ErrorBadFile });
					return;
				}
			} else {
				answer = FileBytes (type, arg);
				if (answer == null) {
					Reply (OpError, type, arg, new [] { ErrorNoSuchFile });
					return;
				}
			}
			Reply (op, type, arg, answer);
		}

		/// <summary>Sends the file in parts of 69 bytes, each framed in 20-byte packets, as notifications.</summary>
		void Reply (byte op, byte type, byte arg, byte[] file)
		{
			BluetoothGatt gatt;
			lock (sync) {
				gatt = connected;
				if (gatt == null || Silent || !notifying.Contains (ReplyCharacteristic))
					return;
			}
			int count = Math.Max (1, (file.Length + PartSize - 1) / PartSize);
			for (int part = 0; part < count; part++) {
				var message = new List<byte> { op, type, arg, (byte)part, (byte)count };
				message.AddRange (file.Skip (part * PartSize).Take (PartSize));
				int packets = Math.Max (1, (message.Count + 17) / 18);
				gatt.Notify (ReplyCharacteristic, new byte[] { 0xFE, 2, (byte)message.Count, (byte)(packets + 1) });
				for (int p = 0; p < packets; p++) {
					var packet = new byte[20];
					int size = Math.Min (18, message.Count - p * 18);
					packet [0] = p == packets - 1 ? (byte)0xFF : (byte)p;
					packet [1] = (byte)size;
					message.CopyTo (p * 18, packet, 2, size);
					gatt.Notify (ReplyCharacteristic, packet);
				}
			}
		}

		// ---- the files ----

		/// <summary>The file's bytes as the band holds it; null when it has no such file (or day).</summary>
		byte[] FileBytes (byte type, byte arg)
		{
			var f = new List<byte> ();
			lock (sync) {
				switch (type) {
				case INDEX:
					foreach (byte t in new [] { VERSION, SYSTEM_SETTINGS, TIME, USER, GOAL, CURRENT_TOTALS, OFFSET_TOTALS, MESSAGE, POPUP, DAY, HOUR, SLEEP, HEART_RATE })
						f.AddRange (new [] { t, t });
					for (int i = 0; i < Workouts.Count; i++)
						f.AddRange (new [] { (byte)(FirstWorkoutIndex + i), WORKOUT });
					f.AddRange (new [] { DebugIndex, DEBUG });
					break;
				case VERSION:
					foreach (string s in new [] { CsemVersion, IconVersion, Firmware }) {
						f.Add ((byte)s.Length);
						f.AddRange (Encoding.ASCII.GetBytes (s));
					}
					Put (f, Convert.ToInt32 (PairKey, 16), 2);
					break;
				case SYSTEM_SETTINGS:
					f.AddRange (SystemSettings);
					break;
				case TIME:
					DateTime now = Clock;
					f.AddRange (new [] { (byte)(now.Year - 2000), (byte)now.Month, (byte)now.Day, (byte)now.Hour, (byte)now.Minute, (byte)now.Second });
					break;
				case USER:
					var u = UserSettings;
					Put (f, u.StrideCm, 2); Put (f, u.WeightKgTenths, 2); Put (f, u.HeightCm, 2); Put (f, u.IsMale ? 1 : 0, 1); Put (f, u.Age, 1); Put (f, u.RestingRmr, 2);
					break;
				case GOAL:
					var g = GoalSettings;
					Put (f, g.Steps, 4); Put (f, g.WalkSteps, 4); Put (f, g.RunSteps, 4); Put (f, g.CycleSteps, 4); Put (f, g.Meters, 4);
					Put (f, g.CaloriesConsumed, 2); Put (f, g.CaloriesBurned, 2); Put (f, g.MoveMinutes, 2);
					Put (f, g.AlertStartHour, 1); Put (f, g.AlertStartMinute, 1); Put (f, g.AlertEndHour, 1); Put (f, g.AlertEndMinute, 1);
					break;
				case CURRENT_TOTALS:
					var today = Days.OrderBy (d => d.Date).LastOrDefault ();
					PutTotals (f, today != null ? DayTotals (today) : new Totals ());    // its own counts: the offsets are a file of their own
					break;
				case OFFSET_TOTALS:
					PutTotals (f, OffsetTotals);
					break;
				case MESSAGE:
					foreach (var m in Messages) {
						byte[] text = Encoding.ASCII.GetBytes (m.Text ?? "");
						f.AddRange (new [] { m.DayMask, (byte)m.Hour, (byte)m.Minute, (byte)text.Length });
						f.AddRange (text);
						f.Add (0);
					}
					break;
				case POPUP:
					var last = Popups.LastOrDefault () ?? new Popup { Text = "" };
					f.Add ((byte)last.Type);
					f.Add ((byte)last.Text.Length);
					f.AddRange (Encoding.ASCII.GetBytes (last.Text));
					break;
				case WORKOUT:
					int w = arg - FirstWorkoutIndex;
					if (w < 0 || w >= Workouts.Count)
						return null;
					PutWorkout (f, Workouts [w]);
					break;
				case DAY:
				case HOUR:
				case HEART_RATE:
					var days = Days.OrderBy (d => d.Date).Where (d => arg == AllDays || (int)d.Date.DayOfWeek == arg).ToList ();
					if (arg != AllDays && days.Count == 0)
						return null;
					foreach (var day in arg == AllDays ? days : days.Skip (days.Count - 1))
						PutDay (f, type, day);
					break;
				case SLEEP:
					var sleeps = Sleeps.OrderBy (s => s.When).ToList ();
					Put (f, sleeps.Count, 2);
					foreach (var s in sleeps)
						f.AddRange (new [] { (byte)(s.When.Year - 2000), (byte)s.When.Month, (byte)s.When.Day, (byte)s.When.Hour, (byte)s.When.Minute, SleepState (s.State) });
					break;
				case DEBUG:
					f.AddRange (Encoding.ASCII.GetBytes (Debug ?? ""));
					break;
				default:
					return null;
				}
			}
			return f.ToArray ();
		}

		/// <summary>Keeps a file the app wrote; false when the band does not take that file or it is too short.</summary>
		bool Store (byte type, byte[] f)
		{
			try {
				lock (sync) {
					switch (type) {
					case TIME:
						clockOffset = new DateTime (2000 + f [0], f [1], f [2], f [3], f [4], f [5]) - DateTime.Now;
						return true;
					case USER:
						UserSettings = new User { StrideCm = Get (f, 0, 2), WeightKgTenths = Get (f, 2, 2), HeightCm = Get (f, 4, 2), IsMale = f [6] != 0, Age = f [7], RestingRmr = Get (f, 8, 2) };
						return true;
					case GOAL:
						GoalSettings = new Goal {
							Steps = Get (f, 0, 4), WalkSteps = Get (f, 4, 4), RunSteps = Get (f, 8, 4), CycleSteps = Get (f, 12, 4), Meters = Get (f, 16, 4),
							CaloriesConsumed = (short)Get (f, 20, 2), CaloriesBurned = (short)Get (f, 22, 2), MoveMinutes = Get (f, 24, 2),
							AlertStartHour = f [26], AlertStartMinute = f [27], AlertEndHour = f [28], AlertEndMinute = f [29] };
						return true;
					case SYSTEM_SETTINGS:
						if (f.Length < 9 || f.Length < 9 + f [8])
							return false;
						SystemSettings = f;
						return true;
					case OFFSET_TOTALS:
						OffsetTotals = new Totals {
							CaloriesConsumed = (short)Get (f, 0, 2), CaloriesBurned = (short)Get (f, 2, 2), Steps = Get (f, 4, 4), WalkSteps = Get (f, 8, 4), RunSteps = Get (f, 12, 4),
							CycleSteps = Get (f, 16, 4), OtherSteps = Get (f, 20, 4), Meters = Get (f, 24, 4), WalkMeters = Get (f, 28, 4), RunMeters = Get (f, 32, 4), HeartRate = f [36] };
						return true;
					case MESSAGE:
						var messages = new List<Message> ();
						for (int at = 0; at < f.Length; at += 5 + f [at + 3])
							messages.Add (new Message { DayMask = f [at], Hour = f [at + 1], Minute = f [at + 2], Text = Encoding.ASCII.GetString (f, at + 4, f [at + 3]) });
						Messages = messages;
						return true;
					case POPUP:
						Popups.Add (new Popup { Type = f [0], Text = Encoding.ASCII.GetString (f, 2, f [1]) });
						return true;
					}
				}
			} catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException) {
			}
			return false;
		}

		void PutDay (List<byte> f, byte type, Day day)
		{
			f.AddRange (new [] { (byte)day.Date.DayOfWeek, (byte)(day.Date.Year - 2000), (byte)day.Date.Month, (byte)day.Date.Day });
			if (type == DAY) {
				PutTotals (f, DayTotals (day));
			} else if (type == HOUR) {
				f.Add (24);
				for (int h = 0; h < 24; h++) {
					f.Add ((byte)h);
					PutTotals (f, HourTotals (day.Hours.Where (x => x.At == h)));
				}
			} else {
				f.Add ((byte)day.HeartRates.Count);
				foreach (var g in day.HeartRates) {
					f.AddRange (new [] { (byte)(g.Flat ? 1 : 0), (byte)g.Start.Hours, (byte)g.Start.Minutes });
					Put (f, g.Interval, 2);
					f.Add ((byte)g.Bpm.Count);
					f.AddRange (g.Bpm.Select (b => (byte)b));
				}
			}
		}

		static void PutWorkout (List<byte> f, Workout w)
		{
			DateTime start = w.Date + w.Start, end = w.Date + w.End;
			foreach (var t in new [] { start, end })
				f.AddRange (new [] { (byte)(t.Year - 2000), (byte)t.Month, (byte)t.Day, (byte)t.Hour, (byte)t.Minute, (byte)t.Second });
			Put (f, w.Steps, 4);
			Put (f, w.Meters, 4);
			Put (f, w.Calories, 2);
			Put (f, (int)Math.Round ((w.KphByMinute.Count > 0 ? w.KphByMinute.Average () : 0) * 100), 2);
			Put (f, (int)Math.Round ((w.KphByMinute.Count > 0 ? w.KphByMinute.Max () : 0) * 100), 2);
			int minutes = Math.Max (w.KphByMinute.Count, w.BpmByMinute.Count);
			Put (f, minutes, 2);
			for (int i = 0; i < minutes; i++) {
				Put (f, (int)Math.Round ((i < w.KphByMinute.Count ? w.KphByMinute [i] : 0) * 10), 2);
				f.Add ((byte)(i < w.BpmByMinute.Count ? w.BpmByMinute [i] : 0));
			}
		}

		static Totals DayTotals (Day day)
		{
			var totals = HourTotals (day.Hours);
			totals.CaloriesConsumed = day.CaloriesIn;
			return totals;
		}

		/// <summary>The band's counters over some hours: walk and run steps and meters make the totals; the heart rate is their average.</summary>
		static Totals HourTotals (IEnumerable<Hour> hours)
		{
			var list = hours.ToList ();
			var rates = list.Where (h => h.HeartRate > 0).ToList ();
			int walk = list.Sum (h => h.WalkSteps), run = list.Sum (h => h.RunSteps);
			int walkMeters = list.Sum (h => h.WalkMeters), runMeters = list.Sum (h => h.RunMeters);
			return new Totals {
				CaloriesBurned = list.Sum (h => h.Calories), Steps = walk + run, WalkSteps = walk, RunSteps = run,
				Meters = walkMeters + runMeters, WalkMeters = walkMeters, RunMeters = runMeters,
				HeartRate = rates.Count > 0 ? (int)Math.Round (rates.Average (h => h.HeartRate)) : 0 };
		}

		static void PutTotals (List<byte> f, Totals t)
		{
			Put (f, t.CaloriesConsumed, 2); Put (f, t.CaloriesBurned, 2);
			foreach (int v in new [] { t.Steps, t.WalkSteps, t.RunSteps, t.CycleSteps, t.OtherSteps, t.Meters, t.WalkMeters, t.RunMeters })
				Put (f, v, 4);
			Put (f, t.HeartRate, 1);
		}

		static byte SleepState (string state)
		{
			switch (state) {
			case "deep": return 2;
			case "light": return 1;
			default: return 0;
			}
		}

		static void Put (List<byte> f, int value, int length)
		{
			for (int i = 0; i < length; i++)
				f.Add ((byte)(value >> (8 * i)));
		}

		static int Get (byte[] f, int at, int length)
		{
			int value = 0;
			for (int i = 0; i < length; i++)
				value |= f [at + i] << (8 * i);
			return value;
		}
	}
}
