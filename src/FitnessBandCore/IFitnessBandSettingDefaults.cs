/*
 * Declares the default values a band setup supplies: where the band is worn, display and alert
 * switches, bed and wake times, idle minutes, body measurements and heart-rate options.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLiteNetExtensions.Attributes;
using SQLite;

namespace FitnessBandCore
{
	public interface IFitnessBandSettingDefaults
	{
		FitnessBandSetting.SensorLocation DefaultBandLocation { get; }
		bool ClockTwelveHourSetting { get; }
		bool ManualSleepSetting { get; }
		bool IsIdleTimeSettingOn { get; }
		bool DontShowMessagesOnBand { get; }
		bool DefaultMotorSetting { get; }
		bool IsMetricSetting { get; }
		bool DefaultGenderMale { get; }
		bool DefaultHeartRateSetting { get; }
		bool DefaultSleepingHeartRateSetting { get; }
		bool DefaultDoubleTapToWakeScreen { get; }
		/// <summary>
		/// Bed and wake times are given as separate hour and minute values, not as one combined
		/// value.
		/// </summary>
		int ToBedHour { get; }
		int ToBedMinute { get; }
		int WakeUpHour { get; }
		int WakeUpMinute { get; }
		int IdleTimeMinutes { get; }
		int DefaultHeightCm { get; }
		int DefaultAge { get; }
		int DefaultHeartRateInterval { get;}
		double DefaultWeightKg { get; }
		byte DefaultDisplayTimeout { get; }
	}
}
