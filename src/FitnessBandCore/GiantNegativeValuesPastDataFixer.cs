/*
 * Rebuilds each stored day of the user's step, distance and calorie-burned items as a DailyData
 * with one HourlyData per hour, passes it to FitnessBandDataHelper.CorrectInvalidValues, and saves
 * fresh hourly items when that call reports a change. Days are walked from the start of today
 * (local time) back to the day that holds the user's earliest activity item. A user preference
 * written at the end, together with a static IsRunning flag, keeps FixPastData to a single pass.
 * All times are integer seconds, so a day is 86400 and an hour 3600.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using bellalio;

namespace FitnessBandCore
{
    /// <summary>
    /// Class that fixes past data that has giant negative value. When this has been run once on a user,
    /// it will not need to run for future data syncs
    /// </summary>
    public class GiantNegativeValuesPastDataFixer
    {
        public GiantNegativeValuesPastDataFixer(FitnessBandDataManager dataManager, String userId)
        {
            DataManager = dataManager;
            UserId = userId;
        }

        public void FixPastData()
        {
            // Any one of these returns before IsRunning is set, so a skipped call leaves no state
            // behind.
            bool hasBeenRun = UserPrefs.GetBool(PAST_DATA_FIXER_HAS_BEEN_RUN);
            if (hasBeenRun || DataManager == null || UserId == null || GiantNegativeValuesPastDataFixer.IsRunning)
            {
                // Only run this once!
                return;
            }

            // Static, so it is shared by every instance, and a second FixPastData started while a
            // pass is under way returns at once.
            GiantNegativeValuesPastDataFixer.IsRunning = true;

            // We need to get every daily for the user and fix invalid data
            int currentDayBeginning = DateTimeUtils.BeginningOfDayLocal(DateTime.Now);
            int earliestDate = DataManager.GetEarliestActivityItemDate(UserId);

            // Go backwards for a slight performance enhancement
            for (int startOfDay = currentDayBeginning; startOfDay + SECONDS_IN_A_DAY > earliestDate; startOfDay -= SECONDS_IN_A_DAY)
            {
                int endOfDay = startOfDay + SECONDS_IN_A_DAY;
                IList<StepItem> steps = DataManager.GetStepItems(UserId, startOfDay, endOfDay);
                IList<DistanceItem> distances = DataManager.GetDistanceItems(UserId, startOfDay, endOfDay);
                IList<CalorieBurnedItem> calories = DataManager.GetCalorieBurnedItems(UserId, startOfDay, endOfDay);
                DailyData dailyData = new DailyData();

                for (int i = 0; i < dailyData.Hourlies.Count; i++)
                {
                    DailyData.HourlyData hourlyData = new DailyData.HourlyData();
                    hourlyData.Hour = i;
                    int hourStart = startOfDay + i * SECONDS_IN_AN_HOUR;

                    // Only the first item that starts inside the hour is used, and later ones in
                    // the same hour are ignored. An hour with no item keeps the values of a
                    // freshly built HourlyData.
                    CalorieBurnedItem calorie = calories.FirstOrDefault(c => StartsInHour(c.StartTime, hourStart));
                    if (calorie != null)
                    {
                        hourlyData.CaloriesBurned = calorie.Calories;
                    }
                    DistanceItem distance = distances.FirstOrDefault(d => StartsInHour(d.StartTime, hourStart));
                    if (distance != null)
                    {
                        hourlyData.DistanceMeters = distance.Meters;
                    }
                    StepItem step = steps.FirstOrDefault(s => StartsInHour(s.StartTime, hourStart));
                    if (step != null)
                    {
                        hourlyData.Step = step.Steps;
                    }

                    dailyData.Hourlies[i] = hourlyData;
                }

                // Reports whether any hourly value was altered; the hourlies are corrected in
                // place.
                bool invalidValuesBeenChanged = FitnessBandDataHelper.CorrectInvalidValues(dailyData);

                // We only need to save changes to the DataManager if values have been changed
                if (invalidValuesBeenChanged)
                {
                    for (int i = 0; i < dailyData.Hourlies.Count; i++)
                    {
                        int hourStart = startOfDay + i * SECONDS_IN_AN_HOUR;
                        // Only hours that already had an item of the type get one saved, so
                        // correcting never adds records for empty hours. Each new item covers
                        // exactly [hourStart, hourStart + 3600) and takes its values from the
                        // corrected hourly.
                        if (steps.Any(s => StartsInHour(s.StartTime, hourStart)))
                        {
                            StepItem stepItem = new StepItem();
                            stepItem.StartTime = startOfDay + i * SECONDS_IN_AN_HOUR;
                            stepItem.EndTime = stepItem.StartTime + SECONDS_IN_AN_HOUR;
                            stepItem.Steps = dailyData.Hourlies[i].Step;
                            stepItem.RunSteps = dailyData.Hourlies[i].RunSteps;
                            stepItem.WalkSteps = dailyData.Hourlies[i].WalkSteps;
                            stepItem.UserId = UserId;
                            stepItem.SyncedToDevice = true;
                            DataManager.SaveStepItem(stepItem);
                        }

                        if (distances.Any(d => StartsInHour(d.StartTime, hourStart)))
                        {
                            DistanceItem distanceItem = new DistanceItem();
                            distanceItem.StartTime = startOfDay + i * SECONDS_IN_AN_HOUR;
                            distanceItem.EndTime = distanceItem.StartTime + SECONDS_IN_AN_HOUR;
                            distanceItem.Meters = dailyData.Hourlies[i].DistanceMeters;
                            distanceItem.UserId = UserId;
                            distanceItem.SyncedToDevice = true;
                            distanceItem.RunMeters = dailyData.Hourlies[i].DistanceMetersRan;
                            distanceItem.WalkMeters = dailyData.Hourlies[i].DistanceMetersWalked;
                            DataManager.SaveDistanceItem(distanceItem);
                        }

                        if (calories.Any(c => StartsInHour(c.StartTime, hourStart)))
                        {
                            CalorieBurnedItem calorieBurnedItem = new CalorieBurnedItem();
                            calorieBurnedItem.StartTime = startOfDay + i * SECONDS_IN_AN_HOUR;
                            calorieBurnedItem.EndTime = calorieBurnedItem.StartTime + SECONDS_IN_AN_HOUR;
                            // Saved calorie items are always marked metabolic, whatever burn type
                            // the stored item had.
                            calorieBurnedItem.BurnType = CalorieBurnedItem.TYPE_METABOLIC;
                            calorieBurnedItem.Calories = dailyData.Hourlies[i].CaloriesBurned;
                            calorieBurnedItem.UserId = UserId;
                            calorieBurnedItem.SyncedToDevice = true;
                            DataManager.SaveCalorieBurnedItem(calorieBurnedItem);
                        }
                    }
                }
            }

            // Set only after every day has been processed, so the next call returns at the
            // hasBeenRun check.
            UserPrefs.PutBool(PAST_DATA_FIXER_HAS_BEEN_RUN, true);
            GiantNegativeValuesPastDataFixer.IsRunning = false;
        }

        private static bool StartsInHour(int startTime, int hourStart)
        {
            // Half-open range. With hourStart 3600, start times 3600 to 7199 match, while 7200
            // belongs to the next hour.
            return startTime >= hourStart && startTime < hourStart + SECONDS_IN_AN_HOUR;
        }

        private static bool IsRunning = false;
        private const string PAST_DATA_FIXER_HAS_BEEN_RUN = "PAST_DATA_FIXER_HAS_BEEN_RUN";
        private const int SECONDS_IN_A_DAY = 86400;
        private const int SECONDS_IN_AN_HOUR = 3600;
        private FitnessBandDataManager DataManager;
        private String UserId;
    }
}
