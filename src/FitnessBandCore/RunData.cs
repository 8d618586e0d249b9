/*
 * Holds one recorded run as separate integer fields for start and end timestamps, exercise and
 * rest durations and totals, plus per-minute speed and heart-rate lists. The DateTime properties
 * assemble those fields on every read. Years are treated as an offset from 2000, and durations are
 * packed onto 1 January 2000. IsValid range-checks the timestamp fields only.
 */
using System;
using System.Collections.Generic;
using bellalio;

namespace FitnessBandCore
{
	public class RunData
	{
		public RunData()
		{
			// Both lists start empty rather than null, so per-minute readings can be appended
			// straight away.
			AverageSpeedsKphPerMin = new List<double>();
			HeartRatePerMin = new List<int>();
		}

		public int StartSecond { get; set; }

		public int StartMinute { get; set; }

		public int StartHour { get; set; }

		public int StartDay { get; set; }

		public int StartMonth { get; set; }

		public int StartYear { get; set; }


		public int EndSecond { get; set; }

		public int EndMinute { get; set; }

		public int EndHour { get; set; }

		public int EndDay { get; set; }

		public int EndMonth { get; set; }

		public int EndYear { get; set; }


		public int RunNumber { get; set; }

		public int ExerciseTimeHours { get; set; }

		public int ExerciseTimeMinutes { get; set; }

		public int ExerciseTimeSeconds { get; set; }

		public int ExerciseTimeMicroSeconds { get; set; }


		public int RestTimeHours { get; set; }

		public int RestTimeMinutes { get; set; }

		public int RestTimeSeconds { get; set; }

		public int RestTimeMicroSeconds { get; set; }

		public int TimesRested { get; set; }


		public int Steps { get; set; }

		public int DistanceMeters { get; set; }

		public int CaloriesBurned { get; set; }

		public double AverageSpeedkm { get; set; }

		public double MaxSpeedKph { get; set; }

		public List<double> AverageSpeedsKphPerMin { get; set; }

		public List<int> HeartRatePerMin { get; set; }


		public DateTime StartTime
		{
			get
			{
				// StartYear is an offset from 2000, so 24 gives 2024; any part out of DateTime's
				// range throws ArgumentOutOfRangeException.
				return new DateTime(2000 + StartYear, StartMonth, StartDay, StartHour, StartMinute, StartSecond, DateTimeKind.Local);
			}
		}

		public DateTime EndTime
		{
			get
			{
				return new DateTime(2000 + EndYear, EndMonth, EndDay, EndHour, EndMinute, EndSecond, DateTimeKind.Local);
			}
		}

		public DateTime ExerciseTime
		{
			get
			{
				// A duration is returned as a time of day on 1 January 2000; microseconds are
				// truncated to milliseconds (1500 gives 1), and hours above 23 throw.
				return new DateTime(2000, 1, 1, ExerciseTimeHours, ExerciseTimeMinutes, ExerciseTimeSeconds, ExerciseTimeMicroSeconds / 1000, DateTimeKind.Local);
			}
		}

		public DateTime RestTime
		{
			get
			{
				return new DateTime(2000, 1, 1, RestTimeHours, RestTimeMinutes, RestTimeSeconds, RestTimeMicroSeconds / 1000, DateTimeKind.Local);
			}
		}

		public bool IsValid
		{
			get
			{
				// Each field is bounded on its own, so day 31 of April passes here yet makes
				// StartTime throw; duration fields are not checked.
				return
					StartYear > 0 &&
				StartMonth > 0 &&
				StartMonth < 13 &&
				StartDay > 0 &&
				StartDay < 32 &&
				StartHour >= 0 &&
				StartHour <= 23 &&
				StartMinute >= 0 &&
				StartMinute <= 59 &&
				StartSecond >= 0 &&
				StartSecond <= 59 &&
				EndYear > 0 &&
				EndMonth > 0 &&
				EndMonth < 13 &&
				EndDay > 0 &&
				EndDay < 32 &&
				EndHour >= 0 &&
				EndHour <= 23 &&
				EndMinute >= 0 &&
				EndMinute <= 59 &&
				EndSecond >= 0 &&
				EndSecond <= 59;
			}
		}
	}
}
