/*
 * Sits between the app and FitnessBandDbRepository, which owns all storage. Most methods forward
 * one call, copy returned sequences into new lists, and return -1 for a null item instead of
 * saving. The rest turns incoming data into stored rows. SaveDailyActivities merges a web
 * DailyActivitiesResponse: it zeroes local rows the web no longer lists and saves each kind of
 * item inside one repository transaction. SaveDailyData and SaveSleepData turn a band's day
 * totals, hourly data and five-minute sleep slots into hourly and sleep items, and SaveRunData
 * stores a band workout with its per-minute breakdown. Checks that must run only once keep their
 * state in the single LaunchLog and in a UserPrefs counter of unreasonable syncs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

using bellalio;

namespace FitnessBandCore
{
    public class FitnessBandDataManager
    {
        /// <summary>
        /// Every read and write goes through this repository, so replacing the property later
        /// redirects all calls made afterwards.
        /// </summary>
        public FitnessBandDataManager(FitnessBandDbRepository repo)
        {
            FitnessBandRepository = repo;
        }

        public FitnessBandDbRepository FitnessBandRepository { get; set; }

        /// <summary>
        /// Like the other list getters here, copies the repository's sequence into a new List, so
        /// the caller can change the result without touching repository state.
        /// </summary>
        public List<DeviceValuesSetLog> GetDeviceValuesSetLogs()
        {
            return new List<DeviceValuesSetLog>(FitnessBandRepository.GetDeviceValuesSetLogs());
        }

        /// <summary>
        /// Records the totals last written to the band. It stamps the time with DateTime.Now as is,
        /// while the connection, sync and issue logs convert to UTC before DateTimeToUnixTime.
        /// </summary>
        public void LogDeviceValuesSet(int inCalories, int weightKg, int outCalories, int distanceMeters, int steps)
        {
            DateTime syncDate = DateTime.Now;
            DeviceValuesSetLog log = new DeviceValuesSetLog();
            log.SyncTime = syncDate.DateTimeToUnixTime();
            log.DistanceMeters = distanceMeters;
            log.InCalories = inCalories;
            log.OutCalories = outCalories;
            log.Steps = steps;
            log.WeightKg = weightKg;

            FitnessBandRepository.SaveDeviceValuesSetLog(log);
        }

        public WebSyncLog GetLatestWebSyncLog(string userId)
        {
            return FitnessBandRepository.GetLatestWebSyncLog(userId);
        }

        public int SaveWebSyncLog(WebSyncLog log)
        {
            return FitnessBandRepository.SaveWebSyncLog(log);
        }

        public CalibrationInput GetCalibrationInput(string userId)
        {
            return FitnessBandRepository.GetCalibrationInput(userId);
        }

        public int SaveCalibrationInput(CalibrationInput input)
        {
            return FitnessBandRepository.SaveCalibrationInput(input);
        }

        public FitnessBandSetting GetFitnessBandSetting(string userId)
        {
            return FitnessBandRepository.GetFitnessBandSetting(userId);
        }

        public int SaveFitnessBandSetting(FitnessBandSetting setting)
        {
            return FitnessBandRepository.SaveFitnessBandSetting(setting);
        }

        public List<DeviceConnectionLog> GetDeviceConnectionLogs()
        {
            return new List<DeviceConnectionLog>(FitnessBandRepository.GetDeviceConnectionLogs());
        }

        public int SaveDeviceConnectionLog(DeviceConnectionLog log)
        {
            return FitnessBandRepository.SaveDeviceConnectionLog(log);
        }

        /// <summary>
        /// Builds and saves one DeviceConnectionLog stamped with the current UTC time. The return
        /// value of the save is dropped.
        /// </summary>
        public void LogDeviceConnection(string deviceName, string deviceId)
        {
            Logger.L("FitnessBandDataManager", "LogDeviceConnection");

            DeviceConnectionLog log = new DeviceConnectionLog();
            log.ConnectionTime = DateTime.Now.ToUniversalTime().DateTimeToUnixTime();
            log.DeviceId = deviceId;
            log.DeviceName = deviceName;
            SaveDeviceConnectionLog(log);
        }

        public List<DeviceSyncLog> GetDeviceSyncLogs()
        {
            return new List<DeviceSyncLog>(FitnessBandRepository.GetDeviceSyncLogs());
        }

        public List<FitnessBandSetting> GetSettingsLogs()
        {
            return new List<FitnessBandSetting>(FitnessBandRepository.GetSettingsLogs());
        }

        public int SaveSetting(FitnessBandSetting setting)
        {
            return FitnessBandRepository.SaveSettingsLog(setting);
        }

        public List<LaunchLog> GetLaunchLogs()
        {
            return new List<LaunchLog>(FitnessBandRepository.GetLaunchLogs());
        }

        public int SaveLaunchLog(LaunchLog log)
        {
            return FitnessBandRepository.SaveLaunchLog(log);
        }

        public int SaveDeviceSyncLog(DeviceSyncLog log)
        {
            return FitnessBandRepository.SaveDeviceSyncLog(log);
        }

        public int SaveIssueLog(IssueLog log)
        {
            return FitnessBandRepository.SaveIssueLog(log);
        }

        /// <summary>
        /// Same pattern as LogDeviceConnection, but writes a DeviceSyncLog.
        /// </summary>
        public void LogDeviceSync(string deviceName, string deviceId)
        {
            Logger.L("FitnessBandDataManager", "LogDeviceSync");

            DeviceSyncLog log = new DeviceSyncLog();
            log.SyncTime = DateTime.Now.ToUniversalTime().DateTimeToUnixTime();
            log.DeviceId = deviceId;
            log.DeviceName = deviceName;
            SaveDeviceSyncLog(log);
        }

        /// <summary>
        /// Same pattern again, with the issue text added. GetIssueLogs below queries by the same
        /// three values.
        /// </summary>
        public void LogIssue(string issue, string deviceName, string deviceId)
        {
            Logger.L("FitnessBandDataManager", "LogIssue");

            IssueLog log = new IssueLog();
            log.SyncTime = DateTime.Now.ToUniversalTime().DateTimeToUnixTime();
            log.DeviceId = deviceId;
            log.DeviceName = deviceName;
            log.Issue = issue;
            SaveIssueLog(log);
        }

        public List<IssueLog> GetIssueLogs(string issue, string deviceName, string deviceId)
        {
            return FitnessBandRepository.GetIssueLogs(issue, deviceName, deviceId);
        }

        /// <summary>
        /// Works only while the single LaunchLog records a first launch today and the calorie check
        /// has not run. With no launch log, or more than one, it returns false and changes nothing.
        /// </summary>
        public bool CheckForCalsInClear(List<DailyActivitiesResponse.Item> consumedItems)
        {
            List<LaunchLog> logs = GetLaunchLogs();
            if (logs.Count != 1)
                return false;

            LaunchLog log = logs[0];

            if (log.FirstLaunchTime.IsTodayLocal() && !log.HasCheckedForCalsInClear)
            {
                //check to see if there are any cal consumedItems that start today
                //but earlier than the first launch
                bool deleted = consumedItems.AsParallel().Any(item => ((int)(item.startTime / 1000)).IsTodayLocal() && (int)(item.startTime / 1000) < log.FirstLaunchTime);

                // The flag is saved before any deletion, so the check runs once for this launch
                // log whatever it finds.
                log.HasCheckedForCalsInClear = true;
                SaveLaunchLog(log);

                //usually something like switching accounts
                //where user data has not been synced yet
                if (deleted)
                {
                    // Deletes every stored calorie consumed item, not only the ones matched above.
                    // The web response saved afterwards then fills the table again.
                    DeleteCalorieConsumedItems();
                }

                return deleted;
            }

            return false;
        }

        private void ClearFoodItemsWithNoUserId()
        {
            FitnessBandRepository.DeleteFoodItemsWithNoUserId();
        }

        /// <summary>
        /// Same once-only rule as CheckForCalsInClear, with its own flag. It tests only the step
        /// items, by end time. Its result becomes SyncedToDevice on the burned, distance, step and
        /// heart rate items that SaveDailyActivities saves.
        /// </summary>
        public bool CheckForWorkoutsClear(List<DailyActivitiesResponse.Item> stepItems, List<DailyActivitiesResponse.Item> distanceItems, List<DailyActivitiesResponse.Item> burnedItems)
        {
            List<LaunchLog> logs = GetLaunchLogs();
            if (logs.Count != 1)
                return false;

            LaunchLog log = logs[0];

            if (log.FirstLaunchTime.IsTodayLocal() && !log.HasCheckedForWorkoutItemsClear)
            {
                bool deleted = stepItems.AsParallel().Any(item => ((int)(item.endTime/1000)).IsTodayLocal() && (int)(item.endTime/1000) < log.FirstLaunchTime);

                log.HasCheckedForWorkoutItemsClear = true;
                SaveLaunchLog(log);

                //usually something like switching accounts
                //where user data has not been synced yet
                if (deleted)
                {
                    // Clears the four activity tables, not just steps.
                    DeleteStepsAndDistanceAndCalorieBurnedAndHeartRateItems();
                }

                return deleted;
            }

            return false;
        }

        public UserConfig GetUserConfigData(string userId)
        {
            return FitnessBandRepository.GetUserConfigData(userId);
        }

        public bool SaveUserConfigData(UserConfig data)
        {
            return FitnessBandRepository.SaveUserConfigData(data);
        }

        /// <summary>
        /// Never returns null: a missing plan becomes a new FitnessPlan. RestoreFromDBSave runs on
        /// both stored and new plans.
        /// </summary>
        public FitnessPlan GetFitnessPlan(string userId)
        {
            FitnessPlan fitnessPlan = FitnessBandRepository.GetFitnessPlan(userId);
            if(fitnessPlan == null)
                fitnessPlan = new FitnessPlan();
            fitnessPlan.RestoreFromDBSave();
            return fitnessPlan;
        }

        /// <summary>
        /// PrepareForDBSave runs before the write and pairs with RestoreFromDBSave in
        /// GetFitnessPlan.
        /// </summary>
        public bool SaveFitnessPlan(FitnessPlan fitnessPlan)
        {
            fitnessPlan.PrepareForDBSave();
            return FitnessBandRepository.SaveFitnessPlan(fitnessPlan);
        }

        public List<CalendarItem> GetCalendarItems(string userId, DateTime start, DateTime end)
        {
            return FitnessBandRepository.GetCalendarItems(userId, start, end);
        }

        public int SaveCalendarItem(CalendarItem item)
        {
            return FitnessBandRepository.SaveCalendarItem(item);
        }

        public void SaveActivityLogs(List<LogActivityResponse> response)
        {
            FitnessBandRepository.SaveActivities(response);
        }

        public List<alriNor.ActivityLog> GetActivityLogs(string userId)
        {
            return FitnessBandRepository.GetActivityLogs(userId);
        }

        /// <summary>
        /// The repository receives a new FilterData built from the interface value, not the
        /// caller's object.
        /// </summary>
        public bool SaveFilterData(FilterData.IFilterData data)
        {
            return FitnessBandRepository.SaveFilterData(new FilterData(data));
        }

        public FilterData GetFilterData(string userId, string filterName)
        {
            return FitnessBandRepository.GetFilterData(userId, filterName);
        }

        /// <summary>
        /// Merges a web response for the time range into the local tables. Order matters: food
        /// items with no user id are cleared, the workout-clear check runs, web-listed rows missing
        /// from the response are zeroed, and then each kind of item is saved inside one
        /// transaction. A null response or user id leaves everything unchanged.
        /// </summary>
        public void SaveDailyActivities(DailyActivitiesResponse response, int startTime, int endTime, string userId)
        {
            if (response == null || userId == null)
                return;
            
            ClearFoodItemsWithNoUserId();

            // Must run before any items are built, because its result becomes SyncedToDevice on
            // the burned, distance, step and heart rate items saved below.
            bool deleted = CheckForWorkoutsClear(response.steps, response.distance, response.caloriesBurned);
            
            //check for deleted workouts with overlapping times
            List<DistanceItem> distanceItemsSyncedFromWeb = new List<DistanceItem>(FitnessBandRepository.GetDistanceItemsSyncedFromWeb(userId, startTime, endTime));
            List<DistanceItem> itemsToBeDeletedOnBand = new List<DistanceItem>();
            foreach (var item in distanceItemsSyncedFromWeb)
            {
                Logger.L("FitnessBandDataManager", "Checking for distance");
                // A locally stored web distance item counts as still present when the response
                // holds an item with the same start and end in seconds. Missing items with
                // non-zero meters are collected; items already at zero are left alone.
                bool isDeleted = response.distance.AsParallel().Any(i => item.StartTime == (int) (i.startTime/1000) && item.EndTime == (int) (i.endTime/1000));
                if (!isDeleted && item.Meters != 0)
                    itemsToBeDeletedOnBand.Add(item);
            }

            List<CalorieConsumedItem> caloriesSyncedToWeb = new List<CalorieConsumedItem>(FitnessBandRepository.GetCalorieConsumedItemsSyncedToWeb(userId, startTime, endTime));
            List<CalorieConsumedItem> itemsToBeDeletedOnBandCalories = new List<CalorieConsumedItem>();
            foreach (var item in caloriesSyncedToWeb)
            {
                Logger.L("FitnessBandDataManager", "Checking for cals consumed");
                // A web-synced calorie item counts as present only when both its time and its
                // calorie value match a response item. A changed value therefore zeroes the local
                // row, and the response's version is saved below.
                bool isDeleted = response.caloriesConsumed.AsParallel().Any(i => item.Time == (int) (i.startTime/1000) && item.Calories == i.value);
                if (!isDeleted && item.Calories != 0)
                    itemsToBeDeletedOnBandCalories.Add(item);
            }

            foreach (var item in itemsToBeDeletedOnBand)
            {
                Logger.L("FitnessBandDataManager", "setting all workout-related items as deleted");
                // Zeroes the steps, distance and burned calories for the whole span of each
                // missing web distance item.
                FitnessBandRepository.ZeroOutStepsAndDistanceAndCalorieBurnedItems(userId, item.StartTime, item.EndTime);
            }

            foreach (var item in itemsToBeDeletedOnBandCalories)
            {
                Logger.L("FitnessBandDataManager", "setting calorie consumed item to 0");
                // UniqueId is passed as the web id, together with time and calories, to identify
                // the row.
                FitnessBandRepository.ZeroOutCalorieConsumedItem(item.UserId, item.Time, item.UniqueId, item.Calories);
            }

            Logger.L("FitnessBandDataManager", "done checking for synced from web");

            // Taken once, so every IsCurrentHour below is judged against the same moment.
            DateTime now = DateTime.Now;
            int unixNow = now.DateTimeToUnixTime();
            // Items that start before the earliest stored item of their kind are gathered here and
            // written in bulk at the end. Newer items are saved one by one as they are read.
            List<ActiveTimeItem> oldATIs = new List<ActiveTimeItem>();
            List<CalorieBurnedItem> oldCBIs = new List<CalorieBurnedItem>();
            List<CalorieConsumedItem> oldCCIs = new List<CalorieConsumedItem>();
            List<FoodItem> oldFoodItems = new List<FoodItem>();
            List<DistanceItem> oldDistances = new List<DistanceItem>();
            List<SleepItem> oldSleeps = new List<SleepItem>();
            List<StepItem> oldSteps = new List<StepItem>();
            List<HeartRateItem> oldHeartRates = new List<HeartRateItem>();
            
            // Everything from here to the bulk saves commits together. Any exception rolls back
            // and is rethrown, so SafeCommit runs only when the whole body has finished.
            FitnessBandRepository.SafeBeginTransaction();
            try
            {
                int earliestATI = FitnessBandRepository.GetEarliestActiveTimeItemDate(userId);
                Logger.L("FitnessBandDataManager", "Saving ActiveTimeItems earliestAti:" + earliestATI);
                foreach (var atiResponse in response.active)
                {
                    ActiveTimeItem item = new ActiveTimeItem(atiResponse);
                    // Example: with the earliest stored active time at 1000, an item starting at
                    // 900 goes to the bulk list and one starting at 1000 is saved at once.
                    // IsCurrentHour is true when the item ends after now.
                    if (item.StartTime < earliestATI)
                    {
                        item.IsCurrentHour = item.EndTime > unixNow;
                        oldATIs.Add(item);
                    }
                    else
                    {
                        SaveActiveTimeItem(item);
                    }
                }

                int earliestCBI = FitnessBandRepository.GetEarliestCalorieBurnedItemDate(userId);
                Logger.L("FitnessBandDataManager", "Saving CalorieBurnedItems earlieastCbi:" + earliestCBI);
                foreach (var cbiResponse in response.caloriesBurned)
                {
                    CalorieBurnedItem item = new CalorieBurnedItem(cbiResponse) {SyncedToDevice = deleted};
                    if (item.StartTime < earliestCBI)
                    {
                        // IsCurrentHour is set only on older items without a RelatedId. Items with
                        // a RelatedId use the WithId save without override, and the rest use the
                        // plain save.
                        if (item.RelatedId == null)
                            item.IsCurrentHour = item.EndTime > unixNow;
                        oldCBIs.Add(item);
                    }
                    else if (item.RelatedId != null)
                    {
                        FitnessBandRepository.SaveCalorieBurnedItemWithId(item, false);
                    }
                    else
                    {
                        FitnessBandRepository.SaveCalorieBurnedItem(item);
                    }
                }

                // Called inside the transaction and before the consumed items are read. If
                // calories were cleared, all consumed items are deleted just before this
                // response's items are saved, and those items are marked SyncedToDevice.
                bool deletedCals = CheckForCalsInClear(response.caloriesConsumed);

                int earliestCCI = FitnessBandRepository.GetEarliestCalorieConsumedItemDate(userId);
                int earliestFood = FitnessBandRepository.GetEarliestFoodItemDate(userId);
                Logger.L("FitnessBandDataManager", "Saving CalorieConsumedItems earliestCci: " + earliestCCI + " earliestFood:" + earliestFood);
                foreach (var cciResponse in response.caloriesConsumed)
                {
                    CalorieConsumedItem item = new CalorieConsumedItem(cciResponse){SyncedToDevice = deletedCals};
                    if (item.Time < earliestCCI)
                    {
                        oldCCIs.Add(item);
                    }
                    else
                    {
                        FitnessBandRepository.SaveCalorieConsumedItem(item);
                    }

                    // Id is checked after the item may have been saved. A FoodItem is built only
                    // when the item has a non-zero Id at this point and the response carries
                    // related data.
                    if (item.Id != 0 && cciResponse.related != null)
                    {
                        FoodItem foodItem = new FoodItem(cciResponse, item);
                        if (foodItem.UnixTime < earliestFood)
                            oldFoodItems.Add(foodItem);
                        else
                            FitnessBandRepository.SaveFoodItem(foodItem);
                    }
                }

                int earliestDistance = FitnessBandRepository.GetEarliestDistanceItemDate(userId);
                Logger.L("FitnessBandDataManager", "Saving DistanceItems earliestDistance:" + earliestDistance);
                foreach (var distanceResponse in response.distance)
                {
                    DistanceItem item = new DistanceItem(distanceResponse) {SyncedToDevice = deleted};
                    if (item.StartTime < earliestDistance)
                    {
                        if (item.RelatedId == null)
                            item.IsCurrentHour = item.EndTime > unixNow;
                        oldDistances.Add(item);
                    }
                    else if (item.RelatedId != null)
                    {
                        FitnessBandRepository.SaveDistanceItemWithId(item, false);
                    }
                    else
                    {
                        FitnessBandRepository.SaveDistanceItem(item);
                    }
                }

                int earliestSleep = FitnessBandRepository.GetEarliestSleepItemDate(userId);
                Logger.L("FitnessBandDataManager", "Saving SleepItems earliestSleep:" + earliestSleep);
                foreach (var sleepResponse in response.sleep)
                {
                    SleepItem item = new SleepItem(sleepResponse);

                    // A sleep item with no type is stored as light sleep.
                    if (string.IsNullOrEmpty(item.Type))
                        item.Type = SleepItem.TYPE_LIGHT;

                    if (item.StartTime < earliestSleep)
                    {
                        item.IsCurrentHour = item.EndTime > unixNow;
                        oldSleeps.Add(item);
                    }
                    else
                    {
                        FitnessBandRepository.SaveSleepItem(item);
                    }
                }

                int earliestStep = FitnessBandRepository.GetEarliestStepItemDate(userId);
                Logger.L("FitnessBandDataManager", "Saving StepItems earliestStep:" + earliestStep);
                StepItem lastStep = null;
                int duplicateStepsCount = 0;
                // A user with no web sync log yet is treated as a first sync. This only labels the
                // duplicate report; it does not change how items are saved.
                bool firstSync = SyncingLayer.Instance.FitnessBandDataManager.GetLatestWebSyncLog(userId) == null;
                foreach (var stepResponse in response.steps)
                {
                    StepItem item = new StepItem(stepResponse) {SyncedToDevice = deleted};
                    // Counts runs of back-to-back step items with the same start, end and user.
                    // Example: items A, A, A, B give a count of 2 when B arrives, which is then
                    // logged, sent as a DUPLICATE_STEPS event, and reset. Duplicates are still
                    // saved.
                    if (lastStep != null
                        && item.StartTime == lastStep.StartTime
                        && item.EndTime == lastStep.EndTime
                        && item.UserId == lastStep.UserId)
                    {
                        duplicateStepsCount++;
                    }
                    else 
                    {
                        if (duplicateStepsCount > 0)
                        {
                            string msg = string.Format("Duplicate Step Item - " + (firstSync ? "FIRST_SYNC" : "DELTA_SYNC") + " - " +
                                                       "Start Time: {0}\tEnd Time: {1}\tCount: {2}",
                                                        lastStep.StartTime, lastStep.EndTime, duplicateStepsCount);
                            Logger.L("DuplicateStepItems", msg);
                            GAUtil.LogEvent("DUPLICATE_STEPS", firstSync ? "FIRST_SYNC" : "DELTA_SYNC", AppUtil.GetVersion(), duplicateStepsCount);
                        }
                        duplicateStepsCount = 0;
                    }
                    
                
                    if (item.StartTime < earliestStep)
                    {
                        if (item.RelatedId == null)
                            item.IsCurrentHour = item.EndTime > unixNow;
                        oldSteps.Add(item);
                    }
                    else if (item.RelatedId != null)
                    {
                        FitnessBandRepository.SaveStepItemWithId(item, false);
                    }
                    else
                    {
                        FitnessBandRepository.SaveStepItem(item);
                    }

                    lastStep = item;
                }
            
                int earliestHearRate = FitnessBandRepository.GetEarliestHeartRateItemDate(userId);
                Logger.L("FitnessBandDataManager", "Saving HeartRateItems earliestHeartRate:" + earliestHearRate);
                foreach (var heartRateResponse in response.heartRate)
                {
                    // Heart rate items before the earliest stored one go to the bulk list without
                    // an IsCurrentHour check.
                    HeartRateItem item = new HeartRateItem(heartRateResponse){ SyncedToDevice = deleted };
                    if(item.StartTime < earliestHearRate)
                    {
                        oldHeartRates.Add(item);
                    }
                    else if(item.RelatedId != null)
                    {
                        FitnessBandRepository.SaveHeartRateItemWithId(item, false);
                    }
                    else
                    {
                        FitnessBandRepository.SaveHeartRateItem(item);
                    }
                }

                // Bulk writes of the older items gathered above. They run last, still inside the
                // transaction.
                FitnessBandRepository.SaveActiveTimeItems(oldATIs);
                FitnessBandRepository.SaveCalorieBurnedItems(oldCBIs);
                FitnessBandRepository.SaveCalorieConsumedItems(oldCCIs);
                FitnessBandRepository.SaveFoodItems(oldFoodItems);
                FitnessBandRepository.SaveDistanceItems(oldDistances);
                FitnessBandRepository.SaveSleepItems(oldSleeps);
                FitnessBandRepository.SaveStepItems(oldSteps);
                FitnessBandRepository.SaveHeartRateItems(oldHeartRates);
            }
            catch
            {
                FitnessBandRepository.SafeRollback();
                throw;
            }

            FitnessBandRepository.SafeCommit();
        }

        public IList<Comment> GetComments(string userId)
        {
            return new List<Comment>(FitnessBandRepository.GetComments(userId));
        }

        public IList<Comment> GetComments(string eventId, string userId)
        {
            return new List<Comment>(FitnessBandRepository.GetComments(eventId, userId));
        }

        public int SaveComment(Comment comment)
        {
            // A null comment returns -1 without a repository call. SaveUser below does the same.
            if (comment == null)
                return -1;

            return FitnessBandRepository.SaveComment(comment);
        }

        public List<GoalData> GetStatGoals()
        {
            return FitnessBandRepository.GetStatGoals();
        }

        public bool SaveStatGoals(List<GoalData> goals)
        {
            return FitnessBandRepository.SaveStatGoals(goals);
        }

        public UserDetailsResponse.User GetUser(string id)
        {
            return FitnessBandRepository.GetUser(id);
        }

        public IList<UserDetailsResponse.User> GetUsers()
        {
            return new List<UserDetailsResponse.User>(FitnessBandRepository.GetUsers());
        }

        public int SaveUser(UserDetailsResponse.User user)
        {
            if (user == null)
                return -1;

            return FitnessBandRepository.SaveUser(user);
        }

        public int DeleteUsers()
        {
            return FitnessBandRepository.DeleteUsers();
        }

        public int DeleteWebSyncLogs()
        {
            return FitnessBandRepository.DeleteWebSyncLogs();
        }

        public int DeleteLeaderBoardItem(LeaderBoardItem item)
        {
            return FitnessBandRepository.DeleteLeaderBoardItem(item);
        }

        public int SaveLeaderBoardItem(LeaderBoardItem item)
        {
            return FitnessBandRepository.SaveLeaderBoardItem(item);
        }

        public List<LeaderBoardItem> GetLeaderBoardItems(string recordType = null, string recordCategory = null)
        {
            // Both filters default to null, which the repository receives as is.
            return FitnessBandRepository.GetLeaderBoardItems(recordType, recordCategory).ToList();
        }

        public int DeleteFriend(FriendsItem item)
        {
            return FitnessBandRepository.DeleteFriend(item);
        }

        public int SaveFriend(FriendsItem item)
        {
            return FitnessBandRepository.SaveFriend(item);
        }

        public List<FriendsItem> GetFriends()
        {
            return FitnessBandRepository.GetFriends().ToList();
        }

        public int DeleteFollower(FollowersItem item)
        {
            return FitnessBandRepository.DeleteFollower(item);
        }

        public int SaveFollower(FollowersItem item)
        {
            return FitnessBandRepository.SaveFollower(item);
        }

        public List<FollowersItem> GetFollowers()
        {
            return FitnessBandRepository.GetFollowers().ToList();
        }

        /* CORE CONVERSATIONS */
        public int SaveCoreConversation(CoreConversationItem item)
        {
            return FitnessBandRepository.SaveCoreConversationItem(item);
        }
        
        public int SaveCoreMessage(CoreMessageItem item)
        {
            return FitnessBandRepository.SaveCoreMessagesItem(item);
        }
        
        public int SaveCoreMessagePerson(CoreMessagePerson item)
        {
            return FitnessBandRepository.SaveCorePersonItem(item);
        }
        
        public int SaveCoreMessageParticipant(CoreMessageParticipants item)
        {
            return FitnessBandRepository.SaveCoreMessageParticipant(item);
        }
        
        public int SaveSimpleMessageItem(SimpleMessageItem item)
        {
            return FitnessBandRepository.SaveSimpleMessageItem(item);
        }

        public List<SimpleMessageItem> GetSimpleMessageItems(string conversationId)
        {
            return FitnessBandRepository.GetSimpleMessageItems(conversationId).ToList();
        }

        public IList<SleepItem> GetSleepItems(string userId)
        {
            return new List<SleepItem>(FitnessBandRepository.GetSleepItems(userId));
        }

        public IList<SleepItem> GetSleepItems(string userId, DateTime start, DateTime end)
        {
            return new List<SleepItem>(FitnessBandRepository.GetSleepItems(userId, start, end));
        }

        public IList<SleepItem> GetSleepItems(string userId, int start, int end)
        {
            return new List<SleepItem>(FitnessBandRepository.GetSleepItems(userId, start, end));
        }

        public IList<SleepItem> GetSleepItemsEndingInRange(string userId, int start, int end)
        {
            return new List<SleepItem>(FitnessBandRepository.GetSleepItemsEndingInRange(userId, start, end));
        }

        public List<SleepItem> GetUnsyncedSleepItems(string userId)
        {
            return new List<SleepItem>(FitnessBandRepository.GetUnsyncedSleepItems(userId));
        }

        public int SaveSleepItem(SleepItem sleepItem)
        {
            return FitnessBandRepository.SaveSleepItem(sleepItem);
        }

        /// <summary>
        /// Converts one band sleep record into typed runs and saves them. If any stored sleep item
        /// falls in the record's range, the whole record is skipped, so syncing the same night
        /// twice adds nothing.
        /// </summary>
        public void SaveSleepData(SleepData data, string userId)
        {
            if (data == null)
                return;

            List<SleepItem> overlappingSleeps = new List<SleepItem>(FitnessBandRepository.GetSleepItems(userId, data.StartDate, data.EndDate));
            if (overlappingSleeps.Count > 0)
            {
                Logger.L("FitnessBandDataManager", "Overlapping sleep items already in db. Not saving sleep data.");
                return;
            }

            List<SleepItem> sleepItems = SleepDataToSleepItems(data, userId);
            int unixNow = DateTime.Now.DateTimeToUnixTime();
            // Keeps runs shorter than 43200 seconds (12 hours) that have already ended. A run
            // still open past now is not saved.
            foreach (var item in sleepItems.Where(x => x.EndTime - x.StartTime < 43200))
            {
                if (item.EndTime <= unixNow)
                    FitnessBandRepository.SaveSleepItem(item);
            }
        }

        /// <summary>
        /// Walks the five-minute slots and merges equal neighbours into runs. Example: start 23:00
        /// with slots L, L, D, D, L gives L 23:00–23:10, D 23:10–23:20, and L from 23:20 to
        /// EndDate. No slots give an empty list.
        /// </summary>
        private List<SleepItem> SleepDataToSleepItems(SleepData data, string userId)
        {
            List<SleepItem> sleepItems = new List<SleepItem>();
            for (int i = 0; i < data.SleepTypesPer5Mins.Count; i++)
            {
                SleepItem workingSleepItem;
                if (sleepItems.Count == 0)
                {
                    workingSleepItem = new SleepItem();
                    workingSleepItem.UserId = userId;
                    workingSleepItem.SetType(data.SleepTypesPer5Mins[i]);
                    DateTime startTime = data.StartDate;
                    startTime = startTime.AddMinutes(i*5);
                    workingSleepItem.StartTime = startTime.DateTimeToUnixTime();
                    // Only the first run gets this: one second is added when it starts in hour 0.
                    if (startTime.Hour == 0)
                        workingSleepItem.StartTime++;
                    sleepItems.Add(workingSleepItem);
                    continue;
                }

                workingSleepItem = sleepItems[sleepItems.Count - 1];
                // A slot with the same type as the open run extends it. Otherwise the open run
                // ends at this slot's start and a new run begins there.
                if (workingSleepItem.GetType() == data.SleepTypesPer5Mins[i]) continue;

                DateTime endTime = data.StartDate;
                endTime = endTime.AddMinutes(i * 5);
                workingSleepItem.EndTime = endTime.DateTimeToUnixTime();

                workingSleepItem = new SleepItem();
                workingSleepItem.UserId = userId;
                workingSleepItem.SetType(data.SleepTypesPer5Mins[i]);
                DateTime startTime2 = data.StartDate;
                startTime2 = startTime2.AddMinutes(i * 5);
                workingSleepItem.StartTime = startTime2.DateTimeToUnixTime();
                sleepItems.Add(workingSleepItem);
            }

            //Apply end.
            if (sleepItems.Count > 0)
            {
                // The last run always ends at EndDate, whatever its slot count would give.
                SleepItem lastItem = sleepItems[sleepItems.Count - 1];
                DateTime endTime = data.EndDate;
                lastItem.EndTime = endTime.DateTimeToUnixTime();
            }

            return sleepItems;
        }

        public DailyData GetDailyDataItem(string userId, DateTime date)
        {
            // The repository stores years as years since 2000, so 2015 is looked up as 15.
            return FitnessBandRepository.GetDailyDataItem(userId, date.Day, date.Month, date.Year - 2000);
        }

        public DailyData GetDailyDataTodaysItem(string userId)
        {
            return FitnessBandRepository.GetDailyDataTodaysItem(userId);
        }

        public int SaveDailyDataItem(DailyData item)
        {
            return FitnessBandRepository.SaveDailyDataItem(item);
        }

        /// <summary>
        /// Stores a band's day. With skipHourlies, only the totals are saved, and only if they pass
        /// the caps in ShouldSaveInitialTotals. Otherwise the day must pass ShouldSaveDailyData,
        /// and an active time item and hourly step, distance and burned items are added. All writes
        /// share one transaction that rolls back and rethrows on any exception.
        /// </summary>
        public void SaveDailyData(DailyData data, string userId, bool skipHourlies = false)
        {
            if (data == null)
                return;

            if (skipHourlies && ! ShouldSaveInitialTotals(data.CaloriesBurned, data.Step, data.Distance))
            {
                return;
            }

            if (!skipHourlies && !ShouldSaveDailyData(data))
            {
                return;
            }

            FitnessBandRepository.SafeBeginTransaction();
            try
            {
                Logger.L("FitnessBandDataManager", "SaveDailyData(): Begin Bulk Transation");
           
                // The caller's DailyData gets this user id as a side effect before it is saved.
                data.UserId = userId;
                SaveDailyDataItem(data);

                DateTime dataDate = data.GetDate();

                if (! skipHourlies)
                {
                    ActiveTimeItem ati = new ActiveTimeItem();
                    // Example: 2 active hours and 15 minutes give 135 active minutes and 1440 −
                    // 135 = 1305 inactive, spanning the day's start to the next day's start.
                    ati.ActiveMinutes = data.ActiveHours * 60 + data.ActiveMinutes;
                    ati.EndTime = (dataDate.AddDays(1)).DateTimeToUnixTime();
                    ati.InactiveMinutes = 24 * 60 - ati.ActiveMinutes;
                    ati.StartTime = dataDate.DateTimeToUnixTime();
                    ati.UserId = userId;
                    FitnessBandRepository.SaveActiveTimeItem(ati);
                }

                DateTime today = DateTime.Today;
                // Calories consumed are reconciled only for past days. Today's total is not turned
                // into consumed items here.
                if (data.Day != today.Day || data.Month != today.Month || (2000 + data.Year) != today.Year)
                {
                    //Calorie items that we sync to the device should be left alone, we will adjust if user deletes an item
                    List<CalorieConsumedItem> cciData = new List<CalorieConsumedItem>(FitnessBandRepository.GetCalorieConsumedItemsSyncedToDevice(userId, data.GetDate()));
                    int deviceCals = 0;
                    foreach (var cciItem in cciData)
                    {
                        deviceCals += cciItem.Calories;
                    }

                    // The band total minus what is already recorded as synced to the device for
                    // that day. Example: band 1800 and stored 1500 give one new FromBand item of
                    // 300 calories at 12:00 local time on that day.
                    int diffCals = data.CaloriesConsumed - deviceCals;
                    if (diffCals > 0)
                    {
                        CalorieConsumedItem cciDiff = new CalorieConsumedItem();
                        cciDiff.Time = new DateTime(data.Year + 2000, data.Month, data.Day, 12, 0, 0, DateTimeKind.Local).DateTimeToUnixTime();
                        cciDiff.Calories = diffCals;
                        cciDiff.UserId = userId;
                        cciDiff.SyncedToWeb = false;
                        cciDiff.SyncedToDevice = true;
                        cciDiff.FromBand = true;
                        Logger.L("FitnessBandDataManager", "Created a new calorie consumed item: " + diffCals + " cals");

                        SaveCalorieConsumedItem(cciDiff);
                    }

                    // Only when the connected device type is "axis". Removal starts from the
                    // newest FromBand items. Example: 300 to remove from items of 200 at 15:00 and
                    // 250 at 10:00 sets the 15:00 item to 0 and the 10:00 item to 150. Items not
                    // from the band are never reduced.
                    if (diffCals < 0 && "axis".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
                    {
                        Logger.L("FitnessBandDataManager", "Calories In on device is less than in database. Zero out cals consumed from band.");

                        //This is only supported on Axis b/c zero cal values crash CBZippy
                        int caloriesToRemove = -diffCals;

                        var consumedItemsFromBand = cciData.Where(x => x.FromBand).OrderByDescending(x => x.Time);
                        foreach (var cciItem in consumedItemsFromBand)
                        {
                            int removedAmt = Math.Min(caloriesToRemove, cciItem.Calories);
                            cciItem.Calories -= removedAmt;
                            // Each changed item is marked unsynced both ways so that later syncs
                            // send the new value.
                            cciItem.SyncedToWeb = false;
                            cciItem.SyncedToDevice = false;
                            SaveCalorieConsumedItem(cciItem);
                            caloriesToRemove -= removedAmt;
                            if (caloriesToRemove <= 0)
                                break;
                        }
                    }
                }

                if (!skipHourlies)
                {
                    int unixNow = DateTime.Now.DateTimeToUnixTime();
                    for (int i = 0; i < data.Hourlies.Count; i++)
                    {
                        // The hour comes from the list index, not from the hourly entry. A null
                        // entry is skipped, but the hours after it keep their positions.
                        DailyData.HourlyData hourly = data.Hourlies[i];
                        if (hourly == null)
                            continue;

                        Logger.L("FitnessBandDataManager", string.Format("Saving - {0} hour: {1}, calories burned: {2}, distance: {3}, distanceRan: {4}, distanceWalked: {5}, steps: {6}, stepsRan: {7}, stepsWalked: {8}",
                            dataDate.ToString("dd MMM yyyy"), hourly.Hour, hourly.CaloriesBurned, hourly.DistanceMeters, hourly.DistanceMetersRan, hourly.DistanceMetersWalked, hourly.Step, hourly.RunSteps, hourly.WalkSteps));

                        StepItem stepItem = new StepItem();
                        stepItem.StartTime = dataDate.AddHours(i).DateTimeToUnixTime();
                        // Each hour becomes a 3600-second step, distance and burned item with the
                        // same start. All three are marked synced both to and from the device.
                        stepItem.EndTime = stepItem.StartTime + 60 * 60;
                        stepItem.Steps = hourly.Step;
                        stepItem.RunSteps = hourly.RunSteps;
                        stepItem.WalkSteps = hourly.WalkSteps;
                        stepItem.UserId = userId;
                        stepItem.SyncedToDevice = true;
                        stepItem.SyncedFromDevice = true;
                    
                        stepItem.WebDiffValue = hourly.WebDiffSteps;
                        stepItem.StepsMissingFromHourOnBand = hourly.StepsMissingFromHourOnBand;
                        stepItem.RunStepsMissingFromHourOnBand = hourly.RunStepsMissingFromHourOnBand;
                        stepItem.WalkStepsMissingFromHourOnBand = hourly.WalkStepsMissingFromHourOnBand;

                        DistanceItem distanceItem = new DistanceItem();
                        distanceItem.StartTime = dataDate.AddHours(i).DateTimeToUnixTime();
                        distanceItem.EndTime = distanceItem.StartTime + 60 * 60;
                        distanceItem.Meters = hourly.DistanceMeters;
                        distanceItem.UserId = userId;
                        distanceItem.SyncedToDevice = true;
                        distanceItem.SyncedFromDevice = true;
                        distanceItem.RunMeters = hourly.DistanceMetersRan;
                        distanceItem.WalkMeters = hourly.DistanceMetersWalked;

                        distanceItem.WebDiffValue = hourly.WebDiffDistance;
                        distanceItem.MetersMissingFromHourOnBand = hourly.DistanceMetersMissingFromHourOnBand;
                        distanceItem.RunMetersMissingFromHourOnBand = hourly.DistanceMetersRanMissingFromHourOnBand;
                        distanceItem.WalkMetersMissingFromHourOnBand = hourly.DistanceMetersWalkedMissingFromHourOnBand;


                        CalorieBurnedItem burnedItem = new CalorieBurnedItem();
                        burnedItem.StartTime = dataDate.AddHours(i).DateTimeToUnixTime();
                        burnedItem.EndTime = burnedItem.StartTime + 60 * 60;
                        burnedItem.BurnType = CalorieBurnedItem.TYPE_METABOLIC;
                        burnedItem.Calories = hourly.CaloriesBurned;
                        burnedItem.UserId = userId;
                        burnedItem.SyncedToDevice = true;
                        burnedItem.SyncedFromDevice = true;

                        burnedItem.WebDiffValue = hourly.WebDiffCalsBurned;
                        burnedItem.CaloriesMissingFromHourOnBand = hourly.CaloriesBurnedMissingFromHourOnBand;

                        // Hours starting after now, such as tonight's hours during today's sync,
                        // are not saved. The three items of an hour are saved together or not at
                        // all.
                        if(stepItem.StartTime <= unixNow)
                        {
                            SaveStepItem(stepItem, false, true);
                            SaveDistanceItem(distanceItem, false, true);
                            SaveCalorieBurnedItem(burnedItem, false, true);
                        }
                    }
                }

                if (data.HeartRateData != null)
                {
                    int unixNow = DateTime.Now.DateTimeToUnixTime();
                    // Keeps readings that started before now with more than 10 bpm. Lower readings
                    // are dropped.
                    var pastHearts = data.HeartRateData.HeartRates.Where(hr => hr.StartTime < unixNow && hr.HeartRateBpm > 10);
                
                    foreach (var item in pastHearts)
                    {
                        item.UserId = userId;
                        SaveHeartRateItem(item, false, true);
                    }
                }

                Logger.L("FitnessBandDataManager", "SaveDailyData(): Commit Bulk Transation");
            }
            catch
            {
                FitnessBandRepository.SafeRollback();
                throw;
            }
            FitnessBandRepository.SafeCommit();
        }

        private static bool ShouldSaveInitialTotals(int caloriesBurned, int steps, int distance)
        {
            // Caps for totals saved without hourly data: at most 5000 calories burned, 20000 steps
            // and 20000 distance. Any one above its cap skips the save.
            return caloriesBurned <= 5000 && steps <= 20000 && distance <= 20000;
        }

        /// <summary>
        /// Invalid data is always refused. For valid data, the count of consecutive unreasonable
        /// syncs is stored in UserPrefs. A reasonable day resets it to 0 and is saved. Unreasonable
        /// days count 1 and 2 and are refused, and the third in a row is saved anyway. After that
        /// the count keeps rising and every further one is saved until a reasonable day resets it.
        /// </summary>
        private static bool ShouldSaveDailyData(DailyData data)
        {
            if (!data.IsValid)
                return false;

            int badSyncCount = UserPrefs.GetInt(PrefConsts.CONSECUTIVE_UNREASONABLE_DATA_SYNCS);

            //Don't save bad data (like erroring totals of 123456 steps), and don't display either.
            int badSyncs = data.IsReasonable() ? 0 : ++badSyncCount;
            UserPrefs.PutInt(PrefConsts.CONSECUTIVE_UNREASONABLE_DATA_SYNCS, badSyncs);
            if (badSyncs > 0 && badSyncs < 3)
            {
                Logger.L("FitnessBandSyncer", "GOT BAD DATA, NOT SAVING. Consecutive unreasonable data syncs: " + badSyncs);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds today's hourly values from stored band items, leaving out anything synced from
        /// the web. The i-th burned, distance and step items are paired and labelled hour i, so the
        /// result relies on the repository returning one item per hour in time order.
        /// </summary>
        public List<DailyData.HourlyData> GetTodaysHourlies(string userId)
        {
            int startOfDay = DateTime.Now.BeginningOfDayLocal();
            int endOfDay = DateTime.Now.EndOfDayLocal();

            List<CalorieBurnedItem> burnedItems = GetCalorieBurnedItems(userId, startOfDay, endOfDay).Where(x => ! x.SyncedFromWeb).ToList();
            List<DistanceItem> distanceItems = GetDistanceItems(userId, startOfDay, endOfDay).Where(x => !x.SyncedFromWeb).ToList();
            List<StepItem> stepItems = GetStepItems(userId, startOfDay, endOfDay).Where(x => !x.SyncedFromWeb).ToList();
            List<HeartRateItem> heartRateItems = GetHeartRateItems(userId, startOfDay, endOfDay).Where(x => !x.SyncedFromWeb).ToList();

            List<DailyData.HourlyData> hourlies = new List<DailyData.HourlyData>();
            // The shortest of the three lists sets the count. Heart rate is optional and filled
            // only where a reading exists at that index.
            int count = Math.Min(burnedItems.Count, Math.Min(distanceItems.Count, stepItems.Count));

            for(int i=0; i<count; i++)
            {
                DailyData.HourlyData hourly = new DailyData.HourlyData();
                hourly.CaloriesBurned = burnedItems[i].Calories;
                hourly.DistanceMeters = distanceItems[i].Meters;
                hourly.Step = stepItems[i].Steps;
                if (i < heartRateItems.Count)
                    hourly.HeartRateBpm = heartRateItems[i].HeartRateBpm;
                hourly.Hour = i;
                hourly.RunSteps = stepItems[i].RunSteps;
                hourly.WalkSteps = stepItems[i].WalkSteps;

                hourlies.Add(hourly);

                hourly.DistanceMetersRan = distanceItems[i].RunMeters;
                hourly.DistanceMetersWalked = distanceItems[i].WalkMeters;
            }

            return hourlies;
        }

        /// <summary>
        /// The overload chain defaults shouldOverride and isFromDevice to false. Only the last
        /// overload checks for null and returns -1. The distance, heart rate and burned overloads
        /// below follow the same pattern.
        /// </summary>
        public int SaveStepItem(StepItem item)
        {
            return SaveStepItem(item, false);
        }

        public int SaveStepItem(StepItem item, bool shouldOverride)
        {
            return SaveStepItem(item, shouldOverride, false);
        }

        public int SaveStepItem(StepItem item, bool shouldOverride, bool isFromDevice)
        {
            if (item == null)
                return -1;

            return FitnessBandRepository.SaveStepItem(item, shouldOverride, isFromDevice);
        }

        /// <summary>
        /// Unlike SaveStepItem, the WithId saves have no null check and pass the item straight to
        /// the repository.
        /// </summary>
        public int SaveStepItemWithId(StepItem item, bool shouldOverride)
        {
            return FitnessBandRepository.SaveStepItemWithId(item, shouldOverride);
        }

        public int SaveHeartRateItem(HeartRateItem item)
        {
            return SaveHeartRateItem(item, false);
        }

        public int SaveHeartRateItem(HeartRateItem item, bool shouldOverride)
        {
            return SaveHeartRateItem(item, shouldOverride, false);
        }

        public int SaveHeartRateItem(HeartRateItem item, bool shouldOverride, bool isFromDevice)
        {
            if (item == null)
                return -1;

            return FitnessBandRepository.SaveHeartRateItem(item, shouldOverride, isFromDevice);
        }

        public int SaveDistanceItemWithId(DistanceItem item, bool shouldOverride)
        {
            return FitnessBandRepository.SaveDistanceItemWithId(item, shouldOverride);
        }

        public int SaveCalorieBurnedItemWithId(CalorieBurnedItem item, bool shouldOverride)
        {
            return FitnessBandRepository.SaveCalorieBurnedItemWithId(item, shouldOverride);
        }

        public NotificationListItemModel SaveNotification(string userId, NotificationResponse.Docs doc)
        {
            return FitnessBandRepository.SaveNotification(userId, doc);
        }

        public int SaveNotification(NotificationListItemModel itemModel)
        {
            return FitnessBandRepository.SaveNotification(itemModel);
        }

        public List<NotificationListItemModel> GetNotificationsNotDeleted(string userId)
        {
            return FitnessBandRepository.GetNotificationsNotDeleted(userId);
        }

        public List<NotificationListItemModel> GetNotificationsNotFromWeb(string userId)
        {
            return FitnessBandRepository.GetNotificationsNotFromWeb(userId);
        }

        public IList<NotificationListItemModel> GetNotifications()
        {
            return new List<NotificationListItemModel>(FitnessBandRepository.GetNotifications());
        }

        //MessageModel
        public int SaveMessage(MessagesItem itemModel)
        {
            return FitnessBandRepository.SaveMessage(itemModel);
        }

        public IEnumerable<MessagesItem> GetMessages(string userId)
        {
            return FitnessBandRepository.GetMessages(userId);
        }

        public IEnumerable<MessagesItem> GetMessage(string userId, string discussionId)
        {
            return FitnessBandRepository.GetMessage(userId, discussionId);
        }

        public IList<StepItem> GetStepItems(string userId)
        {
            return new List<StepItem>(FitnessBandRepository.GetStepItems(userId));
        }

        public IList<StepItem> GetStepItems(string userId, DateTime start, DateTime end)
        {
            return new List<StepItem>(FitnessBandRepository.GetStepItems(userId, start, end));
        }

        public IList<StepItem> GetStepItems(string userId, int start, int end)
        {
            return new List<StepItem>(FitnessBandRepository.GetStepItems(userId, start, end));
        }

        public IList<HeartRateItem> GetHeartRateItems(string userId, int start, int end)
        {
            return new List<HeartRateItem>(FitnessBandRepository.GetHeartRateItems(userId, start, end));
        }

        public IList<HeartRateItem> GetHeartRateItems(string userId, DateTime start, DateTime end)
        {
            return new List<HeartRateItem>(FitnessBandRepository.GetHeartRateItems(userId, start, end));
        }

        public List<HeartRateItem> GetUnsyncedHeartRateItems(string userId)
        {
            return new List<HeartRateItem>(FitnessBandRepository.GetUnsyncedHeartRateItems(userId));
        }

        public List<StepItem> GetUnsyncedStepItems(string userId)
        {
            return new List<StepItem>(FitnessBandRepository.GetUnsyncedStepItems(userId));
        }

        public StepItem GetStepItem(string userId, DateTime start, DateTime end)
        {
            return FitnessBandRepository.GetStepItem(userId, start, end);
        }

        public IEnumerable<CoreMessageItem> GetCoreMessagesItem(string conversationId)
        {
            return FitnessBandRepository.GetCoreMessages(conversationId);
        }

        public int DeleteCoreConversationItem(string conversationId)
        {
            return FitnessBandRepository.DeleteCoreConversationItem(conversationId);
        }

        public IEnumerable<CoreMessagePerson> GetCoreMessagingPerson(string userId)
        {
            return FitnessBandRepository.GetCorePeople(userId);
        }

        public IEnumerable<CoreConversationItem> GetCoreConversationItem()
        {
            return FitnessBandRepository.GetCoreConversation();
        }

        public IEnumerable<CoreMessageParticipants> GetCoreMessagesParticipant(string conversationId)
        {
            return FitnessBandRepository.GetCoreMessageParticipants(conversationId);
        }

        public int SaveDistanceItem(DistanceItem item)
        {
            return SaveDistanceItem(item, false);
        }

        public int SaveDistanceItem(DistanceItem item, bool shouldOverride)
        {
            return SaveDistanceItem(item, shouldOverride, false);
        }

        public int SaveDistanceItem(DistanceItem item, bool shouldOverride, bool isFromDevice)
        {
            if (item == null)
                return -1;

            return FitnessBandRepository.SaveDistanceItem(item, shouldOverride, isFromDevice);
        }

        public IList<DistanceItem> GetDistanceItems(string userId)
        {
            return new List<DistanceItem>(FitnessBandRepository.GetDistanceItems(userId));
        }

        public IList<DistanceItem> GetDistanceItems(string userId, DateTime start, DateTime end)
        {
            return new List<DistanceItem>(FitnessBandRepository.GetDistanceItems(userId, start, end));
        }

        public IList<DistanceItem> GetDistanceItems(string userId, int start, int end)
        {
            return new List<DistanceItem>(FitnessBandRepository.GetDistanceItems(userId, start, end));
        }

        public List<DistanceItem> GetUnsyncedDistanceItems(string userId)
        {
            return new List<DistanceItem>(FitnessBandRepository.GetUnsyncedDistanceItems(userId));
        }

        public DistanceItem GetDistanceItem(string userId, DateTime start, DateTime end)
        {
            return FitnessBandRepository.GetDistanceItem(userId, start, end);
        }

        public int DeleteCalorieConsumedItems()
        {
            return FitnessBandRepository.DeleteCalorieConsumedItems();
        }

        public int DeleteStepsAndDistanceAndCalorieBurnedAndHeartRateItems()
        {
            return FitnessBandRepository.DeleteStepsAndDistanceAndCalorieBurnedAndHeartRateItems();
        }

        public int DeleteStepsAndDistanceAndCalorieBurnedAndHeartRateItems(string userId, int startTime, int endTime)
        {
            return FitnessBandRepository.DeleteStepsAndDistanceAndCalorieBurnedAndHeartRateItems(userId, startTime, endTime);
        }

        public int SaveCalorieConsumedItem(CalorieConsumedItem item)
        {
            return SaveCalorieConsumedItem(item, false);
        }

        public int SaveCalorieConsumedItem(CalorieConsumedItem item, bool shouldOverride)
        {
            if (item == null)
                return -1;

            return FitnessBandRepository.SaveCalorieConsumedItem(item, shouldOverride);
        }

        public int InsertCalorieConsumedItem(CalorieConsumedItem item)
        {
            if (item == null)
                return -1;

            return FitnessBandRepository.InsertCalorieConsumedItem(item);
        }

        public int ZeroOutCalorieConsumedItem(string userId, int time, string webId, int calories)
        {
            return FitnessBandRepository.ZeroOutCalorieConsumedItem(userId, time, webId, calories);
        }

        public int ZeroOutStepsAndDistanceAndCalorieBurnedItems(string userId, int startTime, int endTime)
        {
            return FitnessBandRepository.ZeroOutStepsAndDistanceAndCalorieBurnedItems(userId, startTime, endTime);
        }

        public int ZeroOutStepsAndDistanceAndCalorieBurnedItemsWithId(string userId, int startTime, int endTime, string relatedId)
        {
            return FitnessBandRepository.ZeroOutStepsAndDistanceAndCalorieBurnedItemsWithId(userId, startTime, endTime, relatedId);
        }

        public int DeleteWorkoutBreakDownItem(string workoutId)
        {
            return FitnessBandRepository.DeleteWorkoutBreakDownItem(workoutId);
        }

        /// <summary>
        /// True only when the user has neither a calorie consumed item nor a food item at exactly
        /// this time. A null result from either query counts as none.
        /// </summary>
        public bool IsUniqueFoodItemTime(string userId, int time)
        {
            IEnumerable<CalorieConsumedItem> cons = FitnessBandRepository.GetCalorieConsumedItems(userId, time);
            IEnumerable<FoodItem> foods = FitnessBandRepository.GetFoodItems(userId, time);

            if (cons != null && cons.ToList().Count != 0)
                return false;

            return foods == null || foods.ToList().Count == 0;
        }

        public int DeleteFoodItemByIdAndTime(string foodId, int time)
        {
            return FitnessBandRepository.DeleteFoodItemByIdAndTime(foodId, time);
        }

        public int InsertFoodItem(FoodItem item)
        {
            if (item == null)
                return -1;

            return FitnessBandRepository.InsertFoodItem(item);
        }

        public FoodItem GetFoodItem(int calorieConsumedItemId)
        {
            return FitnessBandRepository.GetFoodItem(calorieConsumedItemId);
        }

        /// <summary>
        /// Looks up food through the consumed items in the range, one query per item. Consumed
        /// items without a food item are skipped.
        /// </summary>
        public IList<FoodItem> GetFoodItems(string userId, DateTime start, DateTime end)
        {
            IEnumerable<CalorieConsumedItem> consumedItems = GetCalorieConsumedItems(userId, start, end);
            List<FoodItem> foodItems = new List<FoodItem>();
            foreach (var item in consumedItems)
            {
                FoodItem foodItem = GetFoodItem(item.Id);
                if (foodItem != null)
                    foodItems.Add(foodItem);
            }
            return foodItems;
        }

        public IList<FoodItem> GetFoodItems(string userId, DateTime date)
        {
            DateTime start = new DateTime(date.Year, date.Month, date.Day);
            // The range runs from the date's midnight to the next day's midnight, built from
            // AddDays so month and year ends roll over.
            DateTime end = new DateTime(date.AddDays(1).Year, date.AddDays(1).Month, date.AddDays(1).Day);
            return GetFoodItems(userId, start, end);
        }

        public IList<CalorieConsumedItem> GetCalorieConsumedItems(string userId)
        {
            return new List<CalorieConsumedItem>(FitnessBandRepository.GetCalorieConsumedItems(userId));
        }

        public IList<CalorieConsumedItem> GetCalorieConsumedItems(string userId, DateTime start, DateTime end)
        {
            return new List<CalorieConsumedItem>(FitnessBandRepository.GetCalorieConsumedItems(userId, start, end));
        }

        public IList<CalorieConsumedItem> GetCalorieConsumedItems(string userId, int start, int end)
        {
            return new List<CalorieConsumedItem>(FitnessBandRepository.GetCalorieConsumedItems(userId, start, end));
        }

        public List<CalorieConsumedItem> GetUnsyncedCalorieConsumeItems(string userId)
        {
            return new List<CalorieConsumedItem>(FitnessBandRepository.GetUnsyncedCalorieConsumeItems(userId));
        }

        public List<CalorieConsumedItem> GetCalorieConsumedItemsSyncedToDevice(string userId)
        {
            return new List<CalorieConsumedItem>(FitnessBandRepository.GetCalorieConsumedItemsSyncedToDevice(userId));
        }

        public List<CalorieConsumedItem> GetCalorieConsumedItemsUnsyncedToDevice(string userId)
        {
            return new List<CalorieConsumedItem>(FitnessBandRepository.GetCalorieConsumedItemsUnsyncedToDevice(userId));
        }

        public List<CalorieConsumedItem> GetCalorieConsumedItemsDeleted(string userId)
        {
            return new List<CalorieConsumedItem>(FitnessBandRepository.GetCalorieConsumedItemsDeleted(userId));
        }

        public List<CalorieBurnedItem> GetCalorieBurnedItemsUnsyncedToDevice(string userId)
        {
            return new List<CalorieBurnedItem>(FitnessBandRepository.GetCalorieBurnedItemsUnsyncedToDevice(userId));
        }

        public List<DistanceItem> GetDistanceItemsUnsyncedToDevice(string userId)
        {
            return new List<DistanceItem>(FitnessBandRepository.GetDistanceItemsUnsyncedToDevice(userId));
        }

        public List<StepItem> GetStepItemsUnsyncedToDevice(string userId)
        {
            return new List<StepItem>(FitnessBandRepository.GetStepItemsUnsyncedToDevice(userId));
        }

        public List<CalorieBurnedItem> GetCalorieBurnedItemsDeleted(string userId)
        {
            return new List<CalorieBurnedItem>(FitnessBandRepository.GetCalorieBurnedItemsDeleted(userId));
        }

        public List<DistanceItem> GetDistanceItemsDeleted(string userId)
        {
            return new List<DistanceItem>(FitnessBandRepository.GetDistanceItemsDeleted(userId));
        }

        public List<StepItem> GetStepItemsDeleted(string userId)
        {
            return new List<StepItem>(FitnessBandRepository.GetStepItemsDeleted(userId));
        }

        public int SaveCalorieBurnedItem(CalorieBurnedItem item)
        {
            return SaveCalorieBurnedItem(item, false);
        }

        public int SaveCalorieBurnedItem(CalorieBurnedItem item, bool shouldOverride)
        {
            return SaveCalorieBurnedItem(item, shouldOverride, false);
        }

        public int SaveCalorieBurnedItem(CalorieBurnedItem item, bool shouldOverride, bool isFromDevice)
        {
            if (item == null)
                return -1;

            return FitnessBandRepository.SaveCalorieBurnedItem(item, shouldOverride, isFromDevice);
        }

        public int GetCalorieBurnedItemsCount(string userId, DateTime start)
        {
            return FitnessBandRepository.GetCalorieBurnedItemsCount(userId, start);
        }

        public IList<CalorieBurnedItem> GetCalorieBurnedItems(string userId)
        {
            return new List<CalorieBurnedItem>(FitnessBandRepository.GetCalorieBurnedItems(userId));
        }

        public IList<CalorieBurnedItem> GetCalorieBurnedItems(string userId, DateTime start, DateTime end)
        {
            return new List<CalorieBurnedItem>(FitnessBandRepository.GetCalorieBurnedItems(userId, start, end));
        }

        public IList<CalorieBurnedItem> GetCalorieBurnedItems(string userId, int start, int end)
        {
            return new List<CalorieBurnedItem>(FitnessBandRepository.GetCalorieBurnedItems(userId, start, end));
        }

        public List<CalorieBurnedItem> GetUnsyncedCalorieBurnedItems(string userId)
        {
            return new List<CalorieBurnedItem>(FitnessBandRepository.GetUnsyncedCalorieBurnedItems(userId));
        }

        public CalorieBurnedItem GetCalorieBurnedItem(string userId, DateTime start, DateTime end)
        {
            return FitnessBandRepository.GetCalorieBurnedItem(userId, start, end);
        }

        public int SaveActiveTimeItem(ActiveTimeItem item)
        {
            if (item == null)
                return -1;

            return FitnessBandRepository.SaveActiveTimeItem(item);
        }

        public IList<ActiveTimeItem> GetActiveTimeItems(string userId)
        {
            return new List<ActiveTimeItem>(FitnessBandRepository.GetActiveTimeItems(userId));
        }

        public IList<ActiveTimeItem> GetActiveTimeItems(string userId, DateTime start, DateTime end)
        {
            return new List<ActiveTimeItem>(FitnessBandRepository.GetActiveTimeItems(userId, start, end));
        }

        public IList<ActiveTimeItem> GetUnsyncedActiveTimeItems(string userId)
        {
            return new List<ActiveTimeItem>(FitnessBandRepository.GetUnsyncedActiveTimeItems(userId));
        }

        public DeviceGoals GetDeviceGoals(string userId)
        {
            return FitnessBandRepository.GetDeviceGoals(userId);
        }

        public int SaveDeviceGoals(DeviceGoals goals)
        {
            // Goals that fail IsValid are refused with -1, the same as null.
            if (goals == null || !goals.IsValid())
                return -1;

            return FitnessBandRepository.SaveDeviceGoals(goals);
        }

        /// <summary>
        /// Turns a band run into a WorkoutItem, with durations in seconds. For example, 0 h 25 m 10
        /// s gives 1510. The workout is saved only if it lasted at least 30 seconds, has already
        /// ended, and overlaps no stored workout; otherwise it is dropped, with a log line only for
        /// the overlap case.
        /// </summary>
        public void SaveRunData(RunData data, string userId)
        {
            if (data == null)
                return;

            WorkoutItem item = new WorkoutItem();
            item.CaloriesBurned = data.CaloriesBurned;
            item.AverageSpeedKph = data.AverageSpeedkm;
            item.Duration = data.ExerciseTimeHours * 3600 + data.ExerciseTimeMinutes * 60 + data.ExerciseTimeSeconds;
            item.EndTime = data.EndTime.DateTimeToUnixTime();
            item.MaxSpeedKph = data.MaxSpeedKph;
            item.Meters = data.DistanceMeters;
            item.RestDuration = data.RestTimeHours * 3600 + data.RestTimeMinutes * 60 + data.RestTimeSeconds;
            item.StartTime = data.StartTime.DateTimeToUnixTime();
            item.Steps = data.Steps;
            item.TimesRested = data.TimesRested;
            item.UserId = userId;
            item.FromBand = true;

            int unixNow = DateTime.Now.DateTimeToUnixTime();
            if (item.Duration >= 30 && item.EndTime <= unixNow)
            {
                int workoutId = -1;
                List<WorkoutItem> conflictingItems = new List<WorkoutItem>(FitnessBandRepository.GetConflictingWorkouts(userId, item, false));
                if (conflictingItems.Count > 0)
                {
                    Logger.L("FitnessBandDataManager", "SaveRunData - Not saving RunData, conflict.Count = " + conflictingItems.Count);
                    return;
                }
                else
                {
                    FitnessBandRepository.SaveWorkoutItem(item, out workoutId);
                    // The per-minute breakdown is written only when the save returned a positive
                    // id. Speed and heart rate lists must both exist and be the same length, and
                    // one breakdown row is written per minute index.
                    if (workoutId > 0)
                    {
                        if (data.AverageSpeedsKphPerMin != null && data.HeartRatePerMin != null
                            && data.AverageSpeedsKphPerMin.Count == data.HeartRatePerMin.Count)
                        {
                            for (int i = 0; i < data.AverageSpeedsKphPerMin.Count; i++)
                            {
                                WorkoutBreakDownItem breakDownItem = new WorkoutBreakDownItem();
                                breakDownItem.AverageSpeedKph = data.AverageSpeedsKphPerMin[i];
                                breakDownItem.HeartRate = data.HeartRatePerMin[i];
                                breakDownItem.MinuteOfWorkout = i;
                                breakDownItem.WorkoutItemId = workoutId;
                                FitnessBandRepository.SaveWorkoutBreakDownItem(breakDownItem);
                            }

                            // Runs only together with the breakdown, using the workout's start as
                            // the first minute.
                            SaveHeartRateData(data.HeartRatePerMin, userId, data.StartTime.DateTimeToUnixTime());
                        }
                        else if (data.AverageSpeedsKphPerMin == null)
                        {
                            Logger.L("FitnessBandDataManager", "SaveRunData - data.AverageSpeedsKphPerMin is Null");
                        }
                        else if (data.HeartRatePerMin == null)
                        {
                            Logger.L("FitnessBandDataManager", "SaveRunData - data.HeartRatePerMin is Null");
                        }
                        else
                        {
                            Logger.L("FitnessBandDataManager", "SaveRunData - data.AverageSpeedsKphPerMin.Count and data.HeartRatePerMin.Count are not equal");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives each reading one minute, starting at startTime. Readings of 10 bpm or less are
        /// skipped, but time still moves on. Example: readings 0, 95, 100 from S give items at S+60
        /// and S+120.
        /// </summary>
        private void SaveHeartRateData(List<int> heartRatePerMin, string userId, int startTime)
        {
            foreach (var hr in heartRatePerMin)
            {
                if (hr > 10)
                {
                    HeartRateItem heartItem = new HeartRateItem();
                    heartItem.HeartRateBpm = hr;
                    heartItem.UserId = userId;
                    heartItem.SyncedFromDevice = true;
                    heartItem.FromBandWorkout = true;
                    heartItem.StartTime = startTime;
                    heartItem.EndTime = startTime + 60;
                    FitnessBandRepository.SaveHeartRateItem(heartItem);
                }

                startTime += 60;
            }
        }
        
        public WorkoutItem GetWorkoutItem(string userId, int start, int end, bool deleted = false)
        {
            return FitnessBandRepository.GetWorkoutItem(userId, start, end, deleted);
        }

        public WorkoutItem GetWorkoutItem(string userId, string workoutId, bool deleted = false)
        {
            return FitnessBandRepository.GetWorkoutItem(userId, workoutId, deleted);
        }

        public IList<WorkoutItem> GetWorkoutItems(string userId, bool deleted = false)
        {
            return new List<WorkoutItem>(FitnessBandRepository.GetWorkoutItems(userId, deleted));
        }
        
        public IList<WorkoutItem> GetWorkoutItems(string userId, DateTime start, DateTime end, bool deleted = false)
        {
            return new List<WorkoutItem>(FitnessBandRepository.GetWorkoutItems(userId, start, end, deleted));
        }
        
        public IList<WorkoutItem> GetWorkoutItems(string userId, int start, int end, bool deleted = false)
        {
            return new List<WorkoutItem>(FitnessBandRepository.GetWorkoutItems(userId, start, end, deleted));
        }

        public int SaveWorkoutItem(WorkoutItem workout)
        {
            // The new workout id from the out parameter is dropped. SaveRunData uses the same
            // repository call when it needs the id.
            int _;
            return FitnessBandRepository.SaveWorkoutItem(workout, out _);
        }

        public IList<WorkoutBreakDownItem> GetWorkoutBreakDownItems(int workoutItemId)
        {
            return new List<WorkoutBreakDownItem>(FitnessBandRepository.GetWorkoutBreakDownItems(workoutItemId));
        }

        public IList<WorkoutBreakDownItem> GetWorkoutBreakDownItems()
        {
            return new List<WorkoutBreakDownItem>(FitnessBandRepository.GetWorkoutBreakDownItems());
        }

        public IList<WorkoutItem> GetUnsyncedWorkoutItems(string userId, bool deleted = false)
        {
            return new List<WorkoutItem>(FitnessBandRepository.GetUnsyncedWorkoutItems(userId, deleted));
        }

        public int DeleteWorkoutByTimeAndCalories(string userId, int startTime, int endTime, int caloriesBurned)
        {
            return FitnessBandRepository.DeleteWorkoutByTimeAndCalories(userId, startTime, endTime, caloriesBurned);
        }

        public int DeleteWorkoutByTime(string userId, int startTime, int endTime)
        {
            return FitnessBandRepository.DeleteWorkoutByTime(userId, startTime, endTime);
        }

        public int UpdateWorkoutItem(WorkoutItem item)
        {
            return FitnessBandRepository.UpdateWorkoutItem(item);
        }

        public IEnumerable<WorkoutItem> CheckForOverlappingWorkoutsFromBand(WorkoutItem item)
        {
            // Uses the workout's own UserId, so the item must have its user set before this check.
            return FitnessBandRepository.GetConflictingWorkoutsFromBand(item.UserId, item);
        }

        public IEnumerable<WorkoutItem> CheckForOverlappingWorkouts(WorkoutItem item, bool deleted = false)
        {
            return FitnessBandRepository.GetConflictingWorkouts(item.UserId, item, deleted);
        }

        public int GetEarliestActivityItemDate(string userId)
        {
            return FitnessBandRepository.GetEarliestActivityItemDate(userId);
        }

        public int SaveCoreNotification(CoreNotificationItem itemModel)
        {
            return FitnessBandRepository.SaveCoreNotification(itemModel);
        }

        public bool DeleteCoreNotification(CoreNotificationItem itemModel)
        {
            return FitnessBandRepository.DeleteCoreNotification(itemModel);
        }

        public IList<CoreNotificationItem> GetCoreNotifications(string userId)
        {
            return new List<CoreNotificationItem>(FitnessBandRepository.GetCoreNotifications(userId));
        }

        public void ClearCoreNotifications()
        {
            FitnessBandRepository.ClearCoreNotificationItems();
        }
    }
}
