/*
 * Holds one recorded sleep session with minute-resolution start and end fields, hour-and-minute
 * totals for sleep, deep, light, awake and target, and a sleep type for each five-minute interval.
 * StartDate and EndDate build DateTime values from the fields with seconds fixed at zero.
 */
using System;
using System.Collections.Generic;
using bellalio;

namespace FitnessBandCore
{
	public class SleepData
	{
		public SleepData()
		{
			// The list starts empty, so interval values can be added without a null check.
			SleepTypesPer5Mins = new List<int>();
		}

		public int StartMinute { get; set; }

		public int StartHour { get; set; }

		public int StartDay { get; set; }

		public int StartMonth { get; set; }

		public int StartYear { get; set; }


		public int EndMinute { get; set; }

		public int EndHour { get; set; }

		public int EndDay { get; set; }

		public int EndMonth { get; set; }

		public int EndYear { get; set; }


		public int TotalSleepMinutes { get; set; }

		public int TotalSleepHours { get; set; }


		public int DeepSleepMinutes { get; set; }

		public int DeepSleepHours { get; set; }


		public int LightSleepMinutes { get; set; }

		public int LightSleepHours { get; set; }


		public int AwakeMinutes { get; set; }

		public int AwakeHours { get; set; }


		public int SleepTargetMinutes { get; set; }

		public int SleepTargetHours { get; set; }

		public List<int> SleepTypesPer5Mins { get; set; }

		public bool IsValid
		{
			get
			{
				// Fields are bounded one at a time, so 31 February passes; StartYear must be at
				// least 1, meaning 2001 or later.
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
				EndYear > 0 &&
				EndMonth > 0 &&
				EndMonth < 13 &&
				EndDay > 0 &&
				EndDay < 32 &&
				EndHour >= 0 &&
				EndHour <= 23 &&
				EndMinute >= 0 &&
				EndMinute <= 59;
			}
		}

		public DateTime StartDate
		{
			get
			{
				return new DateTime(2000 + StartYear, StartMonth, StartDay, StartHour, StartMinute, 0, DateTimeKind.Local);
			}
		}

		public DateTime EndDate
		{
			get
			{
				return new DateTime(2000 + EndYear, EndMonth, EndDay, EndHour, EndMinute, 0, DateTimeKind.Local);
			}
		}
	}
}
