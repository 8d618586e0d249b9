using System;
using bellalio;
using FitnessBandCore;

namespace FitnessBandCore
{
    /// <summary>
    /// This class is used to log syncing Bluetooth benchmarks
    /// </summary>
    public class SyncStateBenchmarks
    {
        public SyncStateBenchmarks()
        {
        	lastBenchmarkTime = DateTime.Now;
            syncStart = DateTime.Now;
        }

        public void LogSyncState(SyncState oldSyncState, SyncState syncState, DateTime time)
        {
            if (!syncing)
            {
                syncStart = DateTime.Now;
                lastBenchmarkTime = DateTime.Now;
                Logger.L(ANDROID_BENCH, "-------Starting new sync--------");
                syncing = true;
            }

            String oldStateString = String.Format("SyncState {0}", Enum.GetName(typeof(SyncState), oldSyncState));
            double timeTakenSeconds = (DateTime.Now - lastBenchmarkTime).TotalSeconds;
            double totalSeconds = (DateTime.Now - syncStart).TotalSeconds;
            Logger.L(ANDROID_BENCH, String.Format("{0, -40} Time Taken: {1} seconds\tRunning Total: {2} seconds", oldStateString, timeTakenSeconds, totalSeconds));
            lastBenchmarkTime = DateTime.Now;

            if (syncState == SyncState.None)
            {
                Logger.L(ANDROID_BENCH, "-------Sync Finished--------");
                syncing = false;
            }
        }

        private const String ANDROID_BENCH = "BluetoothBenchmarks";
        private DateTime lastBenchmarkTime;
        private DateTime syncStart;
        private bool syncing;
    }

    /// <summary>
    /// This class is used to keep track of what state we are in in the syncing process.
    /// It has a whole bunch of listeners who just update the state here.
    /// </summary>
    public class SyncStateManager : IDisposable
    {
        public SyncState SyncState { get; private set; }

        public SyncStateManager ()
        {
            SyncState = SyncState.None;
            lastSyncProgress = DateTime.MinValue;
            benchmarks = new SyncStateBenchmarks();

            // Listeners to reset the Sync State to None
            MessageManager.AddListener(this, this.FinishSyncState, "BLE_DEVICE_CONNECT_FAILED");
            MessageManager.AddListener(this, this.FinishSyncState, "SYNC_FAILED");
            MessageManager.AddListener(this, this.ForceFinishSyncState, "SyncCancelled");
            MessageManager.AddListener(this, this.FinishSyncState, "SYNC_ATTEMPTED_BLUETOOTH_OFF");
            MessageManager.AddListener(this, this.FinishSyncState, "BLE_SCAN_TIMEOUT");
            MessageManager.AddListener(this, this.FinishSyncState, "BLE_DEVICE_DISCONNECTED");
            MessageManager.AddListener(this, this.FinishSyncState, "BLE_DEVICE_CONNECTION_ABORTED");
            MessageManager.AddListener(this, this.FinishedUpdatingChartData, "FINISHED_UPDATING_CHART_DATA");

            MessageManager.AddListener(this, this.StartScanning, "BLE_SCAN_STARTED");
            MessageManager.AddListener(this, this.StartConnecting, "BLE_DEVICE_CONNECTING");
            MessageManager.AddListener(this, this.StartConnecting, "STARTED_SYNC_WITH_CONNECTED_DEVICE");
            MessageManager.AddListener(this, this.DeviceConnected, "BLE_DEVICE_CONNECTED");
            MessageManager.AddListener(this, this.StartSyncingDailyData, "STARTED_SYNCING_DAILY_DATA");
            MessageManager.AddListener(this, this.SyncSendingDailyGet, "SYNC_SENDING_DAILY_GET");
            MessageManager.AddListener(this, this.SyncReturnDailyGet, "SYNC_RETURN_DAILY_GET");
            MessageManager.AddListener(this, this.SyncHourlyReceived, "SYNC_HOURLY_RECEIVED");
            MessageManager.AddListener(this, this.StartSyncingOther, "START_SYNCING_NON_DAILY_DATA");
            MessageManager.AddListener(this, this.SyncSendingCurrentCalorieGet, "SYNC_SENDING_CURRENT_CALORIE_GET");
            MessageManager.AddListener(this, this.SyncReturnCurrentCalorieGet, "SYNC_RETURN_CURRENT_CALORIE_GET");
            MessageManager.AddListener(this, this.StartSyncingFromWeb, "SYNCING_FROM_WEB");
            MessageManager.AddListener(this, this.StartSyncingToWeb, "SYNCING_TO_WEB");
            MessageManager.AddListener(this, this.FinishedSyncingWeb, "FINISHED_WEB_SYNC");
            MessageManager.AddListener(this, this.StartUpdatingChartData, "STARTED_UPDATING_CHART_DATA");
        }

        public void Dispose()
        {
            MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECT_FAILED");
            MessageManager.RemoveListener(this, "SYNC_FAILED");
            MessageManager.RemoveListener(this, "SyncCancelled");
            MessageManager.RemoveListener(this, "SYNC_ATTEMPTED_BLUETOOTH_OFF");
            MessageManager.RemoveListener(this, "BLE_SCAN_TIMEOUT");
            MessageManager.RemoveListener(this, "BLE_DEVICE_DISCONNECTED");
            MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTION_ABORTED");
            MessageManager.RemoveListener(this, "FINISHED_UPDATING_CHART_DATA");

            MessageManager.RemoveListener(this, "BLE_SCAN_STARTED");
            MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTING");
            MessageManager.RemoveListener(this, "STARTED_SYNC_WITH_CONNECTED_DEVICE");
            MessageManager.RemoveListener(this, "STARTED_SYNCING_DAILY_DATA");
            MessageManager.RemoveListener(this, "SYNC_SENDING_DAILY_GET");
            MessageManager.RemoveListener(this, "SYNC_RETURN_DAILY_GET");
            MessageManager.RemoveListener(this, "SYNC_HOURLY_RECEIVED");
            MessageManager.RemoveListener(this, "START_SYNCING_NON_DAILY_DATA");
            MessageManager.RemoveListener(this, "SYNC_SENDING_CURRENT_CALORIE_GET");
            MessageManager.RemoveListener(this, "SYNC_RETURN_CURRENT_CALORIE_GET");
            MessageManager.RemoveListener(this, "SYNCING_FROM_WEB");
            MessageManager.RemoveListener(this, "SYNCING_TO_WEB");
            MessageManager.RemoveListener(this, "FINISHED_WEB_SYNC");
            MessageManager.RemoveListener(this, "STARTED_UPDATING_CHART_DATA");
        }

        // Sets the state to None despite where it was at before.
        // Used for runtime errors that cannot recover state such as Bluetooth not being enabled at all
        private void ForceFinishSyncState(Object obj)
        {
            lastSyncProgress = DateTime.Now;
            benchmarks.LogSyncState(SyncState, FitnessBandCore.SyncState.None, lastSyncProgress);
            SyncState = FitnessBandCore.SyncState.None;
            Logger.L(SYNCING_LAYER, String.Format("SENDING {0}: {1}", SYNC_STATE_CHANGED, SyncState));
            MessageManager.SendMessage(SYNC_STATE_CHANGED, SyncState);
        }

        // Sets the state to None, unless the sync has made progress within the sync timeout
        private void FinishSyncState(Object obj)
        {
            UpdateSyncState(FitnessBandCore.SyncState.None);
        }

        private void StartScanning(Object obj)
        {
            UpdateSyncState(FitnessBandCore.SyncState.Scanning);
        }

        private void StartConnecting(Object obj)
        {
            UpdateSyncState(FitnessBandCore.SyncState.Connecting);
        }

        private void DeviceConnected(Object obj)
        {
            UpdateSyncState(FitnessBandCore.SyncState.DeviceConnected);
        }

        private void StartSyncingDailyData(Object obj)
        {
            UpdateSyncState(FitnessBandCore.SyncState.SyncStartingDailyData);
        }

        private void SyncSendingDailyGet(Object obj)
        {
            UpdateSyncState(FitnessBandCore.SyncState.SyncSendingGetDailyData);
        }

        private void SyncReturnDailyGet(Object obj)
        {
            if (SyncState == FitnessBandCore.SyncState.SyncSendingGetDailyData)
            {
                UpdateSyncState(FitnessBandCore.SyncState.SyncDailyDataReturned);
            }
        }

        private void SyncHourlyReceived(Object obj)
        {
            switch (SyncState)
            {
                case FitnessBandCore.SyncState.SyncDailyDataReturned:
                    UpdateSyncState(FitnessBandCore.SyncState.SyncHourlyReceived1);
                    break;
                case FitnessBandCore.SyncState.SyncHourlyReceived1:
                    UpdateSyncState(FitnessBandCore.SyncState.SyncHourlyReceived2);
                    break;
            }
        }

        private void StartSyncingOther(Object obj)
        {
            UpdateSyncState(FitnessBandCore.SyncState.SyncStartingNonDailyData);
        }

        private void SyncSendingCurrentCalorieGet(Object obj)
        {
            UpdateSyncState(FitnessBandCore.SyncState.SyncSendingGetCurrentCalories);
        }

        private void SyncReturnCurrentCalorieGet(Object obj)
        {
            if (SyncState == FitnessBandCore.SyncState.SyncSendingGetCurrentCalories)
            {
                UpdateSyncState(FitnessBandCore.SyncState.SyncCurrentCaloriesReturned);
            }
        }

        private void StartSyncingFromWeb(Object obj)
        {
            UpdateSyncState(FitnessBandCore.SyncState.SyncingFromWeb);
        }

        private void StartSyncingToWeb(Object obj)
        {
            UpdateSyncState(FitnessBandCore.SyncState.SyncingToWeb);
        }

        private void FinishedSyncingWeb(Object obj)
        {
            UpdateSyncState(FitnessBandCore.SyncState.FinishedSyncingWeb);
        }

        private void StartUpdatingChartData(Object obj)
        {
            // If we are not trying to sync, we should not update the chart data
            if (SyncState != FitnessBandCore.SyncState.FinishedSyncingWeb)
            {
                return;
            }

            UpdateSyncState(FitnessBandCore.SyncState.UpdatingChartData);
        }

        private void FinishedUpdatingChartData(Object obj)
        {
            // If we are not trying to sync, we should not finish syncing
            if (SyncState != FitnessBandCore.SyncState.UpdatingChartData)
            {
                return;
            } 

            MessageManager.SendMessage("SYNC_SUCCESSFUL", null);

            UpdateSyncState(FitnessBandCore.SyncState.None);
        }

        private void UpdateSyncState(SyncState syncState)
        {            
            if (!ShouldUpdateSyncState(syncState))
            {
                return;
            }

            lastSyncProgress = DateTime.Now;
            benchmarks.LogSyncState(SyncState, syncState, lastSyncProgress);
            SyncState = syncState;
            Logger.L(SYNCING_LAYER, String.Format("SENDING {0}: {1}", SYNC_STATE_CHANGED, SyncState));
            MessageManager.SendMessage(SYNC_STATE_CHANGED, SyncState);
        }

        private bool ShouldUpdateSyncState(SyncState syncState)
        {
            bool isGoingBackOneState = syncState < SyncState && !(SyncState == FitnessBandCore.SyncState.None);
            bool secondsSinceLastSyncProgressLessThanSyncTimeout = (DateTime.Now - lastSyncProgress).TotalSeconds <= SYNC_MANAGER_TIMEOUT_SECONDS;

            if (syncState == SyncState ||
                (isGoingBackOneState &&
                secondsSinceLastSyncProgressLessThanSyncTimeout))
            {
                return false;
            }

            return true;
        }

        private static int GetNumSyncStates()
        {
            return Enum.GetValues(typeof(SyncState)).Length;
        }

        public static float GetSyncPercent(SyncState syncState)
        {
            return (float)syncState / GetNumSyncStates();
        }

        /// <summary>
        /// Check whether or not we should start syncing with Bluetooth right now.
        /// If we are not syncing or scanning/connecting, then we are ready to sync from Bluetooth
        /// </summary>
        /// <returns>True if we ready to start syncing, otherwise false</returns>
        public bool ShouldStartAnotherSync()
        {
            bool bluetoothActive = SyncState != FitnessBandCore.SyncState.None &&
                                   SyncState != FitnessBandCore.SyncState.Scanning &&
                                   SyncState != FitnessBandCore.SyncState.Connecting &&
                                   SyncState != FitnessBandCore.SyncState.DeviceConnected;

            // If we are syncing from the web, we should wait longer than the sync timeout for the first sync because it will
            // potentially be retrieving a large amount of data
            bool isSyncingFromWeb = SyncState == FitnessBandCore.SyncState.SyncingFromWeb || SyncState == FitnessBandCore.SyncState.SyncingToWeb;
            int timeoutSeconds = (isSyncingFromWeb && IsFirstSync()) ? SYNC_TIMEOUT_WEB_SECONDS : SYNC_MANAGER_TIMEOUT_SECONDS;

            bool givenUpOnSync = (DateTime.Now - lastSyncProgress).TotalSeconds > timeoutSeconds;
            return !bluetoothActive || givenUpOnSync;
        }

        /// <summary>
        /// Check whether or not we should start syncing with the web right now.
        /// If we are not syncing from the web, then we are ready to sync from the web
        /// </summary>
        /// <returns>True if we ready to start syncing, otherwise false</returns>
        public bool ShouldStartAWebSync()
        {
            // If this is the first sync, we should wait a little longer for the web sync to finish
            int timeoutSeconds = IsFirstSync() ? SYNC_MANAGER_TIMEOUT_FIRST_SYNC_SECONDS : SYNC_MANAGER_TIMEOUT_SECONDS;

            bool webActive = SyncState == FitnessBandCore.SyncState.SyncingFromWeb || SyncState == FitnessBandCore.SyncState.SyncingToWeb;
            bool givenUpOnSync = (DateTime.Now - lastSyncProgress).TotalSeconds > timeoutSeconds;
            return !webActive || givenUpOnSync;
        }

        /// <summary>
        /// Determines if the current user has no history of web syncs, which means we should consider the current
        /// sync as the First Sync for this user
        /// </summary>
        /// <returns>True if there has never been a web sync for the current user, otherwise false</returns>
        public static bool IsFirstSync()
        {
            return SyncingLayer.Instance.FitnessBandDataManager.GetLatestWebSyncLog(SyncingLayer.Instance.UserSession.UserId) == null;
        }

        private const String SYNCING_LAYER = "SyncingLayer";
        private const String SYNC_STATE_CHANGED = "SYNC_STATE_CHANGED";
        private const int SYNC_MANAGER_TIMEOUT_SECONDS = 15;
        private const int SYNC_MANAGER_TIMEOUT_FIRST_SYNC_SECONDS = 60;
        private const int SYNC_TIMEOUT_WEB_SECONDS = 90;

        // Used to keep track of progress for the current sync.
        // If we receive an old sync state for longer than SYNC_MANAGER_TIMEOUT_SECONDS, we will force update the sync state anyway
        // since we shouldn't be receiving sync states out of bounds
        private DateTime lastSyncProgress;

        private SyncStateBenchmarks benchmarks;
    }
}
