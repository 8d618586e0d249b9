/*
 * Shows the 20 most recent device sync and connection log entries as one block of text in a
 * scrollable view. OnCreateView builds the ScrollView and its TextView. Every OnResume fetches
 * both log lists again from the data manager. ArrangeLogs then merges the two lists into a single
 * list ordered by timestamp.
 */
using System;
using bellalio;
using System.Collections.Generic;
using FitnessBandAndroid;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace FitnessBandCore {
    public class DeviceHistoryInfoScreen : FitnessBandFragment {
        private TextView txtDebugText;
        private List<DeviceSyncLog> syncLogs;
        private List<DeviceConnectionLog> connectionLogs;

        public DeviceHistoryInfoScreen() {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            ScrollView sv = new ScrollView(Activity);
            txtDebugText = new TextView(Activity);
            txtDebugText.Gravity = Android.Views.GravityFlags.Left | GravityFlags.Top;
            sv.AddView(txtDebugText);
            return sv;
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }

        public override void OnResume() {
            base.OnResume();
            // Runs on every resume, so the text picks up logs stored since the screen was last
            // shown. It needs txtDebugText, which OnCreateView has already created.
            SetUp();
        }

        private void SetUp() {
            syncLogs = SyncingLayer.Instance.FitnessBandDataManager.GetDeviceSyncLogs();
            connectionLogs = SyncingLayer.Instance.FitnessBandDataManager.GetDeviceConnectionLogs();
            string logs = ArrangeLogs();
            txtDebugText.Text = logs;
        }

        private string ArrangeLogs() {
            int numberOfLatestLogs = 20;
            int syncLogsIndex = 0;
            int connectionLogsIndex = 0;

            string sync = String.Empty;

            // Two-way merge bounded by min(20, total entries). For example, 3 sync logs and 5
            // connection logs give 8 lines, and 15 plus 15 give 20. Each pass uses exactly one
            // entry from one list, so the two indexes advance independently.
            for (int index = 0; index < numberOfLatestLogs && index < syncLogs.Count + connectionLogs.Count; index++) {
                DeviceSyncLog nextSyncLog = null;
                if (syncLogs.Count > 0 && syncLogsIndex < syncLogs.Count) {
                    nextSyncLog = syncLogs[(syncLogsIndex >= syncLogs.Count) ? syncLogs.Count - 1 : syncLogsIndex];
                }
                DeviceConnectionLog nextConnectionLog = null;
                if (connectionLogs.Count > 0 && connectionLogsIndex < connectionLogs.Count) {
                    nextConnectionLog = connectionLogs[(connectionLogsIndex >= connectionLogs.Count) ? connectionLogs.Count - 1 : connectionLogsIndex];
                }
                if (nextConnectionLog == null && nextSyncLog == null) {
                    return sync;
                }
                // Takes the sync entry when no connection entry is left or when its time is
                // strictly later. Equal timestamps go to the connection entry. If both lists come
                // newest first, the output is newest first too.
                if (nextConnectionLog == null || nextSyncLog != null && nextSyncLog.SyncTime > nextConnectionLog.ConnectionTime) {
                    syncLogsIndex++;
                    // SyncTime is a Unix time, converted to local time. "G" gives the current
                    // culture's short date with long time.
                    DateTime syncTime = DateTimeUtils.UnixTimeToDateTime(nextSyncLog.SyncTime).ToLocalTime();
                    // The device id goes on its own line, followed by a tab-indented "Synced" line
                    // with the time.
                    sync += string.Format("{1}\n\tSynced {0}\n", syncTime.ToString("G"), nextSyncLog.DeviceId);
                }
                else {
                    connectionLogsIndex++;
                    DateTime connectedTime = DateTimeUtils.UnixTimeToDateTime(nextConnectionLog.ConnectionTime).ToLocalTime();
                    sync += string.Format("{1}\n\tConnected {0}\n", connectedTime.ToString("G"), nextConnectionLog.DeviceId);
                }
            }
            return sync;
        }
    }
}
