// The simulated band's memory across the host's runs, as a band keeps what it was told while the
// phone restarts: loaded with keepState (the host's --band), it writes what the app set (clock,
// user, goal and system settings, offset totals, messages, popups; a classic band's watch settings,
// strides, in-calories and its erase) to <band file>.state.json beside its file after each such
// write, and reads it back at the next load. The days, nights and workouts still come from the band
// file, so days added to it arrive at the next sync; the nights and workouts a classic band erased
// stay erased. Offset totals and in-calories count for the day they were set only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace Android.Bluetooth
{
	public partial class SimulatedBand
	{
		string statePath;

		class State
		{
			public DateTime Day;
			public TimeSpan ClockOffset;
			public User UserSettings;
			public Goal GoalSettings;
			public byte[] SystemSettings;
			public Totals OffsetTotals;
			public List<Message> Messages;
			public List<Popup> Popups;
			public byte[][] ClassicSettings;
			public int WalkStrideCm, RunStrideCm;
			public int? CaloriesInToday;
			public Dictionary<int, int[]> AddedToday;
			/// <summary>When a classic band last erased its nights and workouts.</summary>
			public DateTime? ErasedAt;
		}

		DateTime? erasedAt;

		/// <summary>Reads a band from its JSON file, with what it kept from earlier runs when keepState, and puts it in range.</summary>
		public static SimulatedBand Load (string path, bool keepState)
		{
			var band = Load (path);
			if (!keepState)
				return band;
			band.statePath = Path.ChangeExtension (path, ".state.json");
			if (File.Exists (band.statePath))
				band.Restore (JsonConvert.DeserializeObject<State> (File.ReadAllText (band.statePath)));
			return band;
		}

		void Restore (State kept)
		{
			clockOffset = kept.ClockOffset;
			UserSettings = kept.UserSettings ?? UserSettings;
			GoalSettings = kept.GoalSettings ?? GoalSettings;
			SystemSettings = kept.SystemSettings ?? SystemSettings;
			Messages = kept.Messages ?? Messages;
			Popups = kept.Popups ?? Popups;
			if (kept.ClassicSettings != null)
				Array.Copy (kept.ClassicSettings, ClassicSettings, Math.Min (kept.ClassicSettings.Length, ClassicSettings.Length));
			WalkStrideCm = kept.WalkStrideCm;
			RunStrideCm = kept.RunStrideCm;
			if (kept.Day == DateTime.Today) {
				OffsetTotals = kept.OffsetTotals ?? OffsetTotals;
				CaloriesInToday = kept.CaloriesInToday;
				AddedToday = kept.AddedToday ?? AddedToday;
			}
			erasedAt = kept.ErasedAt;
			if (erasedAt != null) {
				Sleeps.RemoveAll (s => s.When <= erasedAt);
				Workouts.RemoveAll (w => w.Date + w.End <= erasedAt);
			}
		}

		/// <summary>Writes what the app set beside the band file (when loaded with keepState).</summary>
		void KeepState ()
		{
			if (statePath == null)
				return;
			var kept = new State {
				Day = DateTime.Today, ClockOffset = clockOffset, UserSettings = UserSettings, GoalSettings = GoalSettings,
				SystemSettings = SystemSettings, OffsetTotals = OffsetTotals, Messages = Messages, Popups = Popups,
				ClassicSettings = ClassicSettings, WalkStrideCm = WalkStrideCm, RunStrideCm = RunStrideCm, CaloriesInToday = CaloriesInToday, AddedToday = AddedToday,
				ErasedAt = erasedAt,
			};
			File.WriteAllText (statePath, JsonConvert.SerializeObject (kept, Formatting.Indented));
		}
	}
}
