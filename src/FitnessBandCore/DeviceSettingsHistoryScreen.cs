/*
 * Shows up to 30 stored band settings records as text in a scrollable view, refetched on every
 * resume. Each record is expanded into a multi-line summary of the time, display, sleep, alarm,
 * goal and user-profile fields.
 */
using System;
using bellalio;
using System.Collections.Generic;
using FitnessBandAndroid;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace FitnessBandCore {
    public class DeviceSettingsHistoryScreen : FitnessBandFragment {
        private TextView txtDebugText;
        /// <summary>
        /// Holds FitnessBandSetting records from GetSettingsLogs, despite its name. It is replaced
        /// on each resume.
        /// </summary>
        private List<FitnessBandSetting> syncLogs;

        public DeviceSettingsHistoryScreen() {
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
            SetUp();
        }

        private void SetUp() {
            syncLogs = SyncingLayer.Instance.FitnessBandDataManager.GetSettingsLogs();
            string logs = ArrangeLogs();
            txtDebugText.Text = logs;
        }

        private string ArrangeLogs() {
            int numberOfLogs = 30;

            string logs = String.Empty;
            // Takes the first 30 records in the order the data manager returns them. An empty list
            // leaves the view blank.
            for (int index = 0; index < numberOfLogs && index < syncLogs.Count; index++) {
                FitnessBandSetting setting = syncLogs[index];
                // TimeSaved is a Unix time shown in local time in the culture's "G" format.
                DateTime ts = DateTimeUtils.UnixTimeToDateTime(setting.TimeSaved).ToLocalTime();
                string localSaveTime = ts.ToString("G");

                // Builds five lines per record. The first has the save time, GET or SET, and the
                // device clock. Numbers are not padded, so minute 5 prints as ":5". The year
                // prints as YearSince2000, month first. "auto" is the inverse of IsManualSleep: it
                // prints "on" when IsManualSleep is false.
                logs += localSaveTime + " " + ((setting.IsGettingFromDevice)? "GET":"SET") +
                        " " + setting.Month + "-" + setting.Day + "-" + setting.YearSince2000 +
                        " " + setting.Hour + ":" + setting.Minute + ":" + setting.Second +
                        "\n" + ((setting.IsTwelveHourClock)? "12h":"24h") + " loc:" + setting.Location +
                        " " + ((setting.IsMetricUnits)? "metric":"standard") +
                        " move:" + ((setting.IsIdleTimeOn)? "on":"off") + " " +
                        setting.IdleTimeHours + "h" + setting.IdleTimeMinutes + "m " +
                        "auto:" + ((setting.IsManualSleep)? "off":"on") +
                        " alarm:" + ((setting.IsAlarmOn)? "on":"off") + " vibration:" + ((setting.IsMotorOn)? "on":"off") +
                        "\n" + "ToBed:" + setting.ToBedHour + "h" + setting.ToBedMinute + "m " +
                        "WakeUp:" + setting.WakeUpHour + "h" + setting.WakeUpMinute + "m " +
                        "window:" + setting.WakeUpWindow +
                        "\n" + "goals-- sleep:" + setting.TargetHour + "h" + setting.TargetMinute + "m steps:" + setting.GoalStep +
                        " calsOut:" + setting.GoalCaloriesBurned +
                        "\n" + "user-- age:" + setting.Age +
                        " height:" + setting.HeightCm + "cm weight:" + setting.WeightKg + "kg" +
                        "\n";
            }
            return logs;
        }
    }
}
