/*
 * Works out one night's sleep from hourly chart values: bed time, wake-up time, totals of sleep,
 * light, deep and awake time, and how many times the user woke. Week and month figures sum each
 * night's sleepTotal. Two days of hourly values, yesterday's then the given day's, form one list
 * in which index 0 is yesterday at midnight and 24 is the given day at midnight. The band
 * setting's bed and wake-up hours choose the window within that list. Fenrevio Axis bands use
 * SleepDataByNightWithNaps instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// sleepToBed and sleepWakeUp are hours on the two-day axis, e.g. 22.5 is 22:30 yesterday and
	/// 31.25 is 07:15 on the given day. The totals are sums of the hourly values.
	/// </summary>
	public class SleepDataByNight
	{

        public float sleepToBed;
        public float sleepWakeUp;
        public float sleepTotal;
        public float sleepLightTotal;
        public float sleepDeepTotal;
        public float sleepAwakeTotal;
        public int timesWokenUp;

        public static SleepDataByNight Empty
        {
            // -1 for both times marks a night with no sleep found. A plain new instance, by
            // contrast, has 0 everywhere.
            get { return new SleepDataByNight() {sleepToBed = -1, sleepWakeUp = -1}; }
        }

        public static SleepDataByNight GetNightData(ChartDataManager ChartDataManager, DateTime currentDate)
		{
		    if (FitnessBandService.IsFenrevioAxis())
		    {
		        return SleepDataByNightWithNaps.GetNightDataWithNaps(ChartDataManager, currentDate);
		    }

		    return GetNightDataNoNaps(ChartDataManager, currentDate);
		}

        
        
        private static SleepDataByNight GetNightDataNoNaps(ChartDataManager ChartDataManager, DateTime currentDate)
        {
            var defaultDate = new DateTime(1, 1, 1);
            // A default date gives all zeros rather than Empty.
            if (currentDate == defaultDate)
            {
                return new SleepDataByNight();
            }

            var dataByNight = new SleepDataByNight();
            var totalSleepHours = GetSleepHours(ChartDataManager, currentDate, "SLEEP");
            var lightSleepHours = GetSleepHours(ChartDataManager, currentDate, "SLEEP_LIGHT");
            var deepSleepHours = GetSleepHours(ChartDataManager, currentDate, "SLEEP_DEEP");
            var awakeSleepHours = GetSleepHours(ChartDataManager, currentDate, "SLEEP_AWAKE");

            // If there is no sleep anywhere in the two days, the result is Empty.
            if (!SleepFound(totalSleepHours))
            {
                return Empty;
            }

            var setting = SyncingLayer.Instance.GetFitnessBandSetting();
            // With bed at 22 and wake at 7, the window runs from index 22 (yesterday 22:00) and
            // wake-up is looked for at 31 (07:00 on the given day). When WakeUpHour is greater
            // than ToBedHour, both fall on the given day; for example, bed 1 and wake 9 give 25
            // and 33.
            var toBedHour = setting.ToBedHour;
            var wakeupHour = setting.WakeUpHour + DateTimeUtils.HoursInDay;
            if (ToBedAndWakeUpInSameDay(setting))
            {
                toBedHour = setting.ToBedHour + DateTimeUtils.HoursInDay;
            }

            dataByNight.sleepToBed = GetToBedTime(toBedHour, totalSleepHours, ChartDataManager, currentDate);
            dataByNight.sleepWakeUp = GetWakeUpTime(wakeupHour, totalSleepHours, awakeSleepHours, ChartDataManager, currentDate);
            // Each total covers the 24 slots that start at the bed hour.
            dataByNight.sleepAwakeTotal = GetTotalSleep(toBedHour, awakeSleepHours);
            dataByNight.sleepDeepTotal = GetTotalSleep(toBedHour, deepSleepHours);
            dataByNight.sleepLightTotal = GetTotalSleep(toBedHour, lightSleepHours);
            // Awake time is taken out of the sleep total; for example, 8.0 hours of sleep with 0.5
            // awake gives 7.5.
            dataByNight.sleepTotal = GetTotalSleep(toBedHour, totalSleepHours) - dataByNight.sleepAwakeTotal;

            dataByNight.timesWokenUp = ChartDataManager.GetTimesWokenUp(currentDate);
            
            return dataByNight;
        }

        protected static bool ToBedAndWakeUpInSameDay(FitnessBandSetting setting)
        {
            return setting.WakeUpHour > setting.ToBedHour;
        }

        private static float GetTotalSleep(int hour, List<float> sleepHours)
        {
            // Sums 24 consecutive slots starting at the given hour; for example, hour 22 covers
            // indexes 22 to 45. Take stops early at the end of the list.
            return sleepHours.Skip(hour).Take(DateTimeUtils.HoursInDay).Sum();
        }

        protected static bool SleepFound(List<float> sleepHours)
        {
            // Checks the whole two-day list, not just the night's window.
            return sleepHours.Sum() > 0;
        }

        protected static List<float> GetSleepHours(ChartDataManager chart, DateTime currentDate, string sleepType)
        {
            // Yesterday's values go first so the given day's hours continue at the next index.
            var yesterdayList = chart.GetValueForHour(currentDate.AddDays(-1), sleepType);
            var todayList = chart.GetValueForHour(currentDate, sleepType);
            var sleepHours = new List<float>();
            sleepHours.AddRange(yesterdayList);
            sleepHours.AddRange(todayList);
            return sleepHours;
        }

        protected static float GetToBedTime(int hour, List<float> sleepHours, ChartDataManager chart, DateTime currentDate)
        {
            // Finds the first slot with any sleep, starting at the bed hour and scanning up to 24
            // slots; indexes outside the list are skipped. Returns 0 when no slot has sleep.
            for (var i = hour; i < hour + DateTimeUtils.HoursInDay; i++)
            {
                if (i >= 0 && i < sleepHours.Count)
                {
                    if (sleepHours[i] > 0)
                    {
                        // Indexes 24 and up belong to the given day and lower ones to yesterday;
                        // the modulo gives the hour within that day. For example, index 23 with
                        // 1800 s gives 23.5.
                        var hourDate = i >= DateTimeUtils.HoursInDay ? currentDate : currentDate.AddDays(-1);
                        var toBedSeconds = chart.GetToBedForHour(hourDate, i % DateTimeUtils.HoursInDay);
                        return i + toBedSeconds/3600f;
                    }
                }
            }
            return 0;
        }

        
        /// <summary>
        /// Starts at the wake-up hour and walks from there. A partly-slept hour, or a fully slept
        /// hour with awake time, gives the exact time within that hour. An empty hour after a full
        /// one gives the start of the empty hour. Otherwise an empty hour steps back and a slept
        /// hour steps forward. For example, if slot 31 is empty and slot 30 holds 0.4, the result
        /// is the exact time inside hour 30. An hour outside the list gives 0.
        /// </summary>
        protected static float GetWakeUpTime(int hour, List<float> totalSleepHours, List<float> awakeSleepHours, ChartDataManager chart, DateTime currentDate)
        {
            if (hour >= totalSleepHours.Count || hour < 0)
            {
                return 0;
            }
            if (IncompleteSleepInHour(hour, totalSleepHours))
            {
                return GetWakeUpForHour(hour, currentDate, chart);
            }
            //if the hour has connected sleep, but also awake
            if (FullSleepButAwakeInHour(hour, totalSleepHours, awakeSleepHours))
            {
                return GetWakeUpForHour(hour, currentDate, chart);
            }
            //if the hour has no sleep and the hour before has full sleep
            if (NoSleepFoundInHour(hour, totalSleepHours) && FullSleepInHour(hour - 1, totalSleepHours))
            {
                return hour;
            }
            if (NoSleepFoundInHour(hour, totalSleepHours))
            {
                var newHour = hour - 1;
                return GetWakeUpTime(newHour, totalSleepHours, awakeSleepHours, chart, currentDate);
            }
            else
            {
                var newHour = hour + 1;
                return GetWakeUpTime(newHour, totalSleepHours, awakeSleepHours, chart, currentDate);
            }
        }

        private static bool NoSleepFoundInHour(int hour, List<float> totalSleepHours)
        {
            // An hour outside the list counts as having no sleep.
            if (hour >= totalSleepHours.Count || hour < 0)
            {
                return true;
            }
            return totalSleepHours[hour] == 0;
        }

        private static bool FullSleepInHour(int hour, List<float> totalSleepHours)
        {
            if (hour >= totalSleepHours.Count || hour < 0)
            {
                return false;
            }
            // A value of 1 or more counts as a fully slept hour.
            return totalSleepHours[hour] >= 1;
        }

        private static bool IncompleteSleepInHour(int hour, List<float> totalSleepHours)
        {
            if (hour >= totalSleepHours.Count || hour < 0)
            {
                return false;
            }
            return totalSleepHours[hour] < 1 && totalSleepHours[hour] > 0;
        }

        private static bool FullSleepButAwakeInHour(int hour, List<float> totalSleepHours, List<float> awakeSleepHours)
        {
            if (hour >= totalSleepHours.Count || hour >= awakeSleepHours.Count || hour < 0)
            {
                return false;
            }
            // Needs exactly 1 hour of sleep and some awake time in the same slot.
            return totalSleepHours[hour] == 1 && awakeSleepHours[hour] > 0;
        }
        
        private static float GetWakeUpForHour(int hour, DateTime currentDate, ChartDataManager cdm)
        {
            // Maps an index on the two-day axis to a date and hour, the same way GetToBedTime
            // does.
            var wakeUpDate = hour >= DateTimeUtils.HoursInDay ? currentDate : currentDate.AddDays(-1);
            var wakeUpSeconds = cdm.GetWakeUpForHour(wakeUpDate, hour % DateTimeUtils.HoursInDay);
            return hour + wakeUpSeconds/3600f;
        }


        public static float getWeekSleepData(ChartDataManager chartDataManager, DateTime sunday)
        {
            float sumData = 0;
            DateTime currentDate = sunday;

            // Seven nights starting at the given day; nights with no data add 0 to the sum.
            for (var i = 0; i < 7; i++)
            {
                var currentData = GetNightData(chartDataManager, currentDate);

                sumData += currentData.sleepTotal;
                currentDate = currentDate.DatePlusDays(1);
            }
            return sumData;
        }

        public static float getMonthSleepData(ChartDataManager chartDataManager, DateTime firstDayInMonth)
        {
            float sumData = 0;
            DateTime currentDate = firstDayInMonth;

            // Runs until the month changes, so a 30-day month adds 30 nights. A start date in the
            // middle of the month covers only the rest of that month.
            while (currentDate.Month == firstDayInMonth.Month)
            {
                
                var currentData = GetNightData(chartDataManager, currentDate);
                sumData += currentData.sleepTotal;
                currentDate = currentDate.DatePlusDays(1);
            }
            return sumData;
        }
    }

}
