/*
 * Provides manual hardware checks against a connected band through the shared SyncingLayer
 * singleton, either reading values or writing known values and reading them back. The set/get test
 * runs on its own thread and relies on fixed sleeps, not completion callbacks, to let each write
 * reach the band before the read-back. Errors are gathered into one newline-separated string that
 * goes to the caller's callback, and an empty string means every check matched.
 */
using System;
using bellalio;
using System.Threading;

namespace FitnessBandCore
{
    /// <summary>
    /// Utility functions to test Bluetooth connections and values
    /// </summary>
    public class BluetoothTestUtil
    {
        /// <summary>
        /// Holds no state of its own, so any number of instances share the one SyncingLayer.
        /// </summary>
        public BluetoothTestUtil()
        {
        }

        /// <summary>
        /// Reads the singleton again on each access rather than storing a reference.
        /// </summary>
        private SyncingLayer SyncingLayer
        {
            get
            {
                // The namespace qualification makes the name refer to the type, not to this
                // property of the same name.
                return FitnessBandCore.SyncingLayer.Instance;
            }
        }

        /// <summary>
        /// Gets the filler string for the band, if it exists.
        /// </summary>
        /// <returns>Filler data returned from the band or empty string</returns>
        public String GetDeviceLinkCommandData()
        {
            return SyncingLayer.GetDeviceLinkCommandData();
        }

        /// <summary>
        /// Gets the device info data in the format: HardwareVersion-SoftwareVersion-SoftDeviceVersion-BootloaderVersion
        /// </summary>
        /// <returns>Device info in format: HardwareVersion-SoftwareVersion-SoftDeviceVersion-BootloaderVersion</returns>
        public String GetBleVersionData()
        {
            return SyncingLayer.GetBleDeviceVersionData();
        }

        /// <summary>
        /// Requests the calories in, out, distance, steps, and heart rate values from the band on a background thread.
        /// </summary>
        /// <param name="callback">Called with the values returned from the band</param>
        public void TestDisplayedValues(Action<int, int, int, int, int> callback)
        {
            // The call returns at once; the band's values reach the callback in the order in
            // calories, out calories, distance, steps, heart rate, as the lambda in TestSetGet
            // names them.
            new Thread(() =>
                {
                    SyncingLayer.RequestFitnessBandInCalories(callback);
                }).Start();
        }

        /// <summary>
        /// Tests the set and get methods for calories, distance, steps, and watch setting.
        /// This should not run on the UI thread, since it will block.
        /// </summary>
        /// <param name="callback">Called once with the test results. Returns empty string if all values match,
        /// otherwise it returns a newline-delimited String of errors</param>
        public void TestSetGet(Action<String> callback)
        {
            // The whole test blocks this background thread for at least 21 seconds of sleeps: 16
            // seconds inside TestSetGetSetting plus the 5 seconds below.
            new Thread(() =>
            {
                // The lambda below captures this string, so failures from the setting test and
                // from the value checks end up in one message.
                String errMsg = String.Empty;

                // Test watch setting
                if (!TestSetGetSetting())
                {
                    // Each failure gets its own line of localized text.
                    errMsg += Vernacular.Catalog.GetString("Set/get watch setting did not work") + "\n";
                }

                // These four values must stay in step with the comparisons in the callback below;
                // passing null means there is no completion notice, which is why a fixed wait
                // follows.
                SyncingLayer.SetFitnessBandInCalories(123, 321, 1000, 1234, null);
                // Gives the band time to apply the write, so the read-back does not return the
                // previous values.
                Thread.Sleep(5000);

                // The result reaches the caller only from inside this lambda, so if the band never
                // answers, the callback is never called. Heart rate is not checked because it was
                // not set.
                SyncingLayer.RequestFitnessBandInCalories((inCalories, outCalories, distance, steps, heartRateBpm) =>
                    {
                        if (inCalories != 123) {
                            errMsg += Vernacular.Catalog.GetString("Setting current in calories did not work") + "\n";
                        }
                        if (outCalories != 321) {
                            errMsg += Vernacular.Catalog.GetString("Setting current out calories did not work") + "\n";
                        }
                        if (distance != 1000) {
                            errMsg += Vernacular.Catalog.GetString("Setting current distance did not work") + "\n";
                        }
                        if (steps != 1234) {
                            errMsg += Vernacular.Catalog.GetString("Setting current steps did not work") + "\n";
                        }
                        
                        // A null callback still runs the whole test but reports nothing.
                        if (callback != null) {
                            callback(errMsg);
                        }
                    });
            }).Start();
        }

        private bool TestCurrentValues()
        {
            return true;
        }

        /// <summary>
        /// Writes two full settings in turn and reads each one back, blocking for four 4-second
        /// sleeps. Every boolean flips from true to false and every number changes between the
        /// rounds, so a field the band ignores fails at least one round. The method returns true
        /// only if all 21 fields match in both rounds.
        /// </summary>
        private bool TestSetGetSetting()
        {
            // Try both sets of values
            FitnessBandSetting setting = SyncingLayer.GetFitnessBandSetting();
            // The object is changed in place, so a null from GetFitnessBandSetting throws here.
            setting.Age = 11;
            setting.DisplayTimeout = 23;
            setting.GoalCaloriesBurned = 2453;
            setting.GoalStep = 12353;
            setting.HeightCm = 183;
            setting.IdleTimeHours = 1;
            setting.IdleTimeMinutes = 2;
            setting.IsAlarmOn = true;
            setting.IsDateFormatDayMonth = true;
            setting.IsIdleTimeOn = true;
            setting.IsMale = true;
            setting.IsManualSleep = true;
            setting.IsMetricUnits = true;
            setting.IsMotorOn = true;
            setting.IsTwelveHourClock = true;
            setting.ToBedHour = 21;
            setting.ToBedMinute = 45;
            // A leading zero in a C# integer literal has no effect, so 06 is just 6.
            setting.WakeUpHour = 06;
            setting.WakeUpMinute = 13;
            setting.WakeUpWindow = 20;
            setting.WeightKg = 92;

            // Write the setting and read it back
            SyncingLayer.SetFitnessBandWatchSetting(setting, false);
            // Leaves the band 4 seconds to take the write before asking for the setting back.
            Thread.Sleep(4000);
            // The request runs on its own thread, and the 4-second sleep that follows is the only
            // wait before GetFitnessBandSetting is read; a slower reply would show up as a
            // mismatch.
            new Thread(() => { SyncingLayer.RequestFitnessBandWatchSetting(); }).Start();
            Thread.Sleep(4000);
            FitnessBandSetting result = SyncingLayer.GetFitnessBandSetting();
            // The && chain stops at a null result before any field is read, and it is true only
            // when all 21 fields equal the values just written.
            bool was1Created = result != null &&
                   result.IsDateFormatDayMonth == setting.IsDateFormatDayMonth &&
                   result.IsIdleTimeOn == setting.IsIdleTimeOn &&
                   result.Age == setting.Age &&
                   result.DisplayTimeout == setting.DisplayTimeout &&
                   result.GoalCaloriesBurned == setting.GoalCaloriesBurned &&
                   result.GoalStep == setting.GoalStep &&
                   result.HeightCm == setting.HeightCm &&
                   result.IdleTimeHours == setting.IdleTimeHours &&
                   result.IdleTimeMinutes == setting.IdleTimeMinutes &&
                   result.IsAlarmOn == setting.IsAlarmOn &&
                   result.IsMale == setting.IsMale &&
                   result.IsManualSleep == setting.IsManualSleep &&
                   result.IsMetricUnits == setting.IsMetricUnits &&
                   result.IsMotorOn == setting.IsMotorOn &&
                   result.IsTwelveHourClock == setting.IsTwelveHourClock &&
                   result.ToBedHour == setting.ToBedHour &&
                   result.ToBedMinute == setting.ToBedMinute &&
                   result.WakeUpHour == setting.WakeUpHour &&
                   result.WakeUpMinute == setting.WakeUpMinute &&
                   result.WakeUpWindow == setting.WakeUpWindow &&
                   result.WeightKg == setting.WeightKg;

            // For example, Age goes from 11 to 20 and IsAlarmOn from true to false, so a value
            // stuck from the first round fails here.
            setting.Age = 20;
            setting.DisplayTimeout = 30;
            setting.GoalCaloriesBurned = 1234;
            setting.GoalStep = 51234;
            setting.HeightCm = 200;
            setting.IdleTimeHours = 00;
            setting.IdleTimeMinutes = 35;
            setting.IsAlarmOn = false;
            setting.IsDateFormatDayMonth = false;
            setting.IsIdleTimeOn = false;
            setting.IsMale = false;
            setting.IsManualSleep = false;
            setting.IsMetricUnits = false;
            setting.IsMotorOn = false;
            setting.IsTwelveHourClock = false;
            setting.ToBedHour = 22;
            setting.ToBedMinute = 30;
            setting.WakeUpHour = 07;
            setting.WakeUpMinute = 05;
            setting.WakeUpWindow = 15;
            setting.WeightKg = 100;

            // Write the setting and read it back
            SyncingLayer.SetFitnessBandWatchSetting(setting, false);
            Thread.Sleep(4000);
            new Thread(() => { SyncingLayer.RequestFitnessBandWatchSetting(); }).Start();
            Thread.Sleep(4000);
            // Reused for the second round; only the latest read-back is compared.
            result = SyncingLayer.GetFitnessBandSetting();
            bool was2Created = result != null &&
                   result.IsDateFormatDayMonth == setting.IsDateFormatDayMonth &&
                   result.IsIdleTimeOn == setting.IsIdleTimeOn &&
                   result.Age == setting.Age &&
                   result.DisplayTimeout == setting.DisplayTimeout &&
                   result.GoalCaloriesBurned == setting.GoalCaloriesBurned &&
                   result.GoalStep == setting.GoalStep &&
                   result.HeightCm == setting.HeightCm &&
                   result.IdleTimeHours == setting.IdleTimeHours &&
                   result.IdleTimeMinutes == setting.IdleTimeMinutes &&
                   result.IsAlarmOn == setting.IsAlarmOn &&
                   result.IsMale == setting.IsMale &&
                   result.IsManualSleep == setting.IsManualSleep &&
                   result.IsMetricUnits == setting.IsMetricUnits &&
                   result.IsMotorOn == setting.IsMotorOn &&
                   result.IsTwelveHourClock == setting.IsTwelveHourClock &&
                   result.ToBedHour == setting.ToBedHour &&
                   result.ToBedMinute == setting.ToBedMinute &&
                   result.WakeUpHour == setting.WakeUpHour &&
                   result.WakeUpMinute == setting.WakeUpMinute &&
                   result.WakeUpWindow == setting.WakeUpWindow &&
                   result.WeightKg == setting.WeightKg;

            // Both rounds always run, even when the first already failed.
            return was1Created && was2Created;
        }
    }
}
