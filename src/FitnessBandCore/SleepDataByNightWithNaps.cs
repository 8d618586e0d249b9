/*
 * Works out one night's sleep summary, including naps, from hourly chart series: total, light,
 * deep and awake sleep. It finds a fractional bed time, then a wake time, and totals each series
 * over the hours between them. Index positions in the series are hours, and searches can go past
 * hour 24 into the next day. An empty result is returned when there is no date, no sleep, or no
 * bed time found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bellalio;

namespace FitnessBandCore
{
	public class SleepDataByNightWithNaps : SleepDataByNight
	{     
	    /// <summary>
		/// Get the sleep values for a user by the day, including naps.
		/// </summary>
		public static SleepDataByNight GetNightDataWithNaps(ChartDataManager ChartDataManager, DateTime currentDate)
		{
			// An unset DateTime (year 1) means no date was chosen.
			DateTime empty = new DateTime(1,1,1);
			if(currentDate == empty)
			{
				return SleepDataByNight.Empty;
			}
			
			SleepDataByNight temp = new SleepDataByNight();

		    List<float> totalSleepHours  = GetSleepHours(ChartDataManager, currentDate, "SLEEP");
			List<float> lightSleepHours  = GetSleepHours(ChartDataManager, currentDate, "SLEEP_LIGHT");
			List<float> deepSleepHours   = GetSleepHours(ChartDataManager, currentDate, "SLEEP_DEEP");			
			List<float> awakeSleepHours  = GetSleepHours(ChartDataManager, currentDate, "SLEEP_AWAKE");			

			if(!SleepFound(totalSleepHours))
			{
				return SleepDataByNight.Empty;
			}

			FitnessBandSetting currentSetting = SyncingLayer.Instance.GetFitnessBandSetting();

		    // The search starts at the setting's ToBedHour, shifted by 24 when
		    // ToBedAndWakeUpInSameDay so that it points into the next-day part of the series.
		    int wakeUpHour = currentSetting.ToBedHour;
            if (ToBedAndWakeUpInSameDay(currentSetting))
            {
                wakeUpHour = currentSetting.ToBedHour + 24;
            }

		    temp.sleepToBed = GetToBedTimeNaps(wakeUpHour, totalSleepHours, awakeSleepHours, ChartDataManager, currentDate);            

		    // From here the integer bed hour is the start index used for every GetTotalSleep call.
		    wakeUpHour = (int)temp.sleepToBed;

			if(temp.sleepToBed == 0)
			{
				return SleepDataByNight.Empty;
			}

			temp.sleepWakeUp = GetWakeUpTimeNaps (temp.sleepToBed, totalSleepHours, awakeSleepHours, ChartDataManager, currentDate);

            int lengthHours = 24;
            // When wake time comes after bed time, the total is the fractional difference, and the
            // window runs from the bed hour through the wake hour inclusive: bed 22.5, wake 30.25
            // gives total 7.75 and length 31 − 22 = 9. Otherwise a 24-hour window is used, and the
            // total is sleep minus awake.
            if(temp.sleepToBed < temp.sleepWakeUp)
            {
                temp.sleepTotal = temp.sleepWakeUp - temp.sleepToBed;
                lengthHours = (int)(temp.sleepWakeUp + 1) - (int)temp.sleepToBed;
            }
            else
            {
				temp.sleepTotal =  GetTotalSleep(wakeUpHour, lengthHours, totalSleepHours) - GetTotalSleep(wakeUpHour, lengthHours, awakeSleepHours);
			}
			
            temp.sleepAwakeTotal =  GetTotalSleep(wakeUpHour, lengthHours, awakeSleepHours);

            temp.sleepDeepTotal =  GetTotalSleep(wakeUpHour, lengthHours, deepSleepHours); 

		    temp.sleepLightTotal =  GetTotalSleep(wakeUpHour, lengthHours, lightSleepHours);

			temp.timesWokenUp = ChartDataManager.GetTimesWokenUp(currentDate);
            
			return temp;
		}

         
		/// <summary>
		/// Gets the hours total.
		/// </summary>
		private static float GetTotalSleep(int startHour, int lengthHours, List<float> sleepHours)
		{

			// Skip and Take stop quietly at the end of the list, so a window running past the data
			// sums only the hours that exist.
			float totalMinutes =  sleepHours
				.Skip(startHour) // Start after morning
				.Take(lengthHours) // Last to before morning
                .Sum(); // Add them up
        
			return totalMinutes;
		}
        /// <summary>
        /// Gets the toBedTime
        /// </summary>
        protected static float GetToBedTimeNaps(int hour, List<float> totalSleepHours, List<float> awakeSleepHours, ChartDataManager chart, DateTime currentDate)
        {            
            // Scans backward from the start hour, no earlier than hour 12, to the nearest hour
            // with no sleep or fully awake.
            for (int i = hour; i >= 12; i--) //this should move back to the previous afternoon
            {
                if (totalSleepHours[i] == 0.0f || awakeSleepHours[i] >= 0.999f)
                {
                    hour = i;
                    break;
                }            
            }

            // Then walks forward to the first hour where sleep exceeds awake time; running off the
            // end returns 0, which the caller treats as no bed time.
            while(totalSleepHours[hour] == 0.0f || awakeSleepHours[hour] >= totalSleepHours[hour])
            {
                hour++;

                if (hour >= totalSleepHours.Count || hour >= awakeSleepHours.Count)
                {
                    return 0;
                }
            }

            return GetToBedTime(hour, totalSleepHours, chart, currentDate);
        }

        /// <summary>
        /// Gets the WakeUpTime
        /// </summary>
        protected static float GetWakeUpTimeNaps(float toBedTime, List<float> totalSleepHours, List<float> awakeSleepHours, ChartDataManager chart, DateTime currentDate)
        {
            int hour = (int)toBedTime;
            // If the bed time equals the hour plus its non-sleep and awake fractions, that hour
            // adds nothing more, so the search starts at the next hour.
            float fraction = hour + (1 - totalSleepHours[hour]) + awakeSleepHours[hour];
            if (fraction - toBedTime == 0) 
            	hour++;
            int nextHour = hour + 1;
            // The search moves one more hour forward when the next hour still has net sleep.
            if (toBedTime >= hour && nextHour < totalSleepHours.Count && totalSleepHours[nextHour] - awakeSleepHours[nextHour] > 0)
            {
            	hour++;
            }

            if (hour > totalSleepHours.Count)
            	return 0; // we've gone to the next day
            if (hour < 0)
            	return 0;
            
            // On this band the wake time is the first hour whose sleep is below 0.999, plus that
            // fraction: hour 31 with 0.4 gives 31.4.
            if (FitnessBandService.IsFenrevioAxis())
            {
                for (var i = hour; i < totalSleepHours.Count; i++)
                {
                    if (totalSleepHours[i] < 0.999f)
                    {
                        var remainder = totalSleepHours[i];
                        return (i + remainder);
                    }
                }
            }

			return GetWakeUpTime(hour, totalSleepHours, awakeSleepHours, chart, currentDate);
        }
	}
}
