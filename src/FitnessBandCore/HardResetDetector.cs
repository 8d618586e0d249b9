/*
 * Decides whether the band has lost its counts since the last sync (a hard reset). The static
 * TotalsIndicateHardReset compares the band's running totals with today's database records that
 * were already synced to the device. The instance path takes one DailyData and applies three
 * hourly heuristics; it signals a reset by throwing HardResetException, not by returning a value.
 * Both paths read shared state: the syncing layer's session and data manager, user prefs, and
 * static offset totals.
 */
using System;
using System.Linq;

using bellalio;

namespace FitnessBandCore
{
    public class HardResetException : Exception { }

    public class HardResetDetector
    {
        readonly DailyData dailyData;

        public HardResetDetector(DailyData dailyData)
        {
           this.dailyData = dailyData;
        }

        /// <summary>
        /// Accepts totals from band and compares against totals in db to determine whether a hard reset has occurred
        /// </summary>
        public static bool TotalsIndicateHardReset(int caloriesBurned, int steps, int distance)
        {
            // The window is today's local day, from its start to its end, measured in seconds.
            var startSec = DateTimeUtils.BeginningOfDayLocal(DateTime.Now);
            var endSec = DateTimeUtils.EndOfDayLocal(DateTime.Now);

            // Only items already synced to the device are counted, since those are the values the
            // band should already include.
            var stepItems = from n in SyncingLayer.Instance.FitnessBandDataManager.GetStepItems(SyncingLayer.Instance.UserSession.UserId, startSec, endSec)
                          where n.SyncedToDevice == true
                          select n;

            var caloriesBurnedItems = from n in SyncingLayer.Instance.FitnessBandDataManager.GetCalorieBurnedItems(SyncingLayer.Instance.UserSession.UserId, startSec, endSec)
                                where n.SyncedToDevice == true
                                select n;

            var distanceItems = from n in SyncingLayer.Instance.FitnessBandDataManager.GetDistanceItems(SyncingLayer.Instance.UserSession.UserId, startSec, endSec)
                                where n.SyncedToDevice == true
                                select n;

            int localTotalCaloriesBurned = caloriesBurnedItems.Sum(x => x.Calories);
            int localTotalSteps = stepItems.Sum(x => x.Steps);
            int localTotalDistance = distanceItems.Sum(x => x.Meters);
            
            Logger.L("FitnessBandSyncer", string.Format("Local totals: CaloriesBurned: {0}, Steps: {1}, Distance: {2}",localTotalCaloriesBurned, localTotalSteps, localTotalDistance));
            Logger.L("FitnessBandSyncer", string.Format("Band totals: CaloriesBurned: {0}, Steps: {1}, Distance: {2}",caloriesBurned, steps, distance));

            // A reset is assumed if any local total exceeds the band's. For example, local steps
            // of 5000 against band steps of 1200 returns true, while equal or higher band values
            // return false.
            return localTotalCaloriesBurned > caloriesBurned || localTotalSteps > steps || localTotalDistance > distance;
        }


        /// <summary>
        /// Accepts a DailyData object and analyzes relations to detect a hard reset
        /// </summary>
        public void ThrowIfHardResetDetected()
        {
            // The check is skipped for past days and while values are still pending to be written
            // to the device.
            if (dailyData.IsToday() && !UserPrefs.GetBool(PrefConsts.SHOULD_SET_VALUES_TO_DEVICE))
            {
                if(DailyDataIndicatesHardReset())
                    throw new HardResetException();
            }
        }

        /// <summary>
        /// Detects if hard reset by analyzing dailyData structure
        /// </summary>        
        private bool DailyDataIndicatesHardReset()
        {
            if (dailyData.Hourlies == null || dailyData.DbHourlies == null)
                throw new ArgumentException("Hourlies and DbHourlies should not be null");

            // All three checks run without short-circuiting, so the log line shows each result.
            bool hourliesIndicateReset = HourliesIndicateHardReset();
            bool offsetsIndicateReset = OffsetTotalsIndicateHardReset();
            bool webDiffIndicatesReset = WebDiffIndicatesHardReset();

            if (hourliesIndicateReset || offsetsIndicateReset || webDiffIndicatesReset)
            {
                Logger.L("FitnessBandSyncer", string.Format("DailyDataIndicatesHardReset hourlies:{0} offsets:{1} webDiff:{2}", hourliesIndicateReset, offsetsIndicateReset, webDiffIndicatesReset));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reset was confirmed if band had xyzCals < db xyzCals
        /// </summary>        
        private bool HourliesIndicateHardReset()
        {
            // FindIndex returns -1 when no hour qualifies; ElementAtOrDefault(-1) then gives null
            // instead of throwing, and the check below returns false.
            int firstHourWithCalorieInfoFromBand = dailyData.DbHourlies.FindIndex(x => x != null && ((x.CaloriesBurned - x.CaloriesBurnedMissingFromHourOnBand) != 0));
            var firstBandHourly = dailyData.Hourlies.ElementAtOrDefault(firstHourWithCalorieInfoFromBand);
            var firstDbHourly = dailyData.DbHourlies.ElementAtOrDefault(firstHourWithCalorieInfoFromBand);

            if (firstHourWithCalorieInfoFromBand == -1 || firstBandHourly == null || firstDbHourly == null)
                return false;

            // Lower band values than stored values for that first hour mean the band restarted
            // from a smaller count.
            bool caloriesConfirmed = firstBandHourly.CaloriesBurned < firstDbHourly.CaloriesBurned;
            bool distanceConfirmed = firstBandHourly.DistanceMeters < firstDbHourly.DistanceMeters;
            bool stepsConfirmed = firstBandHourly.Step < firstDbHourly.Step;
            if (caloriesConfirmed || distanceConfirmed || stepsConfirmed)
            {
                Logger.L("FitnessBandSyncer", string.Format("HourliesIndicateHardReset cals:{0} dist:{1} step:{2}", caloriesConfirmed, distanceConfirmed, stepsConfirmed));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reset was confirmed if any cals missing from band and offset cals are zero
        /// </summary>        
        private bool OffsetTotalsIndicateHardReset()
        {
            // This heuristic applies only to FitPro, and the web-diff check applies only to other
            // bands, so exactly one of the two is active for any band.
            if(!dailyData.IsFitPro())
                return false;

            bool anyHourWithMissingCalsFromBand = dailyData.DbHourlies.Any(x => x.CaloriesBurnedMissingFromHourOnBand != 0);
            // This reads static offset totals held by GetCurrentCalorieCommunication, so it
            // depends on those totals having been filled earlier in the sync.
            bool totalCaloriesBurnedZeroWithMissingCalsFromBand = GetCurrentCalorieCommunication.OffsetTotals.caloriesBurned == 0;

            if (anyHourWithMissingCalsFromBand && totalCaloriesBurnedZeroWithMissingCalsFromBand)
            {
                Logger.L("FitnessBandSyncer", string.Format("OffsetTotalsIndicateHardReset calsMissingFromBand:{0} calsBurned:{1}", anyHourWithMissingCalsFromBand, totalCaloriesBurnedZeroWithMissingCalsFromBand));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reset was confirmed if band calorie burned + missing db calorie burned < last known db calorie burned values
        /// </summary>        
        private bool WebDiffIndicatesHardReset()
        {
            if (dailyData.IsFitPro())
                return false;

            // Both hourly lists must have at least 24 entries, or indexing throws.
            for (int i = 0; i < 24; i++)
            {
                // The web-diff term appears on both sides, so the test reduces to band calories <
                // missing calories. For example, band 40 and missing 50 give 40 + w − 50 < w,
                // which is true.
                if (dailyData.Hourlies[i].CaloriesBurned + dailyData.DbHourlies[i].WebDiffCalsBurned - dailyData.DbHourlies[i].CaloriesBurnedMissingFromHourOnBand < dailyData.DbHourlies[i].WebDiffCalsBurned)
                {
                    Logger.L("FitnessBandSyncer", string.Format("WebDiffIndicatesHardReset CaloriesBurned:{0} WebDiffCalsBurned:{1} hour:{2}", dailyData.Hourlies[i].CaloriesBurned, dailyData.DbHourlies[i].WebDiffCalsBurned, i));
                    return true;
                }
            }
            return false;
        }    
    }
}
