/*
 * Lists every stored values-set log with its calorie, step, distance and weight values in a
 * scrollable text view. The list is fetched again from the data manager on each resume.
 */
using System;
using bellalio;
using System.Collections.Generic;
using FitnessBandAndroid;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace FitnessBandCore {
    public class DeviceValuesSetLogScreen : FitnessBandFragment {
        private TextView textArea;

        private List<DeviceValuesSetLog> logs;

        public DeviceValuesSetLogScreen() {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            ScrollView sv = new ScrollView(Activity);
            textArea = new TextView(Activity);
            textArea.Gravity = Android.Views.GravityFlags.Left | GravityFlags.Top;
            sv.AddView(textArea);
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
            logs = SyncingLayer.Instance.FitnessBandDataManager.GetDeviceValuesSetLogs();
            PopulateTextArea();
        }

        private void PopulateTextArea() {
            string logText = String.Empty;
            // Shows every entry with no cap, in the order returned. An empty list clears the view.
            // Each entry is a time line followed by five tab-indented value lines.
            foreach (DeviceValuesSetLog log in logs) {
                // The local time uses DateTime's default ToString, so its format follows the
                // current culture.
                string logData = DateTimeUtils.UnixTimeToDateTime(log.SyncTime).ToLocalTime().ToString();
                logData += "\n\tin calories: " + log.InCalories + "\n\tout calories: " + log.OutCalories + "\n\tsteps: " + log.Steps;
                logData += "\n\tdistance: " + log.DistanceMeters + "m\n\tweight: " + log.WeightKg + "kg\n";
				logText += logData;
            }
            textArea.Text = logText;
        }
    }
}
