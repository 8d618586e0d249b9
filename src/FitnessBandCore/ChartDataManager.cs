/*
 * Builds cached chart series for sleep, steps, calories, distance and active minutes, plus workout
 * and nutrient totals when the static extra-data switch is on. Each series is keyed by day, and
 * most are also split into hourly or half-hourly slots. A "REFRESH_DATA_CACHE" message starts a
 * background refresh. Refresh pulls items from the syncing layer and spreads each item's value
 * across the local days and hours it spans through AddItem, collecting results in the tmp
 * dictionaries. MergeDictionaries then copies those into the public dictionaries that the Get
 * methods read. Day keys are Unix seconds shifted by the local offset and rounded down to a
 * multiple of 86400, and every getter rebuilds that key the same way from a DateTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using bellalio;

namespace FitnessBandCore
{
    /// <summary>
    /// Holds every series as a pair: a tmp dictionary rebuilt from scratch on each Refresh, and a
    /// base dictionary that keeps its entries across refreshes and only receives the keys
    /// MergeDictionaries lets through.
    /// </summary>
    public class ChartDataManager
    {    
        /// <summary>
        /// Item-type names are compared by string value in Refresh, ByDayForType, ByHourForType and
        /// GetDailyTotalForToday, so callers must pass these constants; MAX_HR, for one, carries a
        /// string that differs from its field name.
        /// </summary>
        public const string SLEEP = "SLEEP";
        public const string CALORIES_BURNED = "CALORIES_BURNED";
        public const string CALORIES_CONSUMED = "CALORIES_CONSUMED";
        public const string STEPS = "STEPS";
        public const string ACTIVE_ITEMS = "ACTIVE_ITEMS";
        public const string DISTANCE = "DISTANCE";
        public const string SLEEP_HALF_HOUR = "SLEEP_HALF_HOUR";
        public const string SLEEP_LIGHT = "SLEEP_LIGHT";
        public const string SLEEP_DEEP = "SLEEP_DEEP";
        public const string SLEEP_AWAKE = "SLEEP_AWAKE";
        public const string TIMES_WOKEN = "TIMES_WOKEN";
        public const string HEART_RATE = "HEART_RATE";
        public const string NUM_WORKOUTS = "NUM_WORKOUTS";
        public const string WORKOUT_TIME = "WORKOUT_TIME";
        public const string WORKOUT_DISTANCE = "WORKOUT_DISTANCE";
        public const string WORKOUT_BURN = "WORKOUT_BURN";
        public const string ELEVATION = "ELEVATION";
        public const string WATTS = "WATTS";
        public const string AVERAGE_HR = "AVERAGE_HR";
        public const string MAX_HR = "MAXIMUM_HR";
        public const string HR_SAMPLES = "HR_SAMPLES";
        public const string ACTIVE_TIME = "ACTIVE_TIME";
        public const string CARBS = "CARBS";
        public const string PROTEIN = "PROTEIN";
        public const string SUGAR = "SUGAR";
        public const string FIBER = "FIBER";
        public const string FAT = "FAT";
        public const string MONOUNSATURATED = "";
        public const string POLYUNSATURATED = "";
        public const string SATURATED_FAT = "SATURATED_FAT";
        public const string TRANS_FAT = "TRANS_FAT";
        public const string CHOLESTEROL = "CHOLESTEROL";
        public const string POTASSIUM = "POTASSIUM";
        public const string SODIUM = "SODIUM";
        public const string IRON = "IRON";
        public const string CALCIUM = "CALCIUM";
        public const string VITAMIN_A = "VITAMIN_A";
        public const string VITAMIN_C = "VITAMIN_C";
        public const string WEIGHT = "WEIGHT";

        /// <summary>
        /// isRefreshing, hasPendingRefresh and pendingRefreshDate are changed only inside lock
        /// (refreshLock) in StartRefresh, apart from the constructor's initial values.
        /// </summary>
        private bool isRefreshing;
        private bool hasPendingRefresh;
        /// <summary>
        /// Today's daily-total record, reloaded by each Refresh that passes the authentication
        /// check; UpdateDailyCaloriesConsumed edits it and GetDailyTotalForToday reads it, and it
        /// stays null until such a Refresh has run.
        /// </summary>
        private DailyData todaysDailyData;
        
        //dictionary of day keys with sleep hours associated
        public Dictionary<int, float> sleepHoursByDay = new Dictionary<int, float>();
        /// <summary>
        /// Each Refresh replaces the tmp dictionaries of the types it loads with new instances
        /// before filling them, so they hold only the latest refresh window; the four-argument
        /// AddItem finds the hourly partner by comparing references against these fields.
        /// </summary>
        public Dictionary<int, float> tmpSleepHoursByDay = new Dictionary<int, float>();

        //dictionary of day keys with calories burned associated
        public Dictionary<int, float> caloriesBurnedByDay = new Dictionary<int, float>();
        
        //dictionary of day keys with calories burned associated
        public Dictionary<int, float> tmpCaloriesBurnedByDay = new Dictionary<int, float>();
        
        //dictionary of day keys with calories consumed associated
        public Dictionary<int, float> caloriesConsumedByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpCaloriesConsumedByDay = new Dictionary<int, float>();
        
        //dictionary of day keys with steps as the values
        public Dictionary<int, float> stepsByDay = new Dictionary<int, float>();     
               
        public Dictionary<int, float> tmpStepsByDay = new Dictionary<int, float>();     
        
        public Dictionary<int, float> activeByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpActiveByDay = new Dictionary<int, float>();
        
        public Dictionary<int, float> distanceMetersByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpDistanceMetersByDay = new Dictionary<int, float>();
        
        /// <summary>
        /// By-hour series map a day key to a list of 24 slots, where slot i holds the share of the
        /// value that fell in local hour i. Example: a 1.5-hour sleep from 23:00 to 00:30 puts 1.0
        /// in slot 23 of the first day and 0.5 in slot 0 of the next.
        /// </summary>
        public Dictionary<int, List<float>> sleepHoursByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpSleepHoursByHour = new Dictionary<int, List<float>>();
        
        public Dictionary<int, List<float>> caloriesBurnedByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpCaloriesBurnedByHour = new Dictionary<int, List<float>>();
        
        public Dictionary<int, List<float>> caloriesConsumedByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpCaloriesConsumedByHour = new Dictionary<int, List<float>>();
        
        public Dictionary<int, List<float>> stepsByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpStepsByHour = new Dictionary<int, List<float>>();
        
        public Dictionary<int, List<float>> distanceMetersByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpDistanceMetersByHour = new Dictionary<int, List<float>>();
        
        /// <summary>
        /// Each of the 48 half-hour slots accumulates hours multiplied by a type weight from
        /// AddSleep (awake 1, light 100, deep 101), spread by time share like the other series.
        /// </summary>
        public Dictionary<int, List<float>> sleepTypesByHalfHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpSleepTypesByHalfHour = new Dictionary<int, List<float>>();
        
        public Dictionary<int, List<float>> lightSleepByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpLightSleepByHour = new Dictionary<int, List<float>>();
        
        public Dictionary<int, List<float>> deepSleepByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpDeepSleepByHour = new Dictionary<int, List<float>>();        
        
        public Dictionary<int, List<float>> awakeSleepByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpAwakeSleepByHour = new Dictionary<int, List<float>>();
        
        /// <summary>
        /// Per day key, 24 ints holding seconds into each local hour, filled by
        /// UpdateToBedWakeUpTimes: the earliest second of sleep for to-bed, the earliest awake
        /// second for wake-up.
        /// </summary>
        public Dictionary<int, List<int>> toBedTimeByHour = new Dictionary<int, List<int>>();
        public Dictionary<int, List<int>> tmpToBedTimeByHour = new Dictionary<int, List<int>>();
        
        public Dictionary<int, List<int>> wakeUpTimeByHour = new Dictionary<int, List<int>>();
        public Dictionary<int, List<int>> tmpWakeUpTimeByHour = new Dictionary<int, List<int>>();
        
        //cache timestamps, time zone offsets after they are calculated
        public Dictionary<int, int> timeStampDict = new Dictionary<int, int>();        
        /// <summary>
        /// Both caches are keyed by intFromDate: timeStampDict holds the Unix seconds Timestamp
        /// computed for a date, timeOffsetDict the UTC offset in seconds computed for a date;
        /// entries are only ever added.
        /// </summary>
        public Dictionary<int, int> timeOffsetDict = new Dictionary<int, int>();
        
        /// <summary>
        /// Workout series are filled only when shouldGetExtraData is true; values are split by time
        /// share across days like every other series, so a workout crossing local midnight adds a
        /// fractional count to numWorkoutsByDay on both days.
        /// </summary>
        public Dictionary<int, float> numWorkoutsByDay = new Dictionary<int, float>();
        public Dictionary<int, float> workoutTimeByDay = new Dictionary<int, float>();
        public Dictionary<int, float> workoutDistanceByDay = new Dictionary<int, float>();
        public Dictionary<int, float> workoutBurnByDay = new Dictionary<int, float>();
        public Dictionary<int, float> elevationByDay = new Dictionary<int, float>();
        public Dictionary<int, float> wattsByDay = new Dictionary<int, float>();
        public Dictionary<int, float> avgHeartRateByDay = new Dictionary<int, float>();
        public Dictionary<int, float> maxHeartRateByDay = new Dictionary<int, float>();
        
        
        /// <summary>
        /// Nutrient totals by day, filled from consumed items only when shouldGetExtraData is true;
        /// each item is booked as a one-second span at its Time, so its whole amount lands on the
        /// day containing that moment.
        /// </summary>
        public Dictionary<int, float> carbsByDay = new Dictionary<int, float>();
        public Dictionary<int, float> proteinByDay = new Dictionary<int, float>();
        public Dictionary<int, float> sugarByDay = new Dictionary<int, float>();
        public Dictionary<int, float> fiberByDay = new Dictionary<int, float>();
        public Dictionary<int, float> totalFatByDay = new Dictionary<int, float>();
        public Dictionary<int, float> monoFatByDay = new Dictionary<int, float>();
        public Dictionary<int, float> polyFatByDay = new Dictionary<int, float>();
        public Dictionary<int, float> satFatByDay = new Dictionary<int, float>();
        public Dictionary<int, float> transFatByDay = new Dictionary<int, float>();
        public Dictionary<int, float> cholesterolByDay = new Dictionary<int, float>();
        public Dictionary<int, float> potassiumByDay = new Dictionary<int, float>();
        public Dictionary<int, float> sodiumByDay = new Dictionary<int, float>();
        public Dictionary<int, float> ironByDay = new Dictionary<int, float>();
        public Dictionary<int, float> calciumByDay = new Dictionary<int, float>();
        public Dictionary<int, float> vitaminAByDay = new Dictionary<int, float>();
        public Dictionary<int, float> vitaminCByDay = new Dictionary<int, float>();

        public Dictionary<int, List<float>> workoutTimeByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> workoutBurnByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> workoutDistanceByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> elevationByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> carbsByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> proteinByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> sugarByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> fiberByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> fatByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> monounsaturatedByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> polyunsaturatedByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> saturatedFatByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> transFatByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> cholesterolByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> potassiumByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> sodiumByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> ironByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> calciumByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> vitaminAByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> vitaminCByHour = new Dictionary<int, List<float>>();

        public Dictionary<int, float> tmpNumWorkoutsByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpWorkoutTimeByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpWorkoutDistanceByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpElevationByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpWattsByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpWorkoutBurnByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpAvgHeartRateByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpMaxHeartRateByDay = new Dictionary<int, float>();
        public Dictionary<int, List<float>> tmpWorkoutTimeByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpWorkoutBurnByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpWorkoutDistanceByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpElevationByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, float> tmpCarbsByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpProteinByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpSugarByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpFiberByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpTotalFatByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpMonoFatByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpPolyFatByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpSatFatByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpTransFatByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpCholesterolByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpPotassiumByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpSodiumByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpIronByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpCalciumByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpVitaminAByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpVitaminCByDay = new Dictionary<int, float>();
        public Dictionary<int, List<float>> tmpCarbsByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpProteinByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpSugarByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpFiberByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpFatByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpMonounsaturatedByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpPolyunsaturatedByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpSaturatedFatByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpTransFatByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpCholesterolByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpPotassiumByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpSodiumByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpIronByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpCalciumByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpVitaminAByHour = new Dictionary<int, List<float>>();
        public Dictionary<int, List<float>> tmpVitaminCByHour = new Dictionary<int, List<float>>();

        /// <summary>
        /// Per day, the number of workouts that reported a positive average or maximum heart rate,
        /// split by time share, exposed as HR_SAMPLES beside the summed AVERAGE_HR and MAXIMUM_HR
        /// values.
        /// </summary>
        public Dictionary<int, float> heartRateReadingsByDay = new Dictionary<int, float>();
        public Dictionary<int, float> tmpHeartRateReadingsByDay = new Dictionary<int, float>();

        /// <summary>
        /// Static, so one switch decides for every instance whether workouts and nutrients are
        /// loaded; RefreshAll reads it to build the type list and Refresh reads it again inside its
        /// loops.
        /// </summary>
        public static bool shouldGetExtraData = false;

        /// <summary>
        /// Monitor locks are re-entrant, which lets the finishing thread call StartRefresh while it
        /// still holds this lock.
        /// </summary>
        private object refreshLock = new object();
        /// <summary>
        /// Earliest start date among refresh requests that arrived while a run was busy;
        /// StartRefresh lowers it to the smallest requested date and sets it back to seven days ago
        /// once it hands the value to the follow-up run.
        /// </summary>
        private DateTime pendingRefreshDate = DateTime.Now.AddDays(-7);
        public Dictionary<int, int> timesWokenUpByDay = new Dictionary<int, int>();
        public Dictionary<int, int> tmpTimesWokenUpByDay = new Dictionary<int, int>();
        /// <summary>
        /// Time the last background refresh finished, set under refreshLock; before any run it is
        /// 20 seconds before construction.
        /// </summary>
        public DateTime lastRefresh = DateTime.Now.AddSeconds(-20);

        //used for switching from half-hour to hour for sleep
        private int mergeAllAfterKey = int.MaxValue;

        /// <summary>
        /// Subscribes StartRefresh to "REFRESH_DATA_CACHE"; the payload must be null or a boxed
        /// DateTime, because StartRefresh casts it.
        /// </summary>
        public ChartDataManager()
        {
            
            isRefreshing = false;
            hasPendingRefresh = false;
            
            MessageManager.AddListener(this, StartRefresh, "REFRESH_DATA_CACHE");
        }

        public SyncingLayer SyncingLayer
        {
            // Every access returns the shared SyncingLayer instance; Refresh and
            // UpdateDailyCaloriesConsumed reach all storage and the user session through it.
            get { return SyncingLayer.Instance; }
        }

        /// <summary>
        /// to be called when an item is started from the dashboard
        /// updates the calories consumed for today
        /// </summary>
        public void UpdateDailyCaloriesConsumed(int calories)
        {
            // Does nothing until a Refresh has loaded today's record. The change is saved at once,
            // and because GetDailyTotalForToday reads this same object, today's CALORIES_CONSUMED
            // daily total includes it before the next refresh; caloriesConsumedByDay itself is not
            // touched.
            if (todaysDailyData == null) return;
         
            //update local daily data
            todaysDailyData.CaloriesConsumed += calories;
            
            //save the daily data item
            SyncingLayer.FitnessBandDataManager.SaveDailyDataItem(todaysDailyData);
         
        }

        /// <summary>
        /// A null message asks for a two-pass full refresh. A DateTime asks for a refresh from that
        /// date or from seven days ago, whichever is earlier. At most one run is active; others are
        /// folded into one follow-up.
        /// </summary>
        public void StartRefresh(object msg)
        {
            lock (refreshLock)
            {
                if (isRefreshing)
                {
                    // Requests made during a run are not queued one by one: only the earliest
                    // start date is kept, and a null payload counts as 2000-01-01, so a full
                    // request wins. Example: requests for ten days ago and three days ago during
                    // one run lead to a single follow-up from ten days ago; a lone request for
                    // three days ago follows up from the seven-day default.
                    DateTime dt = (msg != null) ? (DateTime)msg : new DateTime(2000, 1, 1);
                    pendingRefreshDate = (dt < pendingRefreshDate) ? dt : pendingRefreshDate;
                    hasPendingRefresh = true;
                    return;
                }
                else
                {
                    isRefreshing = true;
                    // isRefreshing is set under the lock before the thread starts, so a second
                    // caller sees the run as busy even if the new thread has not begun yet.
                    new Thread(() =>
                    {
                        if (msg == null)
                        {
                            // With no date, the last month is loaded first and views are told to
                            // update, so recent charts can draw before the longer pass from
                            // 2000-01-01 runs.
                            RefreshAll(DateTime.Now.AddMonths(-1));
                            MessageManager.SendMessage("UPDATE_VIEW_DATA", msg);
                            RefreshAll(new DateTime(2000, 1, 1));
                        }
                        else
                        {
                            DateTime startRefreshTime = (DateTime)msg;
                            DateTime sevenDaysAgo = DateTime.Now.AddDays(-7);
                            // A dated refresh never starts later than seven days ago, so it always
                            // reloads at least the last week.
                            startRefreshTime = (startRefreshTime < sevenDaysAgo) ? startRefreshTime : sevenDaysAgo;
                            Logger.L("ChartDataManager", "Refreshing data from " + startRefreshTime.ToString("G"));
                            RefreshAll(startRefreshTime);
                        }

                        // Both messages go out after every run, whichever branch ran; a null msg
                        // therefore produces two UPDATE_VIEW_DATA messages.
                        MessageManager.SendMessage("UPDATE_VIEW_DATA", msg);
                        MessageManager.SendMessage("FINISHED_UPDATING_CHART_DATA", null);
                        Logger.L("SyncingLayer", "SENDING FINISHED_UPDATING_CHART_DATA");
                       
                        // Setting lastRefresh, clearing the flag and starting any pending run
                        // happen in one locked block, so no request can start a parallel run in
                        // between.
                        lock (refreshLock)
                        {
                            lastRefresh = DateTime.Now;
                            isRefreshing = false;

                            if (hasPendingRefresh)
                            {
                                hasPendingRefresh = false;
                                DateTime pendingRefresh = pendingRefreshDate;
                                // The pending date is reset to the seven-day default before the
                                // re-entrant StartRefresh call; that call sees isRefreshing false
                                // and starts a fresh thread for the follow-up.
                                pendingRefreshDate = DateTime.Now.AddDays(-7);
                                StartRefresh(pendingRefresh);
                            }
                        }
                    }).Start();
                }
            }
        }

        private void RefreshAll()
        {
            // Full reload from 2000-01-01 on the calling thread, without the isRefreshing guard.
            RefreshAll(new DateTime(2000, 1, 1));
        }

        private void RefreshAll(DateTime startRefTime)
        {
            string[] itemTypes;
            // WORKOUT_TIME stands for the whole workout group and is only requested when extra
            // data is on; nutrient totals load as part of CALORIES_CONSUMED.
            if(shouldGetExtraData)
            {
                itemTypes = new string[] { SLEEP, STEPS, CALORIES_BURNED, CALORIES_CONSUMED, ACTIVE_ITEMS, DISTANCE, WORKOUT_TIME };
            }
            else
            {
                itemTypes = new string[] { SLEEP, STEPS, CALORIES_BURNED, CALORIES_CONSUMED, ACTIVE_ITEMS, DISTANCE};
            }
            Refresh(itemTypes, startRefTime);
        }

        /// <summary>
        /// Public reload of the given types from 2000-01-01 on the calling thread; it neither
        /// checks nor sets isRefreshing.
        /// </summary>
        public void Refresh(string[] itemTypes)
        {
            Refresh(itemTypes, new DateTime(2000, 1, 1));
        }

        /// <summary>
        /// For each requested type it resets that type's tmp dictionaries, queries items between
        /// the local start of startRefTime's day and the local end of today, and spreads them
        /// through the Add helpers. It then merges the results into the base dictionaries. Types
        /// absent from itemTypes are left as they were, and unrecognised names are skipped.
        /// </summary>
        private void Refresh(string[] itemTypes, DateTime startRefTime)
        {

            DateTime endRefTime = DateTime.Now;

            // Without an authenticated session, a user object and a user id, the method logs and
            // returns before touching any dictionary or todaysDailyData.
            if (!SyncingLayer.IsAuthenticated() || SyncingLayer.UserSession.User == null || String.IsNullOrEmpty(SyncingLayer.UserSession.UserId))
            {
                Logger.L("ChartDataManager", "User Object error - ChartDataManager.Refresh()");
                GAUtil.LogCrash("USER_OBJECT", "4/14 ChartDataManager.Refresh() user object null");
                return;
            }

            DateTime begin = DateTime.Now;

            string userId = SyncingLayer.UserSession.UserId;

            // begRange and endRange are Unix seconds; ACTIVE_ITEMS uses the same bounds converted
            // back to DateTime values.
            int begRange = DateTimeUtils.BeginningOfDayLocal(startRefTime);
            int endRange = DateTimeUtils.EndOfDayLocal(endRefTime);

            // MergeDictionaries copies any key greater than begRange + 86400 even when it falls on
            // the earliest day of the replacement set; until the first Refresh the field is
            // int.MaxValue, so that second test never passes.
            mergeAllAfterKey = begRange + 86400;

            DateTime begDay = DateTimeUtils.UnixTimeToDateTime(begRange);
            DateTime endDay = DateTimeUtils.UnixTimeToDateTime(endRange);

            Logger.L("ChartDataManager", "Refreshing data - start:" + begDay.ToString("G") + " end:" + endDay.ToString("G"));

            //get the daily data only for today's date
            todaysDailyData = SyncingLayer.FitnessBandDataManager.GetDailyDataTodaysItem(userId);
            // Workouts are loaded once per refresh, before the type loop, and without the
            // begRange/endRange bounds the other queries use; with extra data off the list stays
            // empty.
            List<WorkoutItem> workoutItems = new List<WorkoutItem>();
            if (shouldGetExtraData)
            {
                workoutItems = (List<WorkoutItem>)SyncingLayer.FitnessBandDataManager.GetWorkoutItems(userId, false);
            }
            foreach (string itemType in itemTypes)
            {
                
                if (itemType == ChartDataManager.SLEEP)
                {
                    tmpSleepHoursByDay = new Dictionary<int, float>();
                    tmpSleepHoursByHour = new Dictionary<int, List<float>>();
                    tmpLightSleepByHour = new Dictionary<int, List<float>>();
                    tmpDeepSleepByHour = new Dictionary<int, List<float>>();
                    tmpAwakeSleepByHour = new Dictionary<int, List<float>>();
                    tmpSleepTypesByHalfHour = new Dictionary<int, List<float>>();
                    tmpTimesWokenUpByDay = new Dictionary<int, int>();
                    tmpToBedTimeByHour = new Dictionary<int, List<int>>();
                    tmpWakeUpTimeByHour = new Dictionary<int, List<int>>();

                    IList<SleepItem> items = SyncingLayer.FitnessBandDataManager.GetSleepItems(userId, begRange, endRange);

                    foreach (SleepItem item in items)
                    {
                        // Items spanning 43200 seconds or more are dropped completely: they add no
                        // hours, no wake count and no bed or wake times.
                        if (item.EndTime - item.StartTime >= 43200)
                        {
                            // Workaround a defect that causes sleep times > 12 hours to occasionally appear
                            continue;
                        }
                        // Awake items are counted as a time woken and still go through AddSleep,
                        // so their duration also enters the daily and hourly sleep totals.
                        if (item.Type == SleepItem.TYPE_AWAKE)
                        {
                            AddTimeWokenUp(item);
                        }
                        AddSleep(item);
                    }

                    // The one-second awake item starts where the last returned item ends, giving
                    // UpdateToBedWakeUpTimes a wake-up second in the final hour of sleep. It is
                    // not counted as a time woken, but its 1/3600 hour does enter the totals. It
                    // uses the last item in the list even if the 12-hour check skipped that item.
                    if (items != null && items.Count > 0)
                    {
                        //we have to add an awake item at the end
                        AddSleep(new SleepItem()
                        {
                            StartTime = items.LastOrDefault().EndTime,
                            EndTime = items.LastOrDefault().EndTime + 1,
                            Type = SleepItem.TYPE_AWAKE
                        });
                    }

                    //merge the times (hours, timeswokenup, halfheours)
                    MergeDictionaries(sleepHoursByDay, tmpSleepHoursByDay);
                    MergeDictionaries(sleepHoursByHour, tmpSleepHoursByHour);
                    MergeDictionaries(lightSleepByHour, tmpLightSleepByHour);
                    MergeDictionaries(deepSleepByHour, tmpDeepSleepByHour);
                    MergeDictionaries(awakeSleepByHour, tmpAwakeSleepByHour);
                    MergeDictionaries(sleepTypesByHalfHour, tmpSleepTypesByHalfHour);
                    MergeDictionaries(timesWokenUpByDay, tmpTimesWokenUpByDay);
                    MergeDictionaries(toBedTimeByHour, tmpToBedTimeByHour);
                    MergeDictionaries(wakeUpTimeByHour, tmpWakeUpTimeByHour);

                }                
                else if (itemType == ChartDataManager.CALORIES_BURNED)
                {
                    //cached stuff to make viewing better
                    tmpCaloriesBurnedByDay = new Dictionary<int, float>();
                    tmpCaloriesBurnedByHour = new Dictionary<int, List<float>>();

                    IList<CalorieBurnedItem> items = SyncingLayer.FitnessBandDataManager.GetCalorieBurnedItems(userId, begRange, endRange);

                    foreach (CalorieBurnedItem item in items)
                    {
                        // Deleted items stay in the loop with a zero value, so the days and hours
                        // they covered still get keys in the tmp dictionaries; the merge then
                        // writes that zero over the old cached value instead of leaving it in
                        // place. Steps and distance below follow the same pattern.
                        if (item.Deleted) item.Calories = 0;
                        AddCaloriesBurned(item);
                    }

                    MergeDictionaries(caloriesBurnedByDay, tmpCaloriesBurnedByDay);
                    MergeDictionaries(caloriesBurnedByHour, tmpCaloriesBurnedByHour);

                }
                else if (itemType == ChartDataManager.CALORIES_CONSUMED)
                {
                    tmpCaloriesConsumedByDay = new Dictionary<int, float>();
                    tmpCaloriesConsumedByHour = new Dictionary<int, List<float>>();
                    // The nutrient tmp dictionaries are rebuilt only when extra data is on;
                    // otherwise they keep earlier contents and are neither filled nor merged.
                    if (shouldGetExtraData) {
                        tmpCarbsByDay = new Dictionary<int, float>();
                        tmpProteinByDay = new Dictionary<int, float>();
                        tmpSugarByDay = new Dictionary<int, float>();
                        tmpFiberByDay = new Dictionary<int, float>();
                        tmpTotalFatByDay = new Dictionary<int, float>();
                        tmpMonoFatByDay = new Dictionary<int, float>();
                        tmpPolyFatByDay = new Dictionary<int, float>();
                        tmpSatFatByDay = new Dictionary<int, float>();
                        tmpTransFatByDay = new Dictionary<int, float>();
                        tmpCholesterolByDay = new Dictionary<int, float>();
                        tmpPotassiumByDay = new Dictionary<int, float>();
                        tmpSodiumByDay = new Dictionary<int, float>();
                        tmpIronByDay = new Dictionary<int, float>();
                        tmpCalciumByDay = new Dictionary<int, float>();
                        tmpVitaminAByDay = new Dictionary<int, float>();
                        tmpVitaminCByDay = new Dictionary<int, float>();

                        tmpCarbsByHour = new Dictionary<int, List<float>>();
                        tmpProteinByHour = new Dictionary<int, List<float>>();
                        tmpSugarByHour = new Dictionary<int, List<float>>();
                        tmpFiberByHour = new Dictionary<int, List<float>>();
                        tmpFatByHour = new Dictionary<int, List<float>>();
                        tmpMonounsaturatedByHour = new Dictionary<int, List<float>>();
                        tmpPolyunsaturatedByHour = new Dictionary<int, List<float>>();
                        tmpSaturatedFatByHour = new Dictionary<int, List<float>>();
                        tmpTransFatByHour = new Dictionary<int, List<float>>();
                        tmpCholesterolByHour = new Dictionary<int, List<float>>();
                        tmpPotassiumByHour = new Dictionary<int, List<float>>();
                        tmpSodiumByHour = new Dictionary<int, List<float>>();
                        tmpIronByHour = new Dictionary<int, List<float>>();
                        tmpCalciumByHour = new Dictionary<int, List<float>>();
                        tmpVitaminAByHour = new Dictionary<int, List<float>>();
                        tmpVitaminCByHour = new Dictionary<int, List<float>>();
                    }

                    IList<CalorieConsumedItem> items = SyncingLayer.FitnessBandDataManager.GetCalorieConsumedItems(userId, begRange, endRange);

                    foreach (CalorieConsumedItem item in items)
                    {
                        // A deleted consumed item has its calories and, with extra data on, every
                        // nutrient set to zero, so its day is still written but contributes
                        // nothing.
                        if (item.Deleted) {
                            item.Calories = 0;
                            if (shouldGetExtraData) {
                                item.Carbs = 0;
                                item.Protein = 0;
                                item.Sugar = 0;
                                item.Fiber = 0;
                                item.Fat = 0;
                                item.MonounsaturatedFat = 0;
                                item.PolyunsaturatedFat = 0;
                                item.SaturatedFat = 0;
                                item.TransFat = 0;
                                item.Cholesterol = 0;
                                item.Potassium = 0;
                                item.Sodium = 0;
                                item.Iron = 0;
                                item.Calcium = 0;
                                item.VitaminA = 0;
                                item.VitaminC = 0;
                            }
                        }
                        AddCaloriesConsumed(item);
                        if (shouldGetExtraData) {
                            // Nutrients go to by-day dictionaries only, since the hourly argument
                            // is null; the one-second span from item.Time keeps the duration
                            // nonzero and puts the full amount on the day containing Time.
                            AddItem(tmpCarbsByDay, null, (float)item.Carbs, item.Time, item.Time + 1);
                            AddItem(tmpProteinByDay, null, (float)item.Protein, item.Time, item.Time + 1);
                            AddItem(tmpSugarByDay, null, (float)item.Sugar, item.Time, item.Time + 1);
                            AddItem(tmpFiberByDay, null, (float)item.Fiber, item.Time, item.Time + 1);
                            AddItem(tmpTotalFatByDay, null, (float)item.Fat, item.Time, item.Time + 1);
                            AddItem(tmpMonoFatByDay, null, (float)item.MonounsaturatedFat, item.Time, item.Time + 1);
                            AddItem(tmpPolyFatByDay, null, (float)item.PolyunsaturatedFat, item.Time, item.Time + 1);
                            AddItem(tmpSatFatByDay, null, (float)item.SaturatedFat, item.Time, item.Time + 1);
                            AddItem(tmpTransFatByDay, null, (float)item.TransFat, item.Time, item.Time + 1);
                            AddItem(tmpCholesterolByDay, null, (float)item.Cholesterol, item.Time, item.Time + 1);
                            AddItem(tmpPotassiumByDay, null, (float)item.Potassium, item.Time, item.Time + 1);
                            AddItem(tmpSodiumByDay, null, (float)item.Sodium, item.Time, item.Time + 1);
                            AddItem(tmpIronByDay, null, (float)item.Iron, item.Time, item.Time + 1);
                            AddItem(tmpCalciumByDay, null, (float)item.Calcium, item.Time, item.Time + 1);
                            AddItem(tmpVitaminAByDay, null, (float)item.VitaminA, item.Time, item.Time + 1);
                            AddItem(tmpVitaminCByDay, null, (float)item.VitaminC, item.Time, item.Time + 1);
                        }
                    }

                    MergeDictionaries(caloriesConsumedByDay, tmpCaloriesConsumedByDay);
                    MergeDictionaries(caloriesConsumedByHour, tmpCaloriesConsumedByHour);
                    if (shouldGetExtraData) {
                        MergeDictionaries(carbsByDay, tmpCarbsByDay);
                        MergeDictionaries(proteinByDay, tmpProteinByDay);
                        MergeDictionaries(sugarByDay, tmpSugarByDay);
                        MergeDictionaries(fiberByDay, tmpFiberByDay);
                        MergeDictionaries(totalFatByDay, tmpTotalFatByDay);
                        MergeDictionaries(monoFatByDay, tmpMonoFatByDay);
                        MergeDictionaries(polyFatByDay, tmpPolyFatByDay);
                        MergeDictionaries(satFatByDay, tmpSatFatByDay);
                        MergeDictionaries(transFatByDay, tmpTransFatByDay);
                        MergeDictionaries(cholesterolByDay, tmpCholesterolByDay);
                        MergeDictionaries(potassiumByDay, tmpPotassiumByDay);
                        MergeDictionaries(sodiumByDay, tmpSodiumByDay);
                        MergeDictionaries(ironByDay, tmpIronByDay);
                        MergeDictionaries(calciumByDay, tmpCalciumByDay);
                        MergeDictionaries(vitaminAByDay, tmpVitaminAByDay);
                        MergeDictionaries(vitaminCByDay, tmpVitaminCByDay);
                    }
                }
                else if (itemType == ChartDataManager.STEPS)
                {
                    //cached stuff to make viewing better
                    tmpStepsByDay = new Dictionary<int, float>();
                    tmpStepsByHour = new Dictionary<int, List<float>>();

                    IList<StepItem> items = SyncingLayer.FitnessBandDataManager.GetStepItems(userId, begRange, endRange);

                    foreach (StepItem item in items)
                    {
                        if (item.Deleted) item.Steps = 0;
                        AddSteps(item);
                    }

                    MergeDictionaries(stepsByDay, tmpStepsByDay, false);
                    MergeDictionaries(stepsByHour, tmpStepsByHour, false);

                }
                else if (itemType == ChartDataManager.ACTIVE_ITEMS)
                {
                    tmpActiveByDay = new Dictionary<int, float>();

                    // Active-time items are queried with DateTime bounds instead of Unix seconds,
                    // and tmpActiveByDay has no hourly partner in AddItem, so only daily active
                    // minutes are produced.
                    IList<ActiveTimeItem> items = SyncingLayer.FitnessBandDataManager.GetActiveTimeItems(userId, begDay, endDay);
                    foreach (ActiveTimeItem item in items)
                    {
                        AddActiveItems(item);
                    }

                    MergeDictionaries(activeByDay, tmpActiveByDay);

                }
                else if (itemType == ChartDataManager.DISTANCE)
                {
                    //cached stuff to make viewing better
                    tmpDistanceMetersByDay = new Dictionary<int, float>();
                    tmpDistanceMetersByHour = new Dictionary<int, List<float>>();

                    IList<DistanceItem> items = SyncingLayer.FitnessBandDataManager.GetDistanceItems(userId, begRange, endRange);

                    foreach (DistanceItem item in items)
                    {
                        if (item.Deleted) item.Meters = 0;
                        AddDistance(item);
                    }

                    MergeDictionaries(distanceMetersByDay, tmpDistanceMetersByDay);
                    MergeDictionaries(distanceMetersByHour, tmpDistanceMetersByHour);

                }
                else if (itemType == ChartDataManager.WORKOUT_TIME)
                {
                    //cached stuff to make viewing better
                    tmpWorkoutTimeByDay = new Dictionary<int, float>();
                    tmpWorkoutDistanceByDay = new Dictionary<int, float>();
                    tmpElevationByDay = new Dictionary<int, float>();
                    tmpWattsByDay = new Dictionary<int, float>();
                    tmpWorkoutBurnByDay = new Dictionary<int, float>();
                    tmpNumWorkoutsByDay = new Dictionary<int, float>();
                    tmpAvgHeartRateByDay = new Dictionary<int, float>();
                    tmpMaxHeartRateByDay = new Dictionary<int, float>();
                    tmpHeartRateReadingsByDay = new Dictionary<int, float>();

                    tmpElevationByHour = new Dictionary<int, List<float>>();
                    tmpWorkoutBurnByHour = new Dictionary<int, List<float>>();
                    tmpWorkoutTimeByHour = new Dictionary<int, List<float>>();
                    tmpWorkoutDistanceByHour = new Dictionary<int, List<float>>();

                    // Each workout adds its duration, distance, elevation gain and burn to day and
                    // hour series, and a count of 1 and its average watts to day series. Each
                    // value is split by time share when the workout crosses local midnight.
                    // Example: a workout from 23:30 to 00:30 local adds 0.5 to numWorkoutsByDay on
                    // each of the two days.
                    foreach (WorkoutItem item in workoutItems)
                    {
                        int endTime = item.EndTime;
                        int startTime = item.StartTime;

                        // Workout time is booked in seconds (EndTime − StartTime), not hours.
                        AddItem(tmpWorkoutTimeByDay, tmpWorkoutTimeByHour, endTime - startTime, startTime, endTime);
                        AddItem(tmpWorkoutDistanceByDay, tmpWorkoutDistanceByHour, (float)item.Meters, startTime, endTime);
                        AddItem(tmpElevationByDay, tmpElevationByHour, (float)item.ElevationGain, startTime, endTime);
                        AddItem(tmpWorkoutBurnByDay, tmpWorkoutBurnByHour, (float)item.CaloriesBurned, startTime, endTime);
                        AddItem(tmpNumWorkoutsByDay, null, 1, startTime, endTime);
                        AddItem(tmpWattsByDay, null, (float)item.AverageWatts, startTime, endTime);
                        // Workouts with neither an average nor a maximum heart rate above zero are
                        // left out of all three heart-rate series, so HR_SAMPLES counts only
                        // workouts that reported one.
                        if (item.AverageHeartRate > 0 || item.MaxHeartRate > 0)
                        {
                            AddItem(tmpAvgHeartRateByDay, null, (float)item.AverageHeartRate, startTime, endTime);
                            AddItem(tmpMaxHeartRateByDay, null, (float)item.MaxHeartRate, startTime, endTime);
                            AddItem(tmpHeartRateReadingsByDay, null, 1, startTime, endTime);
                        }
                    }
                   
                    MergeDictionaries(workoutTimeByDay, tmpWorkoutTimeByDay);
                    MergeDictionaries(workoutTimeByHour, tmpWorkoutTimeByHour);

                    MergeDictionaries(workoutDistanceByDay, tmpWorkoutDistanceByDay);
                    MergeDictionaries(workoutDistanceByHour, tmpWorkoutDistanceByHour);

                    MergeDictionaries(elevationByDay, tmpElevationByDay);
                    MergeDictionaries(elevationByHour, tmpElevationByHour);

                    MergeDictionaries(wattsByDay, tmpWattsByDay);

                    MergeDictionaries(workoutBurnByDay, tmpWorkoutBurnByDay);
                    MergeDictionaries(workoutBurnByHour, tmpWorkoutBurnByHour);

                    MergeDictionaries(numWorkoutsByDay, tmpNumWorkoutsByDay);
                    MergeDictionaries(avgHeartRateByDay, tmpAvgHeartRateByDay);
                    MergeDictionaries(maxHeartRateByDay, tmpMaxHeartRateByDay);
                    MergeDictionaries(heartRateReadingsByDay, tmpHeartRateReadingsByDay);
                }
            }
            // Elapsed seconds for the whole pass over all requested types.
            Logger.L("ChartDataManager", "Refresh took: " + (DateTime.Now - begin).TotalSeconds);
        }

        /// <summary>
        /// Copies tmp results into the base dictionary without removing any base key that the
        /// replacements lack, so those days keep their earlier cached value. It does nothing when
        /// the two dictionaries differ in runtime type. For hourly dictionaries it stores the tmp
        /// List objects themselves, since assigning a reference does not copy it.
        /// </summary>
        private void MergeDictionaries(System.Collections.IDictionary baseDict, System.Collections.IDictionary replacements, bool deleteItems = true)
        {
            if (baseDict.GetType() == replacements.GetType())
            {

                //what is the first item in the replacements?
                int dateThreshold = 0;
                // Finds the smallest key, the replacements' earliest day; dateThreshold starts at
                // 0 and takes the first key seen, then any smaller one. With no replacements the
                // copy loop below has nothing to do.
                foreach (int key in replacements.Keys)
                {
                    if (dateThreshold == 0) dateThreshold = key;
                    dateThreshold = (key < dateThreshold) ? key : dateThreshold;
                }

                //set the date threshold to the end of the day of the first of the replacements
                dateThreshold = DateTimeUtils.EndOfDayLocal(DateTimeUtils.UnixTimeToDateTime(dateThreshold));

                // The threshold is now the local end of that earliest day. Example: with keys D,
                // D+86400 and D+172800, the later two are copied. D is copied only if it is
                // greater than mergeAllAfterKey (begRange + 86400); otherwise the base keeps its
                // existing value for that day.
                foreach (int key in replacements.Keys)
                {
                    if (key > dateThreshold)
                    {
                        baseDict[key] = replacements[key];
                    }
                    else if (key > mergeAllAfterKey)
                    {
                        baseDict[key] = replacements[key];
                    }
                }
            }
        }

        /// <summary>
        /// Packs a calendar date into one int as Year + Month × 10000 + Day × 1000000, ignoring
        /// time of day, so every time on one date shares a cache entry. Example: month 12 and day
        /// 31 add 120000 and 31000000 to the year; years below 10000 keep the fields from
        /// overlapping.
        /// </summary>
        protected int intFromDate(DateTime date)
        {
            int dateInt = date.Year + date.Month * 10000 + date.Day * 1000000;
            return dateInt;
        }

        //get the time stamp for the start of the day (midnight)
        protected virtual int Timestamp(DateTime time)
        {
            // Returns Unix seconds for the given moment, cached per calendar date: the first
            // DateTime seen for a date fixes the value, and later calls on that date get it back
            // whatever their time of day. The callers here add TimeZoneOffset and round down to a
            // multiple of 86400, so only the date matters to them.
            Logger.L("ChartDataManager", "DateTimeForTimeStamp: " + time);
            int dateInt = intFromDate(time);

            if (timeStampDict != null && timeStampDict.ContainsKey(dateInt))
            {
                return timeStampDict[dateInt];
            }

            // ToUniversalTime treats Local and Unspecified values as local time; the span to the
            // epoch is then rounded to whole seconds.
            TimeSpan ts = time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            int truncated = (int)Math.Round(ts.TotalSeconds);
            if (timeStampDict != null)
            {
                timeStampDict[dateInt] = truncated;
            }
            return truncated;
        }

        /// <summary>
        /// Adds 12 hours to the awake item's end before taking the local start of day, so
        /// awakenings ending before local noon count for that day and later ones for the next.
        /// Example: an end at 07:00 becomes 19:00, same day; an end at 22:00 becomes 10:00, next
        /// day. These keys come from BeginningOfDayLocal, as in GetTimesWokenUp, not from AddItem's
        /// shifted keys.
        /// </summary>
        private void AddTimeWokenUp(SleepItem item)
        {
            int dayTime = item.EndTime + 43200;
            dayTime = DateTimeUtils.BeginningOfDayLocal(DateTimeUtils.UnixTimeToDateTime(dayTime));

            if (tmpTimesWokenUpByDay.ContainsKey(dayTime))
            {
                tmpTimesWokenUpByDay[dayTime]++;
            }
            else
            {
                tmpTimesWokenUpByDay.Add(dayTime, 1);
            }
        }

        /// <summary>
        /// Books one sleep item into every sleep series: total hours by day and hour, one of the
        /// awake, deep or light hourly lists, the weighted half-hour list and the bed and wake
        /// times. A type other than awake, deep, light or empty keeps weight 0, so it appears only
        /// in the totals, the half-hour list (as zero) and the to-bed times. It writes the tmp
        /// dictionaries, which Refresh resets and merges.
        /// </summary>
        public void AddSleep(SleepItem item)
        {
            //add to sleep by day
            float hours = (item.EndTime - item.StartTime) / 3600.0f;

            // The four-argument AddItem pairs tmpSleepHoursByDay with tmpSleepHoursByHour, so this
            // one call fills both totals.
            AddItem(tmpSleepHoursByDay, hours, item.StartTime, item.EndTime);

            float typeValue = 0;

            if (item.Type == SleepItem.TYPE_AWAKE)
            {
                typeValue = 1;
                AddItem(null, tmpAwakeSleepByHour, hours, item.StartTime, item.EndTime);
            }
            else if (item.Type == SleepItem.TYPE_DEEP)
            {
                // The weight is multiplied into the value booked in the half-hour list. Example: a
                // 30-minute item filling one half-hour slot adds 0.5 × 101 = 50.5 there when deep,
                // 50 when light and 0.5 when awake.
                typeValue = 101;
                AddItem(null, tmpDeepSleepByHour, hours, item.StartTime, item.EndTime);
            }
            else if (item.Type == SleepItem.TYPE_LIGHT || String.IsNullOrEmpty(item.Type))
            {
                typeValue = 100; //light sleep is 100
                AddItem(null, tmpLightSleepByHour, hours, item.StartTime, item.EndTime);
            }

            //add in to the half-hour list, always as a set of two
            AddItem(null, tmpSleepTypesByHalfHour, hours * typeValue, item.StartTime, item.EndTime, true);

            //check the wakeup and bedtime list
            UpdateToBedWakeUpTimes(item);

        }

        /// <summary>
        /// Visits each local hour the item touches: the first visit is at the item's shifted start,
        /// each later one at the next hour boundary, stopping before the shifted end. Example:
        /// sleep from 23:40 to 01:10 visits 23:40, 00:00 and 01:00, storing to-bed 2400 for hour 23
        /// of the first day and 0 for hours 0 and 1 of the next.
        /// </summary>
        private void UpdateToBedWakeUpTimes(SleepItem item)
        {
            //instead of using the sleep array, we can optimize by working directly with the times
            //dictionary should be d (starting day in seconds) => [ (wakeup,to) ... x 24) ] to be indexable from 0-23

            for (int time = item.StartTime + (int)TimeZoneOffset(item.StartTime), end = item.EndTime + (int)TimeZoneOffset(item.EndTime); time < end; time += 3600, time -= (time % 3600))
            {
                // The day key is the shifted time rounded down to a multiple of 86400, the same
                // form AddItem and the getters use.
                int day = time - (time % 86400);

                //if we don't have a record for that day, add it and set wakeup = 3600
                if (!tmpToBedTimeByHour.ContainsKey(day))
                {
                    // To-bed slots start at 3600, one past the last second of an hour, so Math.Min
                    // with any real offset replaces it; a 3600 left in place means no sleep began
                    // in that hour.
                    tmpToBedTimeByHour.Add(day, new List<int>(new int[24]));

                    //set all these values to seconds in an hour as the bedtime default
                    for (int i = 0; i < 24; i++)
                    {
                        tmpToBedTimeByHour[day][i] = 3600;
                    }
                }

                //same as above but for waking up - default is zero
                if (!tmpWakeUpTimeByHour.ContainsKey(day))
                {
                    // Wake-up slots start at 0, and 0 also acts as unset: a stored 0 is replaced
                    // by the offset of the next awake item visiting that hour.
                    tmpWakeUpTimeByHour.Add(day, new List<int>(new int[24]));
                }

                int hour = (time % 86400) / 3600;
                // min holds seconds into the hour (0 to 3599); only the first visited hour can be
                // nonzero, since later visits start on a boundary.
                int min = time % 3600;

                //if all minutes in hour were awake, set that hour to awake, not reset wakeup time
                //only replace awake time if it's less than the current value

                if (item.Type != SleepItem.TYPE_AWAKE)
                {
                    // Non-awake items keep the earliest second of sleep seen in the hour.
                    tmpToBedTimeByHour[day][hour] = Math.Min(min, tmpToBedTimeByHour[day][hour]);
                }

                if (item.Type == SleepItem.TYPE_AWAKE)
                {
                    if (tmpWakeUpTimeByHour[day][hour] != 0)
                    {
                        tmpWakeUpTimeByHour[day][hour] = Math.Min(min, tmpWakeUpTimeByHour[day][hour]);
                    }
                    else
                    {
                        tmpWakeUpTimeByHour[day][hour] = min;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored seconds-into-hour from the merged list for the matching day, or 0
        /// when the hour is outside 0 to 23 or the day has no entry.
        /// </summary>
        private int GetSleepTimestampForHour(DateTime day, int hour, Dictionary<int, List<int>> byHour)
        {
            if (hour < 0 || hour >= 24) return 0;

            // Timestamp plus the local offset, rounded down to a multiple of 86400, rebuilds the
            // key AddItem used. Example: in a zone one hour ahead of UTC, local midnight is 3600
            // seconds before a multiple of 86400, and adding the 3600 offset lands exactly on it.
            int unixTime = Timestamp(day) + TimeZoneOffset(day);
            int dayTime = unixTime - unixTime % 86400;
            if (byHour.ContainsKey(dayTime))
            {
                List<int> hoursValues = byHour[dayTime];
                return hoursValues[hour];
            }
            return 0;
        }

        /// <summary>
        /// A result of 0 can mean no awake item that hour, an awake item starting on the hour
        /// boundary, or a day without data.
        /// </summary>
        public int GetWakeUpForHour(DateTime day, int hour)
        {
            return GetSleepTimestampForHour(day, hour, wakeUpTimeByHour);
        }

        /// <summary>
        /// A result of 3600 means no sleep began in that hour; 0 comes from sleep carried over from
        /// the previous hour or from a day without data.
        /// </summary>
        public int GetToBedForHour(DateTime day, int hour)
        {
            return GetSleepTimestampForHour(day, hour, toBedTimeByHour);
        }

        /// <summary>
        /// These helpers rely on the four-argument AddItem to find the hourly partner, so each
        /// passes the current tmp field itself.
        /// </summary>
        private void AddSteps(StepItem item)
        {
            AddItem(tmpStepsByDay, item.Steps, item.StartTime, item.EndTime);
        }

        private void AddCaloriesBurned(CalorieBurnedItem item)
        {
            AddItem(tmpCaloriesBurnedByDay, item.Calories, item.StartTime, item.EndTime);
        }

        private void AddCaloriesConsumed(CalorieConsumedItem item)
        {
            // A consumed item is a single moment; the one-second span keeps the duration nonzero
            // and puts all its calories in the day and hour containing Time.
            AddItem(tmpCaloriesConsumedByDay, item.Calories, item.Time, item.Time + 1);
        }

        private void AddActiveItems(ActiveTimeItem item)
        {
            // tmpActiveByDay has no hourly partner, so active minutes are kept by day only.
            AddItem(tmpActiveByDay, item.ActiveMinutes, item.StartTime, item.EndTime);
        }

        private void AddDistance(DistanceItem item)
        {
            AddItem(tmpDistanceMetersByDay, item.Meters, item.StartTime, item.EndTime);
        }

        /**
         * Adds an item to by day and by hour (if applicable) dictionaries
         *
         * @param valuesByDay the store for the value of the item by day
         * @param valuesByHour the store for the value of the item by hour
         * @param value the value of the item in it's units (i.e. Calories for calories consumed) to store
         * @param startTime the start time of the item we are adding
         * @param endTime the end time of the item we are adding
         * @param useHalfHours are we using half hours in this type of item?
         */
        public void AddItem(Dictionary<int, float> valuesByDay, Dictionary<int, List<float>> valuesByHour, float val, int startTime, int endTime, bool useHalfHours)
        {
            //lets use the end time and the start time to do this

            int end = (int)(endTime + TimeZoneOffset(endTime));
            // Times are shifted into local seconds so that multiples of 86400 fall on local
            // midnights; duration stays the unshifted span and is the denominator of every share.
            int start = (int)(startTime + TimeZoneOffset(startTime));
            int duration = endTime - startTime;

            // Walks backwards one local day per pass: time is the current upper bound, end becomes
            // the start of its day, and the loop stops once time reaches start. A zero-length item
            // never enters the loop and adds nothing.
            for (int time = end; time > start; time = end)
            {
                // A time exactly on midnight steps to the previous day, so an item ending at 00:00
                // adds nothing to the day that begins then.
                end = ((time % 86400) == 0) ? time - 86400 : time - (time % 86400);

                //figure out how many seconds between start of day and end time
                int endD = Math.Max(end, start);
                // The day's share is its seconds over the whole duration times val. Trace: shifted
                // start 82800, end 90000, val 120, duration 7200. Pass one: time 90000, end 86400,
                // share 3600/7200 × 120 = 60 for key 86400. Pass two: time 86400 is a multiple of
                // 86400, so end 0, endD 82800 and share 60 for key 0.
                float valTodayD = ((float)(time - endD) / duration) * val;

                //add the data to the hourly dictionary if applicable
                if (valuesByHour != null)
                {
                    //we can break up the hour-by-hour data the same way, but we should just recalculate the end time to that start of the hour
                    int useEvery = (useHalfHours) ? 1800 : 3600;
                    int end1M = time;
                    
                    // The same backward walk inside the day, slot by slot down to endD, each slot
                    // getting its seconds over duration times val; in the trace above the slots
                    // are 0 on the second day and 23 on the first.
                    for (int time1M = end1M; time1M > endD; time1M = end1M)
                    {
                        end1M = ((time1M % useEvery) == 0) ? time1M - useEvery : time1M - (time1M % useEvery);

                        //figure out how many seconds between start of day and end time for the minute
                        int endM = Math.Max(end1M, start);
                        float valTodayM = ((float)(time1M - endM) / duration) * val;

                        // Hourly entries use the same day-start key as the by-day entry and are
                        // created as zero lists of 24 or 48 slots.
                        int numDots = (useHalfHours) ? 48 : 24;
                        if (!valuesByHour.ContainsKey(end))
                        {
                            valuesByHour.Add(end, new List<float>(new float[numDots]));
                        }

                        //calculate which dot in the day's hours needs incrementing based on the time
                        int hourIndex = (end1M % 86400) / useEvery;
                        // The slot index is the slot start's seconds into the day divided by the
                        // slot length, for example 82800 / 3600 = 23. An index outside the list
                        // logs and returns from the whole call, so that day's by-day share and any
                        // earlier days of the item are not added either.
                        if (hourIndex < 0 || hourIndex >= numDots)
                        {
                            //submit user info to GA
                            GAUtil.LogCrash("ChartDataManager hourIndex", "8/6/14 username: " + SyncingLayer.UserSession.Username +
                                ", startTime:" + startTime + ", endTime:" + endTime + ", hourIndex:" + hourIndex);
                            return; //this is bad data, don't use it
                        }
                        valuesByHour[end][hourIndex] += valTodayM;
                    }
                }

                // The by-day share is added after the hourly slots, under the same day-start key;
                // AddSleep's type-specific calls pass null here, and nutrient calls pass null for
                // the hourly side instead.
                if (valuesByDay != null)
                {
                    if (valuesByDay.ContainsKey(end))
                    {
                        valuesByDay[end] = valuesByDay[end] + valTodayD;
                    }
                    else
                    {
                        valuesByDay.Add(end, valTodayD);
                    }
                }
            }
        }

       
        /**
         * Adds an item to by day and by hour dictionaries, no half hours
         */
        public void AddItem(Dictionary<int, float> valuesByDay, Dictionary<int, List<float>> valuesByHour, float val, int startTime, int endTime)
        {
            //no half hours
            AddItem(valuesByDay, valuesByHour, val, startTime, endTime, false);
        }
        
        /// <summary>
        /// Pairs a tmp by-day dictionary with its tmp by-hour partner by reference; any dictionary
        /// not listed, including tmpActiveByDay, gets no hourly series. Because Refresh replaces
        /// the tmp fields, callers must pass each field's current instance.
        /// </summary>
        public void AddItem(Dictionary<int, float> valuesByDay, float val, int startTime, int endTime)
        {
            //which by hour value is corresponding?
            Dictionary<int, List<float>> valuesByHour = null;
            if (valuesByDay == tmpSleepHoursByDay)
            {
                valuesByHour = tmpSleepHoursByHour;
            }
            else if (valuesByDay == tmpCaloriesBurnedByDay)
            {
                valuesByHour = tmpCaloriesBurnedByHour;
            }
            else if (valuesByDay == tmpCaloriesConsumedByDay)
            {
                valuesByHour = tmpCaloriesConsumedByHour;
            }
            else if (valuesByDay == tmpStepsByDay)
            {
                valuesByHour = tmpStepsByHour;
            }
            else if (valuesByDay == tmpDistanceMetersByDay)
            {
                valuesByHour = tmpDistanceMetersByHour;
            }
            else if (valuesByDay == tmpActiveByDay)
            {
                valuesByHour = null; //active minutes are not done by time of day
            }

            AddItem(valuesByDay, valuesByHour, val, startTime, endTime);

        }
        
        /// <summary>
        /// Current local UTC offset in whole seconds, computed fresh on each call rather than per
        /// date.
        /// </summary>
        protected virtual int TimeZoneOffset()
        {
            TimeSpan ts = DateTime.Now - DateTime.UtcNow;
            int truncated = (int)Math.Round(ts.TotalSeconds);
            return truncated;
        }
        
        /// <summary>
        /// Converts the Unix time through DateTimeUtils, then uses the per-date cached offset
        /// below.
        /// </summary>
        protected virtual int TimeZoneOffset(int unixTime)
        {
            DateTime time = DateTimeUtils.UnixTimeToDateTime(unixTime);
            return TimeZoneOffset(time);
        }
        
        protected virtual int TimeZoneOffset(DateTime date)
        {
            // Offset cached per calendar date through intFromDate, so one value, taken from the
            // first time asked, covers the whole date even when daylight saving changes during it.
            // For a Local or Utc DateTime the difference is the local offset, such as 3600 in a
            // zone one hour ahead of UTC.
            int dateInt = intFromDate(date);

            if (timeOffsetDict.ContainsKey(dateInt))
            {
                return timeOffsetDict[dateInt];
            }

            timeOffsetDict[dateInt] = (int)Math.Round((date.ToLocalTime() - date.ToUniversalTime()).TotalSeconds);
            return timeOffsetDict[dateInt];
        }
        
        /// <summary>
        /// Builds a new zero-filled list on each call, so each empty result the getters hand out is
        /// a separate object.
        /// </summary>
        private List<float> createEmptyDotDataList()
        {
            return createEmptyDotDataList(24);
        }
        
        private List<float> createEmptyDotDataList(int size)
        {
            List<float> res = new List<float>();

            for (int i = 0; i < size; i++)
            {
                res.Add(0.0f);
            }

            return res;
        }

        #region Retrieve Data

        /// <summary>
        /// Uses BeginningOfDayLocal keys, matching AddTimeWokenUp, and returns 0 when the day has
        /// no entry.
        /// </summary>
        public int GetTimesWokenUp(DateTime day)
        {
            int dayDM = DateTimeUtils.BeginningOfDayLocal(day);
            if (timesWokenUpByDay != null && timesWokenUpByDay.ContainsKey(dayDM))
            {
                return timesWokenUpByDay[dayDM];
            }
            return 0;
        }
        
        /// <summary>
        /// Returns the merged list stored for that day itself, not a copy, so a caller's changes
        /// alter the cache. Unknown types and days without data get a fresh zero list, with 48
        /// slots only for SLEEP_HALF_HOUR.
        /// </summary>
        public List<float> GetValueForHour(DateTime day, string itemType)
        {
            Dictionary<int, List<float>> valuesByHour = ByHourForType(itemType);

            if (valuesByHour == null)
            {
                return createEmptyDotDataList(((itemType == ChartDataManager.SLEEP_HALF_HOUR) ? 48 : 24));
            }

            int unixTime = Timestamp(day) + TimeZoneOffset(day);
            int dayTime = unixTime - unixTime % 86400;
            if (valuesByHour.ContainsKey(dayTime))
            {
                return valuesByHour[dayTime];
            }
            return createEmptyDotDataList(((itemType == ChartDataManager.SLEEP_HALF_HOUR) ? 48 : 24));
        }

        /// <summary>
        /// Returns the merged by-day value under the same shifted day key, or 0 for unknown types
        /// and days without data.
        /// </summary>
        public float GetValueForDay(DateTime day, string itemType)
        {
            Dictionary<int, float> valuesByDay = ByDayForType(itemType);

            if (valuesByDay == null)
            {
                return 0;
            }

            int unixTime = Timestamp(day) + TimeZoneOffset(day);
            int dayTime = unixTime - unixTime % 86400;

            if (valuesByDay.ContainsKey(dayTime))
            {
                return valuesByDay[dayTime];
            }

            return 0;
        }

        /// <summary>
        /// For CALORIES_CONSUMED, CALORIES_BURNED, STEPS, DISTANCE
        /// Returns the value for day, but substitutes the value for the day the daily total.
        /// This is for times that the sync has not updated the chart data, but the daily total was updated.
        /// </summary>
        public float GetValueForDayWithDailyTotal(DateTime day, string itemType)
        {
            // For any date other than today, or when the daily record cannot be used, this is
            // simply GetValueForDay.
            float value = GetValueForDay(day, itemType);
            value = GetDailyTotalForToday(value, day, itemType);
            return value;
        }

        /// <summary>
        /// Sums seven consecutive days starting at the given date, whatever weekday that is; days
        /// without data add 0 and unknown types give 0.
        /// </summary>
        public float GetValueForWeek(DateTime sunday, string itemType)
        {
            Dictionary<int, float> valuesByDay = ByDayForType(itemType);

            if (valuesByDay == null)
            {
                return 0;
            }

            float val = 0;

            DateTime day = sunday;
            //iterate through the whole week
            for (int i = 0; i < 7; i++)
            {
                int unixTime = Timestamp(day) + TimeZoneOffset(day);
                int dayTime = unixTime - unixTime % 86400;
                if (valuesByDay.ContainsKey(dayTime))
                {
                    val += valuesByDay[dayTime];
                }
                day = DateTimeUtils.DatePlusDays(day, 1);
            }

            return val;
        }

        /// <summary>
        /// Sums from the given date until the month number changes, so a mid-month start covers
        /// only the rest of that month.
        /// </summary>
        public float GetValueForMonth(DateTime firstDayInMonth, string itemType)
        {
            Dictionary<int, float> valuesByDay = ByDayForType(itemType);

            if (valuesByDay == null)
            {
                return 0;
            }

            float val = 0;

            //iterate through the whole month
            for (DateTime day = firstDayInMonth; day.Month == firstDayInMonth.Month; day = DateTimeUtils.DatePlusDays(day, 1))
            {
                int unixTime = Timestamp(day) + TimeZoneOffset(day);
                int dayTime = unixTime - unixTime % 86400;
                if (valuesByDay.ContainsKey(dayTime))
                {
                    val += valuesByDay[dayTime];
                }
            }

            return val;
        }

        /// <summary>
        /// Maps a type name to its merged by-day dictionary; ACTIVE_ITEMS and ACTIVE_TIME share
        /// activeByDay, and unmatched names give null, which the getters turn into 0.
        /// </summary>
        private Dictionary<int, float> ByDayForType(string itemType)
        {
            if (itemType == ChartDataManager.SLEEP)
            {
                return sleepHoursByDay;
            }
            if (itemType == ChartDataManager.CALORIES_BURNED)
            {
                return caloriesBurnedByDay;
            }
            if (itemType == ChartDataManager.CALORIES_CONSUMED)
            {
                return caloriesConsumedByDay;
            }
            if (itemType == ChartDataManager.STEPS)
            {
                return stepsByDay;
            }
            if (itemType == ChartDataManager.ACTIVE_ITEMS)
            {
                return activeByDay;
            }
            if (itemType == ChartDataManager.DISTANCE)
            {
                return distanceMetersByDay;
            }
            
            if (itemType == ChartDataManager.CARBS)
            {
                return carbsByDay;
            }
            if (itemType == ChartDataManager.PROTEIN)
            {
                return proteinByDay;
            }
            if (itemType == ChartDataManager.SUGAR)
            {
                return sugarByDay;
            }
            if (itemType == ChartDataManager.FIBER)
            {
                return fiberByDay;
            }
            if (itemType == ChartDataManager.FAT)
            {
                return totalFatByDay;
            }
            if (itemType == ChartDataManager.MONOUNSATURATED)
            {
                return monoFatByDay;
            }
            if (itemType == ChartDataManager.POLYUNSATURATED)
            {
                return polyFatByDay;
            }
            if (itemType == ChartDataManager.SATURATED_FAT)
            {
                return satFatByDay;
            }
            if (itemType == ChartDataManager.TRANS_FAT)
            {
                return transFatByDay;
            }
            if (itemType == ChartDataManager.CHOLESTEROL)
            {
                return cholesterolByDay;
            }
            if (itemType == ChartDataManager.SODIUM)
            {
                return sodiumByDay;
            }
            if (itemType == ChartDataManager.POTASSIUM)
            {
                return potassiumByDay;
            }
            if (itemType == ChartDataManager.IRON)
            {
                return ironByDay;
            }
            if (itemType == ChartDataManager.CALCIUM)
            {
                return calciumByDay;
            }
            if (itemType == ChartDataManager.VITAMIN_A)
            {
                return vitaminAByDay;
            }
            if (itemType == ChartDataManager.VITAMIN_C)
            {
                return vitaminCByDay;
            }
            if (itemType == ChartDataManager.NUM_WORKOUTS)
            {
                return numWorkoutsByDay;
            }
            if (itemType == ChartDataManager.WORKOUT_TIME)
            {
                return workoutTimeByDay;
            }
            if (itemType == ChartDataManager.WORKOUT_DISTANCE)
            {
                return workoutDistanceByDay;
            }
            if (itemType == ChartDataManager.WORKOUT_BURN)
            {
                return workoutBurnByDay;
            }
            if (itemType == ChartDataManager.ELEVATION)
            {
                return elevationByDay;
            }
            if (itemType == ChartDataManager.WATTS)
            {
                return wattsByDay;
            }
            if (itemType == ChartDataManager.AVERAGE_HR)
            {
                return avgHeartRateByDay;
            }
            if (itemType == ChartDataManager.MAX_HR)
            {
                return maxHeartRateByDay;
            }
            if (itemType == ChartDataManager.HR_SAMPLES)
            {
                return heartRateReadingsByDay;
            }
            if (itemType == ChartDataManager.ACTIVE_TIME)
            {
                return activeByDay;
            }

            return null;
        }

        /// <summary>
        /// Only sleep, calories, steps, distance, the sleep-type lists and four workout series have
        /// hourly data; every other name gives null, which GetValueForHour turns into a zero list.
        /// </summary>
        private Dictionary<int, List<float>> ByHourForType(string itemType)
        {
            if (itemType == ChartDataManager.SLEEP)
            {
                return sleepHoursByHour;
            }
            if (itemType == ChartDataManager.CALORIES_BURNED)
            {
                return caloriesBurnedByHour;
            }
            if (itemType == ChartDataManager.CALORIES_CONSUMED)
            {
                return caloriesConsumedByHour;
            }
            if (itemType == ChartDataManager.STEPS)
            {
                return stepsByHour;
            }
            if (itemType == ChartDataManager.DISTANCE)
            {
                return distanceMetersByHour;
            }
            if (itemType == ChartDataManager.SLEEP_HALF_HOUR)
            {
                return sleepTypesByHalfHour;
            }
            if (itemType == ChartDataManager.SLEEP_DEEP)
            {
                return deepSleepByHour;
            }
            if (itemType == ChartDataManager.SLEEP_LIGHT)
            {
                return lightSleepByHour;
            }
            if (itemType == ChartDataManager.SLEEP_AWAKE)
            {
                return awakeSleepByHour;
            }
            if (itemType == ChartDataManager.WORKOUT_TIME)
            {
                return workoutTimeByHour;
            }
            if (itemType == ChartDataManager.WORKOUT_BURN)
            {
                return workoutBurnByHour;
            }
            if (itemType == ChartDataManager.ELEVATION)
            {
                return elevationByHour;
            }
            if (itemType == ChartDataManager.WORKOUT_DISTANCE)
            {
                return workoutDistanceByHour;
            }
            return null;
        }



        /// <summary>
        /// Substitutes today's stored record for CALORIES_BURNED, CALORIES_CONSUMED, STEPS and
        /// DISTANCE only when FitnessBandService.IsFenrevioAct() is false, the record exists, its
        /// date is today and currentDate is today. The record's Year is stored relative to 2000,
        /// hence the comparison with now.Year − 2000.
        /// </summary>
        public float GetDailyTotalForToday(float normalValue, DateTime currentDate, string itemType)
        {
            DateTime now = DateTime.Now;
            bool useDailyTotal = !FitnessBandService.IsFenrevioAct();

            if (useDailyTotal && todaysDailyData != null && todaysDailyData.Day == now.Day &&
                todaysDailyData.Month == now.Month && todaysDailyData.Year == (now.Year - 2000) &&
                currentDate.Day == now.Day && currentDate.Month == now.Month && currentDate.Year == now.Year)
            {

                if (itemType == ChartDataManager.CALORIES_BURNED)
                {
                    return convertDailyTotal(todaysDailyData.CaloriesBurned);
                }
                else if (itemType == ChartDataManager.CALORIES_CONSUMED)
                {
                    return convertDailyTotal(todaysDailyData.CaloriesConsumed);
                }
                else if (itemType == ChartDataManager.STEPS)
                {
                    return convertDailyTotal(todaysDailyData.Step);
                }
                else if (itemType == ChartDataManager.DISTANCE)
                {
                    return convertDailyTotal(todaysDailyData.Distance);
                }
                // When all conditions hold but the type has no daily-total field, the normal value
                // still goes through the range check.
                return convertDailyTotal(normalValue);
            }
            return normalValue;
        }

        /// <summary>
        /// Keeps values from 0 up to but not including 2^23 = 8388608 and returns 0 for anything
        /// else; negatives and NaN both fail the test, since NaN compares false either way.
        /// </summary>
        private float convertDailyTotal(float value)
        {
            //in theory, this stuff should be sanitized or, at the very least, verified before reaching the UI layer.
            //unfortunately, sometimes people have very poor data.
            if (value < Math.Pow(2, 23) && value >= 0)
            {
                return value;
            }
            else
            {
                return 0;
            }
        }
        #endregion
    }
}
