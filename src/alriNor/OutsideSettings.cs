/*
 * Per-user settings row for voice prompts, metronome, sensors and display. The repository finds it
 * by UserId, the owning User's _pk, and User reaches it as Settings.
 */
using SQLiteNetExtensions.Attributes;
using SQLite;
namespace alriNor
{
	public class OutsideSettings : OutsideDatabaseObject
	{
		public OutsideSettings()
		{
		}
		[ForeignKey(typeof(User))]
		public int UserId { get; set; }

		/// <summary>
		/// VoiceEnabled and the per-metric Voice*Enabled flags are separate columns; nothing in
		/// this class ties one to another.
		/// </summary>
		public bool VoiceEnabled { get; set; }

		public double VoiceVolume { get; set; }

		public bool MetronomeEnabled { get; set; }

		public string Frequency { get; set; }

		public int Ratio { get; set; }

		public double MetronomeVolume { get; set; }

		/// <summary>
		/// Stored as an int, not a bool, so it can hold more than two values.
		/// </summary>
		public int NightMode { get; set; }

		public bool CadenceSensor { get; set; }

		public bool HeartRateMonitor { get; set; }

		public string GPSSourceSelect { get; set; }

		public string Voice { get; set; }

		public int VoicePitch { get; set; }

		public int VoiceRate { get; set; }

		public int VoiceTimeInterval { get; set; }

		public int VoiceDistanceInterval { get; set; }

		public bool VoiceTimeEnabled { get; set; }

		public bool VoiceCaloriesEnabled { get; set; }

		public bool VoicePaceEnabled { get; set; }

		public bool VoiceDistanceEnabled { get; set; }

		public bool VoiceSpeedEnabled { get; set; }

		public bool VoiceHeartRateEnabled { get; set; }

		public bool VoiceElevationGainEnabled { get; set; }

		public bool VoiceGpsSignalEnabled { get; set; }
	}
}
