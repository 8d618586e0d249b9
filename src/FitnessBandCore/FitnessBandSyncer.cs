/*
 * Runs one full band sync driven by callbacks. Sync resets per-run flags, listens for cancel
 * messages and starts a thread that waits for the connection, then requests version, current
 * totals and daily records. When the daily transfer ends, sleep, run and a second current-totals
 * request follow, and that handler calls FinishCurrentCalorieData. FinishCurrentCalorieData judges
 * the run from the shared flags. Success leads to SyncWithWeb and then SyncToDevice, which may
 * write totals back to the band, erase its flash and release listeners. Failure broadcasts
 * SYNC_FAILED, which this object also listens for, so Cancel runs; IsSyncCancelled is polled
 * between steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;

namespace FitnessBandCore
{
  public class FitnessBandSyncer : ISyncCommGrouper
  {
    public const String TAG = "FitnessBandSyncer: ";

    /// <summary>
    /// The web date and time frame are only handed on, to SyncAllWeb and to the final
    /// REFRESH_DATA_CACHE message.
    /// </summary>
    public FitnessBandSyncer(FitnessBandConnection connection, SyncingLayer syncingLayer, DateTime webSyncDateToUse, SyncTimeFrame timeFrame = SyncTimeFrame.SINCE_DAY)
    {
      Connection = connection;
      SyncingLayer = syncingLayer;

      // MinValue means no communication has started yet, which keeps the three-minute timeout in
      // IsSyncCancelled switched off.
      LastCommStartedTime = DateTime.MinValue;

      isSyncing = false;
      shouldCancel = false;

      webSyncDate = webSyncDateToUse;
      webTimeFrame = timeFrame;
    }

    // IMPORTANT!!! Turn this off during release
    public const bool DEVICE_SETTER_TEST = false;

    public FitnessBandConnection Connection { get; set; }
    private SyncingLayer SyncingLayer { get; set; }

    private DateTime webSyncDate;
    private SyncTimeFrame webTimeFrame;
    
    protected DateTime SyncStart;
    /// <summary>
    /// Counts every daily record the band delivers in a run, including invalid ones and the one
    /// that triggers a retry; it is reported as days synced on success.
    /// </summary>
    private int NumDaysSynced = 0;

    /// <summary>
    /// Limits each Sync to one retry of an invalid daily record; if a retry happened, a successful
    /// daily sync still logs error 405.
    /// </summary>
    private bool hasRetriedDaily = false;
    /// <summary>
    /// Holds one entry per daily record checked, true when all 24 hourly slots were filled.
    /// SyncToDevice erases band flash only if no entry is false.
    /// </summary>
    private List<Boolean> AllHourliesReceivedEveryDay = new List<bool>();

    // flags that must be true before the syncer will stop syncing
    protected bool ReceivedAllHourliesFromToday = false;
    protected bool ReceivedTodaysDailyData = false;
    /// <summary>
    /// Set when any complete record dated within the last 30 days arrives; FinishCurrentCalorieData
    /// only demands today's full hourlies while this is true.
    /// </summary>
    protected bool DataNewerThanThirtyDays = false;
    protected bool hasBadSleepData = false;
    protected bool receivedDailyData = false;
    protected bool receivedBadDaily = false;
    protected bool hasBadRunData = false;

    /// <summary>
    /// isSyncing is true from Sync until the web-sync callback or CancelAndFinishSyncListeners
    /// clears it. shouldCancel is set by Cancel or by a failed non-sleep communication.
    /// </summary>
    public bool isSyncing;
    public DateTime isSyncingStart;
    public bool shouldCancel;
    public bool shouldSetValuesBackToDevice = false;

    /// <summary>
    /// Ensures the follow-up sleep, run and totals requests are sent once per Sync, although the
    /// end-of-daily callback can belong to both the first and the retried request.
    /// </summary>
    private bool hasRequestedInCalories = false;
    private List<string> deviceSetterStr;
    private int deviceSetterCalsOutSum = 0;
    private int deviceSetterDistSum = 0;
    private int deviceSetterStepsSum = 0;
    private static int lastCB = 0;
    private static int lastD = 0;
    private static int lastS = 0;
    private static int lastCC = 0;

    private const int SECONDS_TO_WAIT_FOR_FIRST_PACKET = 6;
    private const int SECONDS_TO_WAIT_FOR_PACKET = 2;
    private const int SECONDS_TO_WAIT_TO_RETRY = 4;

    private System.Timers.Timer commCheckerTimer;

    public virtual void Sync()
    {
      // Until the initial web data exists, a band sync is not started; the fetch is kicked off
      // instead and no flag or isSyncing value changes.
      if (!DailyActivitiesHelper.HasUserSyncedWeb())
      {
        bellalio.Logger.L("FitnessBandSyncer", "Not starting sync because we haven't finished the initial web sync yet.");
        DailyActivitiesHelper.FetchInitialWebDataAsync();
        return;
      }
      bellalio.Logger.L("FitnessBandSyncer", "Syncer start");

      isSyncing = true;
      isSyncingStart = DateTime.Now;
      shouldCancel = false;

      // The same instance can sync many times, so every verdict flag is reset here; stale values
      // would change the outcome in FinishCurrentCalorieData and SyncToDevice.
      ReceivedTodaysDailyData = false;
      ReceivedAllHourliesFromToday = false;
      DataNewerThanThirtyDays = false;

      hasBadRunData = false;
      hasBadSleepData = false;
      receivedBadDaily = false;
      receivedDailyData = false;

      hasRequestedInCalories = false;

      NumDaysSynced = 0;
      hasRetriedDaily = false;
      AllHourliesReceivedEveryDay.Clear();

      shouldSetValuesBackToDevice = false;

      // Backgrounding, disconnect and SYNC_FAILED all route to Cancel;
      // CancelAndFinishSyncListeners removes these three listeners again.
      bellalio.MessageManager.AddListener(this, Cancel, "ON_APP_TO_BACKGROUND");
      bellalio.MessageManager.AddListener(this, Cancel, "BLE_DEVICE_DISCONNECTED");
      bellalio.MessageManager.AddListener(this, Cancel, "SYNC_FAILED");

      bellalio.MessageManager.SendMessage("STARTED_SYNCING_DAILY_DATA", null);
      bellalio.Logger.L("SyncingLayer", "SENDING STARTED_SYNCING_DAILY_DATA");

      // Sync returns at once; this thread polls the connection every second and gives up quietly
      // once IsSyncCancelled reports true.
      var connectThread = new Thread(() =>
      {
        while (!Connection.IsConnected())
        {
          Thread.Sleep(1000);
          if (IsSyncCancelled)
          {
            return;
          }
        }

        bellalio.Logger.L("FitnessBandSyncer", "Syncer request everything");

        // SyncStart is the base for the logged sync duration, and resetting LastCommStartedTime
        // starts the timeout check afresh.
        SyncStart = DateTime.Now;
        LastCommStartedTime = DateTime.MinValue;

        Connection.RequestVersion();

        // The first totals reading stores today's figures before the longer daily transfer begins.
        Connection.RequestCurrentCalorieData(FirstCurrentCaloriesReceived, null, false, false, this);
        RequestDailyData(true);
      });

      connectThread.Start();
    }

    /// <summary>
    /// Called with true first; a retry passes false, which also tells the connection that this is
    /// the last call. The per-record callback counts the record and, if it is invalid and no retry
    /// happened yet, reissues the request and skips checking it. Otherwise it marks the daily data
    /// bad and checks the record. The second delegate issues the follow-up requests.
    /// </summary>
    void RequestDailyData(bool shouldRetry)
    {
      bool lastCall = !shouldRetry;
      // Cleared again on a retry so that only records from the latest request decide these flags.
      receivedDailyData = false;
      ReceivedTodaysDailyData = false;
      ReceivedAllHourliesFromToday = false;
      Connection.RequestDailyData(delegate(DailyData data)
      {
        NumDaysSynced++;
        
        receivedDailyData = true;
        if (!data.IsValid)
        {
          if (shouldRetry && !hasRetriedDaily)
          {
            hasRetriedDaily = true;
            RequestDailyData(false);
            return;
          }
          else
          {
            receivedBadDaily = true;
          }
        }

        CheckForTodaysData(data);
      },
      null,
      lastCall, delegate
      {
        // Guarded so the follow-up requests are not sent twice when a retry took place.
        if (!hasRequestedInCalories)
        {
          hasRequestedInCalories = true;
          RequestSleepData();
          RequestAllRunData();
          // WaitForCurrentCalorieData receives the values and itself ends with
          // FinishCurrentCalorieData, which is also handed to the connection as a second callback.
          Connection.RequestCurrentCalorieData(WaitForCurrentCalorieData, FinishCurrentCalorieData, false, true, this);
        }
      }, this);
    }

    /// <summary>
    /// A record is complete when its first 24 hourly slots are all non-null. Years are stored as an
    /// offset from 2000, so 24 means 2024. Today's record also needs exactly 24 hourlies to set
    /// ReceivedAllHourliesFromToday.
    /// </summary>
    void CheckForTodaysData(DailyData data)
    {
      bool allHourliesThere = true;
      for(int i = 0; i < 24; i++)
      {
        if (data.Hourlies[i] == null)
        {
          allHourliesThere = false;
          break;
        }
      }
      AllHourliesReceivedEveryDay.Add(allHourliesThere);

      DateTime now = DateTime.Now;
      // The cutoff keeps the current time of day. If now is 10:00 and a complete record is dated
      // exactly 30 days back at midnight, the gap is 10 hours, Days is 0 and it counts as recent;
      // a record 31 days old gives Days 1 and does not.
      DateTime earliestEither = now.AddDays(-30);
      if (now.Year == data.Year + 2000 &&
          now.Month == data.Month &&
          now.Day == data.Day)
      {
        ReceivedTodaysDailyData = true;
        if (allHourliesThere &&
            data.Hourlies.Count == 24)
        {
          bellalio.Logger.L("FitnessBandSyncer", "All of today's daily data (24 hourlies) is there");
          ReceivedAllHourliesFromToday = true;
        }
      }

      try
      {
        DateTime dataDate = new DateTime(data.Year + 2000, data.Month, data.Day);
        if (allHourliesThere && (earliestEither.Subtract(dataDate).Days <= 0))
        {
          bellalio.Logger.L("FitnessBandSyncer", "Data Newer Than 30 Days");
          DataNewerThanThirtyDays = true;
        }
      }
      catch (ArgumentOutOfRangeException)
      {

      }
    }

    /// <summary>
    /// Builds per-hour log lines and the day's sums for DeviceSetterUsefulLogs, starting from zero
    /// on each call.
    /// </summary>
    private void DeviceSetterPrintOutDaily(DailyData data)
    {
      deviceSetterStr = new List<string>();
      deviceSetterCalsOutSum = 0;
      deviceSetterDistSum = 0;
      deviceSetterStepsSum = 0;
      for (int i = 0; i < 24; i++)
      {
        DailyData.HourlyData hourly = data.Hourlies[i];
        deviceSetterStr.Add("deviceSetter TODAY " + i + " = calsOut " + hourly.CaloriesBurned + ", steps " + hourly.Step + ", dist " + hourly.DistanceMeters);
        deviceSetterCalsOutSum += hourly.CaloriesBurned;
        deviceSetterDistSum += hourly.DistanceMeters;
        deviceSetterStepsSum += hourly.Step;
      }
    }

    void RequestAllRunData()
    {
      // Only the failure delegate is supplied; it sets hasBadRunData, which IsSyncDataValid and
      // the error-code choice both read.
      Connection.RequestAllRunData(null, null, delegate
      {
        hasBadRunData = true;
      }, false, this);
    }

    void RequestSleepData()
    {
      // A sleep failure only sets this flag; OnCommunicationFailed also lets sleep failures pass
      // without cancelling the sync.
      Connection.RequestSleepData(null, null, delegate
      {
        hasBadSleepData = true;
      }, false, delegate
      {
        bellalio.MessageManager.SendMessage("START_SYNCING_NON_DAILY_DATA", null);
        bellalio.Logger.L("SyncingLayer", "SENDING START_SYNCING_NON_DAILY_DATA");
      }, this);
    }

    /// <summary>
    /// Builds today's record from the live totals, with the year as an offset from 2000 to match
    /// CheckForTodaysData. It is not stored if the totals look like a hard reset.
    /// </summary>
    void FirstCurrentCaloriesReceived(int caloriesIn, int caloriesOut, int distance, int steps, int heartRateBpm)
    {
      bellalio.Logger.L("FitnessBandSyncer", String.Format("TODAY pre-sync daily: calsIn: {0}, calsOut: {1}, dist: {2}, steps: {3}, bpm: {4}",
                                                                  caloriesIn, caloriesOut, distance, steps, heartRateBpm));

      DateTime today = DateTime.Now;
      DailyData data = new DailyData();
      data.Month = today.Month;
      data.Day = today.Day;
      data.Year = today.Year - 2000;
      bellalio.Logger.L("FitnessBandSyncer", String.Format("todays data: m-d-y {0}-{1}-{2}", data.Month, data.Day, data.Year));
      data.UserId = SyncingLayer.UserSession.UserId;
      data.CaloriesBurned = caloriesOut;
      data.CaloriesConsumed = caloriesIn;
      data.Distance = distance;
      data.Step = steps;
      data.HeartRateBpm = heartRateBpm;

      if (!HardResetDetector.TotalsIndicateHardReset(data.CaloriesBurned, data.Step, data.Distance))
      {
        SyncingLayer.DailyDataReceived(data, true, true);
        bellalio.MessageManager.SendMessage("RECEIVED_BAND_DATA_FOR_TODAY", null);
        bellalio.MessageManager.SendMessage("REFRESH_DATA_CACHE", today);
      }
    }

    /// <summary>
    /// Starts from today's record built during the daily transfer, so its hourlies are kept, and
    /// overlays the live totals and run/walk splits. CorrectHourlies reports whether the band needs
    /// rewriting, and the preference keeps that request for a later run. A hard reset branches away
    /// and returns before FinishCurrentCalorieData.
    /// </summary>
    void WaitForCurrentCalorieData(int caloriesIn, int caloriesOut, int distance, int steps, int heartRateBpm)
    {
      bellalio.Logger.L("FitnessBandSyncer", "WaitForCurrentCalorieData");

      bellalio.Logger.L("FitnessBandSyncer", TAG + String.Format(
          "caloriesIn: {0}, caloriesOut: {1}, distance: {2}, steps: {3}, heartRateBpm: {4}",
          caloriesIn, caloriesOut, distance, steps, heartRateBpm));

      DailyData data = GetDailyDataCommunication.TodaysSyncedData; 
      if (data == null)
      {
        bellalio.Logger.L("FitnessBandSyncer", "Syncer todaysSyncedData was null");
        data = new DailyData(DateTime.Now);
      }

      data.CaloriesBurned = caloriesOut;
      data.CaloriesConsumed = caloriesIn;
      data.Distance = distance;
      data.Step = steps;
      data.HeartRateBpm = heartRateBpm;
      data.RunStep = GetCurrentCalorieCommunication.RunSteps;
      data.WalkStep = GetCurrentCalorieCommunication.WalkSteps;
      data.DistanceRan = GetCurrentCalorieCommunication.RunDist;
      data.DistanceWalked = GetCurrentCalorieCommunication.WalkDist;
      data.HeartRateData = GetDailyDataCommunication.TodaysHeartRateData;
      bellalio.Logger.L("FitnessBandSyncer", String.Format("todays data: m-d-y {0}-{1}-{2}", data.Month, data.Day, data.Year));

      try
      {
        shouldSetValuesBackToDevice = data.CorrectHourlies("FitnessBandSyncer");
        if (shouldSetValuesBackToDevice)
        {
          UserPrefs.PutBool(PrefConsts.SHOULD_SET_VALUES_TO_DEVICE, true);
        }
      }
      catch (HardResetException)
      {
        bellalio.Logger.L("FitnessBandSyncer", "DEVICE WAS HARD RESET!");
        HandleDeviceWasHardReset();
        return;
      }

      SyncingLayer.SaveCurrentCaloriesIn(caloriesIn);
      SyncingLayer.DailyDataReceived(data, true, false);

      FinishCurrentCalorieData();
    }

    /// <summary>
    /// Order matters: web diffs are cleared and stored hourly values are marked as missing from the
    /// band before SyncToDevice. The flag set here makes SyncToDevice write values, though it still
    /// requires IsSyncDataValid.
    /// </summary>
    void HandleDeviceWasHardReset()
    {
      bellalio.Logger.L("FitnessBandSyncer", "Device was hard reset. Setting database values to device");
      bellalio.MessageManager.SendMessage("FINISHED_WEB_SYNC", true);

      shouldSetValuesBackToDevice = true;

      SetInCaloriesCommunication.DeviceWasHardReset = true;

      ClearWebDiffValues();
      SetValuesMissingFromHourOnBand();
      SyncToDevice();
    }

    /// <summary>
    /// Resets the web diff and synced-to-device marks on any of today's calorie, distance and step
    /// items that have either set. Items with a RelatedId are saved through the WithId variant.
    /// Skipped for the UNISENSE device type.
    /// </summary>
    void ClearWebDiffValues()
    {
      if ((SyncingLayer.FitnessBandConnection as FitnessBandService).ConnectedDeviceType == BleConnectionManager.BleDeviceType.DEVICE_UNISENSE)
      {
        // can't fetch cal item for unisense
        return;
      }

      // Local midnight expressed in UTC, so the query covers one 24-hour local day.
      DateTime begOfToday = DateTime.Today.ToUniversalTime();
      DateTime endOfToday = begOfToday.AddDays(1);
      IList<CalorieBurnedItem> calItems = SyncingLayer.FitnessBandDataManager.GetCalorieBurnedItems(SyncingLayer.UserSession.UserId, begOfToday, endOfToday);
      IList<DistanceItem> distItems = SyncingLayer.FitnessBandDataManager.GetDistanceItems(SyncingLayer.UserSession.UserId, begOfToday, endOfToday);
      IList<StepItem> stepItems = SyncingLayer.FitnessBandDataManager.GetStepItems(SyncingLayer.UserSession.UserId, begOfToday, endOfToday);

      foreach (CalorieBurnedItem item in calItems.Where(x => x != null))
      {
        if (item.WebDiffValue != 0 || item.SyncedToDevice)
        {
          item.WebDiffValue = 0;
          item.SyncedToDevice = false;

          if (item.RelatedId != null)
          {
            SyncingLayer.FitnessBandDataManager.SaveCalorieBurnedItemWithId(item, true);
          }
          else
          {
            SyncingLayer.FitnessBandDataManager.SaveCalorieBurnedItem(item, true);
          }
          
        }
      }
      foreach (DistanceItem item in distItems.Where(x => x != null))
      {
        if (item.WebDiffValue != 0 || item.SyncedToDevice)
        {
          item.WebDiffValue = 0;
          item.SyncedToDevice = false;

          if (item.RelatedId != null)
          {
            SyncingLayer.FitnessBandDataManager.SaveDistanceItemWithId(item, true);
          }
          else
          {
            SyncingLayer.FitnessBandDataManager.SaveDistanceItem(item, true);
          }
        }
      }
      foreach (StepItem item in stepItems.Where(x => x != null))
      {
        if (item.WebDiffValue != 0 || item.SyncedToDevice)
        {
          item.WebDiffValue = 0;
          item.SyncedToDevice = false;

          if (item.RelatedId != null)
          {
            SyncingLayer.FitnessBandDataManager.SaveStepItemWithId(item, true);
          }
          else
          {
            SyncingLayer.FitnessBandDataManager.SaveStepItem(item, true);
          }
        }
      }
    }

    /// <summary>
    /// Walks today's 24 hourly windows in Unix seconds from local midnight. For example, hour 5
    /// spans start+18000 to start+21600. Each stored value is copied into its missing-from-band
    /// field, so the whole day counts as absent from the band.
    /// </summary>
    void SetValuesMissingFromHourOnBand()
    {
      int dayBeginningSecs = bellalio.DateTimeUtils.BeginningOfDayLocal(DateTime.Today);
      for (int i = 0; i < 24; i++)
      {
        int hourStartSecs = dayBeginningSecs + i * 3600;
        int hourEndSecs = hourStartSecs + 3600;
        DateTime hourStart = bellalio.DateTimeUtils.UnixTimeToDateTime(hourStartSecs);
        DateTime hourEnd = bellalio.DateTimeUtils.UnixTimeToDateTime(hourEndSecs);

        CalorieBurnedItem cbItem = SyncingLayer.Instance.FitnessBandDataManager.GetCalorieBurnedItem(SyncingLayer.Instance.UserSession.UserId, hourStart, hourEnd);
        DistanceItem distItem = SyncingLayer.Instance.FitnessBandDataManager.GetDistanceItem(SyncingLayer.Instance.UserSession.UserId, hourStart, hourEnd);
        StepItem stepItem = SyncingLayer.Instance.FitnessBandDataManager.GetStepItem(SyncingLayer.Instance.UserSession.UserId, hourStart, hourEnd);

        if (cbItem != null)
        {
          cbItem.CaloriesMissingFromHourOnBand = cbItem.Calories;
          SyncingLayer.FitnessBandDataManager.SaveCalorieBurnedItem(cbItem, true);
        }
        if (distItem != null)
        {
          distItem.MetersMissingFromHourOnBand = distItem.Meters;
          distItem.RunMetersMissingFromHourOnBand = distItem.RunMeters;
          distItem.WalkMetersMissingFromHourOnBand = distItem.WalkMeters;
          SyncingLayer.FitnessBandDataManager.SaveDistanceItem(distItem, true);
        }
        if (stepItem != null)
        {
          stepItem.StepsMissingFromHourOnBand = stepItem.Steps;
          stepItem.RunStepsMissingFromHourOnBand = stepItem.RunSteps;
          stepItem.WalkStepsMissingFromHourOnBand = stepItem.WalkSteps;
          SyncingLayer.FitnessBandDataManager.SaveStepItem(stepItem, true);
        }
      }
    }

    /// <summary>
    /// Logs the per-hour lines from DeviceSetterPrintOutDaily if they exist, then the sums, the
    /// values just read and the stored previous values.
    /// </summary>
    void DeviceSetterUsefulLogs(int caloriesIn, int caloriesOut, int distance, int steps) {
      string deviceSetterSting = string.Empty;
      if (deviceSetterStr != null)
      {
        foreach (string el in deviceSetterStr)
        {
          bellalio.Logger.L("FitnessBandSyncer", el);
        }
      }
      
      deviceSetterSting = "deviceSetter time DAILY SUM ---------------- cals burned = " + deviceSetterCalsOutSum + ", meters = " + deviceSetterDistSum + ", steps = " + deviceSetterStepsSum ;
      bellalio.Logger.L("FitnessBandSyncer", deviceSetterSting);

      deviceSetterSting = "deviceSetter time GET - cals consumed = " + caloriesIn + ", cals burned = " + caloriesOut + ", meters = " + distance + ", steps = " + steps ;
      bellalio.Logger.L("FitnessBandSyncer", deviceSetterSting);

      deviceSetterSting = "deviceSetter time BEF - cals consumed = " + lastCC + ", cals burned = " + lastCB + ", meters = " + lastD + ", steps = " + lastS ;
      bellalio.Logger.L("FitnessBandSyncer", deviceSetterSting);
      
      bellalio.Logger.L("FitnessBandSyncer", "deviceSetter VALUES GOT - DateTime = " + DateTime.Now + ", cals consumed = " + caloriesIn + ", cals burned = " + caloriesOut + ", meters = " + distance + ", steps = " + steps);
    }

    /// <summary>
    /// Needs today's complete hourlies and no run or sleep failure; it gates SyncToDevice and feeds
    /// the failure test below.
    /// </summary>
    protected virtual bool IsSyncDataValid()
    {
      return ReceivedAllHourliesFromToday && !hasBadRunData && !hasBadSleepData;
    }

    /// <summary>
    /// Success analytics are logged per data type first. The daily part counts as successful when
    /// today is complete or no recent complete record exists, provided a daily record arrived and
    /// none was bad.
    /// </summary>
    protected void FinishCurrentCalorieData()
    {
      bellalio.Logger.L("FitnessBandSyncer", "FinishCurrentCalorieData");
      if (ReceivedAllHourliesFromToday || !DataNewerThanThirtyDays)
      {
        if (receivedDailyData && !receivedBadDaily)
        {
          BandCommunicationAnalytics.LogSuccessfulDailySync();
          if (hasRetriedDaily)
          {
            ErrorHelper.LogError(405);
          }
        }
      }
      if (!hasBadSleepData)
      {
        BandCommunicationAnalytics.LogSuccessfulSleepSync();
      }
      if (!hasBadRunData)
      {
        BandCommunicationAnalytics.LogSuccessfulRunSync();
      }

      // Because && binds tighter than ||, the sync fails if data is invalid while recent data
      // exists, or if no daily record came, or if one was bad. A band holding only records older
      // than 30 days therefore passes without today's hourlies.
      if (!IsSyncDataValid() && DataNewerThanThirtyDays || (!receivedDailyData || receivedBadDaily))
      {
        string whyFailed = "receivedDailyData: " + receivedDailyData + " ReceivedHourlies: " + !ReceivedAllHourliesFromToday + " DataNewerThan30Days: " + DataNewerThanThirtyDays + " HasBadSleep: " + hasBadSleepData + " HasBadRun: " + hasBadRunData + " receivedBadDaily: " + receivedBadDaily;

        // The first matching cause wins; 399 remains when none does, for example when recent data
        // exists but today's record never arrived.
        int errorCode = 399;
        if (!receivedDailyData) {         
          errorCode = 400;
        } else if (ReceivedTodaysDailyData && !ReceivedAllHourliesFromToday) {
          errorCode = 401;
        } else if (hasBadRunData) {
          errorCode = 402;
        } else if (hasBadSleepData) {
          errorCode = 403;
        } else if (receivedBadDaily)
        {
          errorCode = 404;
        }
       
        ErrorHelper.LogError(errorCode);

        var options = new Dictionary<String, object>();
        options.Add("whyFailed", whyFailed);
        options.Add("errorCode", errorCode);
        // This object listens for SYNC_FAILED itself, so the listener added in Sync runs Cancel.
        bellalio.MessageManager.SendMessage("SYNC_FAILED", options);
        bellalio.Logger.L("FitnessBandSyncer", "whyFailed: " + whyFailed);
      }
      else
      {
        // On success the connection callbacks are dropped, the duration is measured from SyncStart
        // (set once connected), and the web sync runs.
        RemoveConnectionCallbacks();

        int syncDurationMs = (int)(DateTime.Now - SyncStart).TotalMilliseconds;
        BandCommunicationAnalytics.LogSuccessfulSync();
        BandCommunicationAnalytics.LogSyncDuration(syncDurationMs);
        BandCommunicationAnalytics.LogNumberOfDaysSynced(NumDaysSynced);

        bellalio.MessageManager.SendMessage("RECEIVED_BAND_DATA_FOR_TODAY", null);
        bellalio.MessageManager.SendMessage("FINISHED_SYNC", null);
        bellalio.Logger.L("SyncingLayer", "SENDING FINISHED_SYNC");

        SyncWithWeb();
      }
    }

    private void RemoveConnectionCallbacks()
    {
      Connection.RemoveDailyDataCallback();
      Connection.RemoveSleepDataCallbacks();
      Connection.RemoveRunDataCallbacks();
      Connection.RemoveCurrentCalorieDataCallback();
    }

    /// <summary>
    /// Its completion callback clears isSyncing and moves on to SyncToDevice.
    /// </summary>
    public void SyncWithWeb()
    {
      bellalio.Logger.L("FitnessBandSyncer", "Syncer SyncWithWeb()");
      if (IsSyncCancelled)
      {
        return;
      }
      SyncingLayer.SyncAllWeb(delegate
      {
        isSyncing = false;
        SyncToDevice();
      }, webSyncDate, webTimeFrame);
    }

    /// <summary>
    /// With the without-wearable preference set, it goes straight to finishing. A cancelled sync
    /// returns here, since Cancel already released everything, and invalid data returns without
    /// writing to the band.
    /// </summary>
    private void SyncToDevice()
    {
      bellalio.Logger.L("FitnessBandSyncer", "Syncer SyncToDevice()");

      if (bellalio.CrossPrefs.getBool("WITHOUT_WEARABLE_PREF"))
      {
        CancelAndFinishSyncListeners();
        return;
      }

      if (IsSyncCancelled)
      {
        return;
      }
      if (!IsSyncDataValid())
      {
        bellalio.Logger.L("FitnessBandSyncer", "SyncToDevice - !IsSyncDataValid(), ReceivedAllHourliesFromToday = " + ReceivedAllHourliesFromToday + ", !hasBadRunData = " + !hasBadRunData + ", !hasBadSleepData = " + !hasBadSleepData);
        return;
      }

      // Any source can request a write. Both the field and the stored preference are cleared
      // before writing, so each request is used up once.
      bool shouldSetValues = false;
      // calories
      shouldSetValues |= SyncingLayer.ShouldSetCaloriesConsumedOnDevice();
      shouldSetValues |= SyncingLayer.ShouldSetCaloriesBurnedOnDevice();
      shouldSetValues |= SyncingLayer.ShouldSetDistanceMetersOnDevice();
      shouldSetValues |= SyncingLayer.ShouldSetStepsOnDevice();
      shouldSetValues |= shouldSetValuesBackToDevice;
      shouldSetValues |= UserPrefs.GetBool(PrefConsts.SHOULD_SET_VALUES_TO_DEVICE);

      shouldSetValuesBackToDevice = false;
      UserPrefs.PutBool(PrefConsts.SHOULD_SET_VALUES_TO_DEVICE, false);

      if (shouldSetValues)
      {
        bellalio.Logger.L("FitnessBandSyncer", "shouldSetValues");
        bool shouldSetValuesToDevice = (shouldSetValues || false);
        // Whether the device uses web diff values decides which figures the display getters
        // return.
        bool deviceUsesWebDiffValues = shouldSetValuesToDevice && (SyncingLayer.FitnessBandConnection as FitnessBandService).DeviceUsesWebDiffValues();
        int caloriesConsumedToSet = SyncingLayer.GetCaloriesConsumedForDeviceDisplay() ;
        int caloriesBurnedToSet = SyncingLayer.GetCaloriesBurnedForDeviceDisplay(deviceUsesWebDiffValues);
        Int32 metersToSet = SyncingLayer.GetDistanceMetersForDeviceDisplay(deviceUsesWebDiffValues);
        Int32 stepsToSet = SyncingLayer.GetStepsForDeviceDisplay(deviceUsesWebDiffValues);
          
        if (shouldSetValuesToDevice)
        {
          bellalio.Logger.L("FitnessBandSyncer", String.Format("shouldSetValuesToDevice (setting values to device) calsIn:{0}, calsOut:{1}, meters:{2}, " +
                                                                      "steps:{3}",
                                                                      caloriesConsumedToSet,
                                                                      caloriesBurnedToSet,
                                                                      metersToSet,
                                                                      stepsToSet));
          SyncingLayer.SetFitnessBandInCalories(caloriesConsumedToSet, caloriesBurnedToSet, metersToSet, stepsToSet, this);

        }
        
      }

      // Flash is erased only if every checked record had all 24 hourlies and none was bad; if no
      // record was checked, the list is empty and this check passes.
      if (!AllHourliesReceivedEveryDay.Contains(false) && !receivedBadDaily)
      {
        // erase flash
        bellalio.Logger.L("FitnessBandSyncer", "RequestEraseData");
        SyncingLayer.FitnessBandConnection.RequestEraseData( this);  
      }

      SyncingLayer.SyncDeviceTimeToPhoneTime();

      bellalio.Logger.L("FitnessBandSyncer", "FitnessBandSyncer - SEND MESSAGE UPDATE_VIEW_DATA");
      CancelAndFinishSyncListeners();
    }

    /// <summary>
    /// Runs for any of the three listened messages. shouldCancel stops the connect thread,
    /// SyncWithWeb and SyncToDevice at their next check.
    /// </summary>
    public void Cancel(object msg)
    {
      bellalio.Logger.L("FitnessBandSyncer", "Syncing canceled");
      shouldCancel = true;
      bellalio.MessageManager.SendMessage("FINISHED_SYNC", null);
      bellalio.Logger.L("SyncingLayer", "SENDING FINISHED_SYNC");
      CancelAndFinishSyncListeners();
    }

    private DateTime LastCommStartedTime;
    /// <summary>
    /// Each new communication restarts the three-minute window checked by IsSyncCancelled.
    /// </summary>
    public void OnCommunicationStarted(BluetoothCommunication comm)
    {
      LastCommStartedTime = DateTime.Now;
    }

    /// <summary>
    /// Only sets the flag; nothing is sent or released here, so the sync stops at its next
    /// IsSyncCancelled check.
    /// </summary>
    public void OnCommunicationFailed(BluetoothCommunication comm)
    {
      if (comm is GetSleepCommunication)
      {
        // Don't cancel sync because the sleep data may not be there.
        return;
      }
      shouldCancel = true;
    }

    /// <summary>
    /// Can run from both Cancel and SyncToDevice. A disconnect is queued only when the band does
    /// not hard-pair, call and text notifications are off, and the app is not in the foreground.
    /// </summary>
    public void CancelAndFinishSyncListeners()
    {
      bellalio.Logger.L("FitnessBandSyncer", "CancelAndfinishSyncListeners");
      isSyncing = false;
      bellalio.MessageManager.SendMessage("STARTED_UPDATING_CHART_DATA", null);
      bellalio.Logger.L("SyncingLayer", "SENDING STARTED_UPDATING_CHART_DATA");
      bellalio.MessageManager.SendMessage("REFRESH_DATA_CACHE", webSyncDate);

      bellalio.MessageManager.RemoveListener(this, "ON_APP_TO_BACKGROUND");
      bellalio.MessageManager.RemoveListener(this, "BLE_DEVICE_DISCONNECTED");
      bellalio.MessageManager.RemoveListener(this, "SYNC_FAILED");
      RemoveConnectionCallbacks();
      if (!FitnessBandService.DeviceHardPairsToPhone()
            && !UserPrefs.GetBool(PrefConsts.CALLS_ON_DEVICE)
            && !UserPrefs.GetBool(PrefConsts.TEXTS_ON_DEVICE)
            && !SyncingLayer.IsAppInForeground)
      {
        SyncingLayer.FitnessBandConnection.QueueDisconnect();
      }
    }

    /// <summary>
    /// True after Cancel or a failed communication, or once more than three minutes pass since the
    /// last communication start; three minutes and one second after it, this reports true. Before
    /// any communication starts, only shouldCancel counts.
    /// </summary>
    public bool IsSyncCancelled
    {
      get
      {
        bool commCheck = false;
        if (LastCommStartedTime != DateTime.MinValue)
        {
          commCheck = LastCommStartedTime.AddMinutes(3) < DateTime.Now;
        }
        return shouldCancel || commCheck;
      }
      
    }
  }
}
