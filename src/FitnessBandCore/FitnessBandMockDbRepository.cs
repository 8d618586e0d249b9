/*
 * Fills and clears a separate mock database with synthetic activity data for one user. The
 * constructor opens the base repository on MockDatabaseFilePath. CreateDummyData builds 92 days of
 * hourly, five-minute and workout rows. It saves each workout at once to obtain the Id that its
 * breakdowns and comments reference, then inserts the other rows in batches at the end. It does
 * nothing if the user already has active time rows before its cutoff. DeleteDummyData removes rows
 * of all users older than a fixed cutoff, reading workouts first so their breakdowns go too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using bellalio;

namespace FitnessBandCore
{
    public class FitnessBandMockDbRepository : FitnessBandDbRepository
    {
        /// <summary>
        /// MockDatabaseFilePath is static, so it can be read before the base constructor runs.
        /// </summary>
        public FitnessBandMockDbRepository() : base(MockDatabaseFilePath)
        {
        }
        public void DeleteDummyData()
        {
            // Deletes every user's rows whose time is before this cutoff, which is one day later
            // than the one CreateDummyData checks.
            var date = new DateTime(2014, 6, 1, 0, 0, 0, DateTimeKind.Utc);
            var unixTime = DateTimeUtils.DateTimeToUnixTime(date);

            SafeQuery<ActiveTimeItem>("DELETE FROM ActiveTimeItem WHERE StartTime < ?", unixTime);
            SafeQuery<SleepItem>("DELETE FROM SleepItem WHERE StartTime < ?", unixTime);
            SafeQuery<StepItem>("DELETE FROM StepItem WHERE StartTime < ?", unixTime);
            SafeQuery<DistanceItem>("DELETE FROM DistanceItem WHERE StartTime < ?", unixTime);
            SafeQuery<CalorieBurnedItem>("DELETE FROM CalorieBurnedItem WHERE StartTime < ?", unixTime);
            SafeQuery<CalorieConsumedItem>("DELETE FROM CalorieConsumedItem WHERE Time < ?", unixTime);
            SafeQuery<HeartRateItem>("DELETE FROM HeartRateItem WHERE StartTime < ?", unixTime);

            // Workouts are read before they are deleted so their Ids can find the breakdown rows;
            // deleting them first would leave those breakdowns behind.
            var workouts = SafeQuery<WorkoutItem>("SELECT * FROM WorkoutItem WHERE StartTime < ?", unixTime);
            foreach (var workout in workouts)
            {
                SafeQuery<WorkoutBreakDownItem>("DELETE FROM WorkoutBreakDownItem WHERE WorkoutItemId = ?", workout.Id);
            }
            SafeQuery<WorkoutItem>("DELETE FROM WorkoutItem WHERE StartTime < ?", unixTime);
            // Comments are removed by their own Time, not through the workout they point to.
            SafeQuery<Comment>("DELETE FROM Comment WHERE Time < ?", unixTime);
        }


        public void CreateDummyData(string userId)
        {
            // Only ActiveTimeItem rows before this cutoff count as existing data; other tables are
            // not checked.
            var date = new DateTime(2014, 5, 31, 0, 0, 0, DateTimeKind.Utc);
            var unixTime = DateTimeUtils.DateTimeToUnixTime(date);

            //check if data is already created
            var activeTimeEntries = SafeQuery<ActiveTimeItem>("SELECT * FROM ActiveTimeItem WHERE StartTime < ? AND UserId = ?", unixTime, userId);
            // Any such row means the data exists, so a repeat call for the same user adds nothing.
            if (activeTimeEntries != null && activeTimeEntries.Count > 0)
            {
                return;
            }

            var workoutBreakDowns = new List<WorkoutBreakDownItem>();
            var comments = new List<Comment>();
            var sleepItems = new List<SleepItem>();
            var steps = new List<StepItem>();
            var distances = new List<DistanceItem>();
            var calsBurned = new List<CalorieBurnedItem>();
            var calsConsumed = new List<CalorieConsumedItem>();
            var heartRates = new List<HeartRateItem>();

            //set up base dates
            var dateDummy = new DateTime(2014, 3, 1, 0, 0, 0, DateTimeKind.Utc);

            //set some semi-random values to go up and down throughout the day
            var foodRandSeed = new Random(DateTime.Now.Millisecond);

            // Covers 92 days from the base date; foodRandSeed is seeded from the current
            // millisecond, so the values differ between runs.
            for (int day = 0; day < 92; day++)
            {
                bellalio.Logger.L("Database", "Creating day " + day);
                //set up time on this day
                var dtDay = dateDummy.AddDays(day);

                var activeTimeItem = new ActiveTimeItem();
                // Active and inactive minutes always sum to 1440, a full day: day 0 gives 420 and
                // 1020, day 91 gives 511 and 929.
                activeTimeItem.ActiveMinutes = 420 + day;
                activeTimeItem.EndTime = DateTimeUtils.DateTimeToUnixTime(dtDay.AddDays(1));
                activeTimeItem.InactiveMinutes = 1020 - day;
                activeTimeItem.StartTime = DateTimeUtils.DateTimeToUnixTime(dtDay);
                activeTimeItem.UserId = userId;
                activeTimeItem.SyncedToWeb = true;
                // New rows go into the list returned by the check, which is empty here, so it
                // doubles as the insert batch.
                activeTimeEntries.Add(activeTimeItem);

                var workoutItem = new WorkoutItem();
                workoutItem.AverageSpeedKph = 8;
                workoutItem.Duration = 3600;
                // Each workout runs one hour from 16:00 of its day.
                workoutItem.StartTime = DateTimeUtils.DateTimeToUnixTime(dtDay.AddHours(16));
                workoutItem.EndTime = workoutItem.StartTime + 3600;
                workoutItem.MaxSpeedKph = 12;
                workoutItem.Meters = 8000;
                workoutItem.RestDuration = 600;
                workoutItem.Steps = 10000;
                workoutItem.TimesRested = 2;
                workoutItem.UserId = userId;
                workoutItem.SyncedToWeb = true;

                int workoutId;
                // Saved now rather than in a batch, because the breakdowns and comments below need
                // its Id.
                SaveWorkoutItem(workoutItem, out workoutId);

                for (int minute = 0; minute < 12; minute++)
                {
                    bellalio.Logger.L("Database", "\tCreating item " + minute);
                    var workoutBreakDown = new WorkoutBreakDownItem();
                    // Speeds cycle through 7, 8 and 9 kph over the 12 breakdown minutes.
                    workoutBreakDown.AverageSpeedKph = 7 + (minute % 3);
                    workoutBreakDown.MinuteOfWorkout = minute;
                    workoutBreakDown.WorkoutItemId = workoutId;
                    workoutBreakDowns.Add(workoutBreakDown);

                    var comment = new Comment();
                    comment.Commenter = RandomPerson();
                    comment.EventId = workoutId + "";
                    comment.SyncedToWeb = true;
                    comment.Text = "Lorem ipsum dolor sit amet, consectetur adipisicing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua.";
                    // Comments are spaced 5 minutes apart after the workout ends: minute 0 gives
                    // EndTime + 300, minute 11 gives EndTime + 3600.
                    comment.Time = workoutItem.EndTime + (minute + 1) * 60 * 5;
                    comment.UserId = userId;
                    comments.Add(comment);
                }

                // Per-day random values: Next() is non-negative, so these fall in 0–99, 0–99 and
                // 0–699.
                var foodMin = foodRandSeed.Next() % 100;
                var foodMax = foodRandSeed.Next() % 100;
                var foodRange = foodRandSeed.Next() % 700;

                for (int hr = 0; hr < 24; hr++)
                {
                    bellalio.Logger.L("Database", "\tCreating hour " + hr);
                    //populate the sleep time
                    var sleepItem = new SleepItem();
                    sleepItem.SyncedToWeb = true;
                    sleepItem.UserId = userId;
                    // Sleep type is a random 0, 1 or 2.
                    sleepItem.SetType((foodRandSeed.Next() % 3));
                    // Each hour index maps to a 21.5-minute slice (5 × 4.3), so the 24 slices run
                    // back to back from midnight to minute 516, 08:36.
                    var dtSleepStart = dtDay.AddMinutes((hr * 5) * 4.3);
                    sleepItem.StartTime = DateTimeUtils.DateTimeToUnixTime(dtSleepStart);
                    var dtSleepEnd = dtDay.AddMinutes(((hr + 1) * 5) * 4.3);

                    sleepItem.EndTime = DateTimeUtils.DateTimeToUnixTime(dtSleepEnd);
                    sleepItems.Add(sleepItem);


                    var stepItem = new StepItem();
                    stepItem.StartTime = DateTimeUtils.DateTimeToUnixTime(dtDay.AddHours(hr));
                    stepItem.EndTime = stepItem.StartTime + 3600;
                    // Steps stay 0 through hour 8; later hours get the day's range plus 4 per
                    // hour, so range 300 at hour 10 gives 340.
                    stepItem.Steps = hr > 8 ? foodRange + (hr * 4) : 0;
                    stepItem.UserId = userId;
                    stepItem.SyncedToWeb = true;
                    steps.Add(stepItem);

                    var distanceItem = new DistanceItem();
                    distanceItem.StartTime = DateTimeUtils.DateTimeToUnixTime(dtDay.AddHours(hr));
                    distanceItem.EndTime = distanceItem.StartTime + 3600;
                    // Distance is fixed per hour at 100 + 4 × hr meters, from 136 at hour 9 up to
                    // 192 at hour 23.
                    distanceItem.Meters = hr > 8 ? 100 + (hr * 4) : 0;
                    distanceItem.UserId = userId;
                    distanceItem.SyncedToWeb = true;
                    distances.Add(distanceItem);

                    var calsBurnedItem = new CalorieBurnedItem();
                    calsBurnedItem.StartTime = DateTimeUtils.DateTimeToUnixTime(dtDay.AddHours(hr));
                    calsBurnedItem.EndTime = calsBurnedItem.StartTime + 3600;
                    calsBurnedItem.BurnType = CalorieBurnedItem.TYPE_ACTIVE;
                    // Burned and consumed calories add a fresh random 0–23 times 4 to the day's
                    // base, so base 40 with a draw of 5 gives 60.
                    calsBurnedItem.Calories = hr > 8 ? foodMin + ((foodRandSeed.Next() % 24) * 4) : 0;
                    calsBurnedItem.UserId = userId;
                    calsBurnedItem.SyncedToWeb = true;
                    calsBurned.Add(calsBurnedItem);

                    var cciItem = new CalorieConsumedItem();
                    cciItem.Calories = hr > 8 ? foodMax + ((foodRandSeed.Next() % 24) * 4) : 0;
                    cciItem.Time = DateTimeUtils.DateTimeToUnixTime(dtDay.AddHours(hr));
                    cciItem.UserId = userId;
                    cciItem.SyncedToWeb = true;
                    calsConsumed.Add(cciItem);
                }

                //generate some sort of HR curve for the day
                int minHr = foodRandSeed.Next(0, 10);
                // Next's upper bound is exclusive, so minHr is 0–9 and maxHr is 20–39.
                int maxHr = foodRandSeed.Next(20, 40);
                // 289 five-minute steps span midnight to the next midnight inclusive. The first 96
                // steps (8 hours) get 50–59 bpm and the rest get 95–114.
                for (int step = 0; step < (12 * 24) + 1; step++)
                {
                    var heartRateItem = new HeartRateItem();
                    heartRateItem.StartTime = DateTimeUtils.DateTimeToUnixTime(dtDay.AddMinutes(step * 5));
                    heartRateItem.EndTime = heartRateItem.StartTime + 5 * 60;
                    heartRateItem.HeartRateBpm = (step < (12 * 8)) ? 50 + minHr : 75 + maxHr;
                    heartRateItem.UserId = userId;
                    heartRateItem.SyncedToWeb = true;
                    heartRates.Add(heartRateItem);
                }
            }

            // Batches go in after all days are built; the breakdowns and comments only hold
            // workout Ids that were already saved.
            SafeInsertAll(activeTimeEntries);
            SafeInsertAll(workoutBreakDowns);
            SafeInsertAll(comments);
            SafeInsertAll(sleepItems);
            SafeInsertAll(steps);
            SafeInsertAll(distances);
            SafeInsertAll(calsBurned);
            SafeInsertAll(calsConsumed);
            SafeInsertAll(heartRates);
        }

        /// <summary>
        /// One shared generator serves commenter names across calls.
        /// </summary>
        private static readonly Random PersonRng = new Random();

        private string RandomPerson()
        {
            var rng = PersonRng;
            var name = rng.Next();
            // Next() is non-negative, so the remainder is 0–5 and picks one of six fixed names.
            switch (name % 6)
            {
                case 0: return "Lucca";
                case 1: return "Marle";
                case 2: return "Robo";
                case 3: return "Frog";
                case 4: return "Ayla";
                case 5: return "Magus";
                default: return "Crono";
            }
        }

        /// <summary>
        /// The mock database file path.
        /// </summary>
        public static string MockDatabaseFilePath
        {
            get
            {
				// The mock data lives in its own file inside FilePathHelper.DbDirectoryPath.
				var sqliteFilename = "MockFitnessBandDb.db3";
				var path = Path.Combine (FilePathHelper.DbDirectoryPath, sqliteFilename);
                return path;
            }
        }
    }
}
