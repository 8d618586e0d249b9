/*
 * Callback contract for run, sleep and daily records received from the band; sleep arrives as an
 * item list or as a whole record.
 */
using System.Collections.Generic;

namespace FitnessBandCore
{
    public interface FitnessBandCommCallbacks
    {
        void RunDataReceived(RunData runData);
        void SleepDataReceived(List<SleepItem> sleepItems);
        void SleepDataReceived(SleepData sleepData);
        /// <summary>
        /// Both flags default to false, so callers can pass only the data.
        /// </summary>
        void DailyDataReceived(DailyData dailyData, bool saveOnSameThread = false, bool skipHourlies = false);
    }
}
