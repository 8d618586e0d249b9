/*
 * Two providers pick which Axis settings rows appear, one for the regular advanced settings list
 * and one for the startup flow. Each constructor runs base() and then calls inherited
 * Add...Section methods. The overrides then supply, for each section, enum values joined with
 * bitwise OR that choose its rows, plus localized header and footer text from Catalog.GetString.
 * The startup provider adds a sleep section, leaves out the privacy, goal workout and bike
 * sections, and trims the basic rows to pod location and screen wake-up.
 */
using System;
using bellalio;
using Android.Graphics;
using FitnessBandAndroid;
using Android.Content;

using Vernacular;
using FitnessBandCore;
using Android.App;
using Android.Support.V4.App;


namespace FitnessBandCore
{
    /// <summary>
    /// Contains the data used to populate the settings view for settings modification by the user.
    /// This data provider modifies the options available based on the device type that it is displaying.
    /// This data provider is for the Axis device.
    /// </summary>
    public class AxisAdvancedSettingsListProvider : BaseAdvancedSettingsListProvider
    {
        /// <summary>
        /// Seven sections are added once base() has finished. The privacy, goal workout and bike
        /// sections appear only in this provider, and it has no sleep section.
        /// </summary>
        public AxisAdvancedSettingsListProvider() : base()
        {
            AddMoveTimeSection();
            AddPrivacySection();
            AddGoalWorkoutSection();
            AddBasicSection();
            AddHeartRateSection();
            AddNotificationSection();
            AddBikeSection();
        }

        /// <summary>
        /// Every row override returns a constant and reads no fields. Its result is therefore the
        /// same whenever it is called, including during construction.
        /// </summary>
        protected override AdvancedSettingsMoveTimeRows MoveTimeRows()
        {
            return (AdvancedSettingsMoveTimeRows.MoveTimeToggle | AdvancedSettingsMoveTimeRows.IdleBeforeAlert);
        }

        protected override AdvancedSettingsPrivacyRows PrivacyRows()
        {
            return (AdvancedSettingsPrivacyRows.PrivateProfileToggle | AdvancedSettingsPrivacyRows.ApproveFollowersToggle);
        }

        protected override AdvancedSettingsGoalWorkoutRows GoalWorkoutRows()
        {
            return (AdvancedSettingsGoalWorkoutRows.CreateWorkoutAutomaticallyToggle |
            AdvancedSettingsGoalWorkoutRows.SendReminderToggle |
            AdvancedSettingsGoalWorkoutRows.WorkoutCreationTime | 
            AdvancedSettingsGoalWorkoutRows.CreateWorkoutNowCommand);
        }

        /// <summary>
        /// Eight basic rows are combined here. The startup provider keeps only PodLocation and
        /// ScreenWakeUp from this set.
        /// </summary>
        protected override AdvancedSettingsBasicRows BasicRows()
        {
            return (AdvancedSettingsBasicRows.PodVibrationToggle |
                AdvancedSettingsBasicRows.ShowMessagesToggle |
                AdvancedSettingsBasicRows.PodLocation |
            AdvancedSettingsBasicRows.UnitsToggle |
                AdvancedSettingsBasicRows.TimeFormatToggle | 
            AdvancedSettingsBasicRows.ScreenWakeUp |
                AdvancedSettingsBasicRows.DeviceSettingsNavigation | 
            AdvancedSettingsBasicRows.UpdateDeviceCommand);
        }

        protected override AdvancedSettingsHeartRateRows HeartRateRows()
        {
            return AdvancedSettingsHeartRateRows.HeartRateInterval;
        }

        protected override AdvancedSettingsNotificationRows NotificationRows()
        {
            return AdvancedSettingsNotificationRows.ShowCallsAndTextsToggle;
        }

        protected override AdvancedSettingsBikeRows BikeRows()
        {
            return AdvancedSettingsBikeRows.CalcStepsForBikeToggle;
        }

        /// <summary>
        /// The text goes through Catalog.GetString, so a translation is returned where one exists.
        /// The startup provider returns the same footer.
        /// </summary>
        protected override string GetMoveTimeFooterText()
        {
            return Catalog.GetString("Get notified when you've been idle too long.");
        }
    }

    /// <summary>
    /// Similar to AxisAdvancedSettingsListProvider but has highlighted parts of the list for the startup flow.
    /// </summary>
    public class StartupAxisAdvancedSettingsListProvider : BaseStartupAdvancedSettingsListProvider
    {
        /// <summary>
        /// Five sections are added, and the sleep section appears only in this startup provider.
        /// </summary>
        public StartupAxisAdvancedSettingsListProvider() : base()
        {
            AddMoveTimeSection();
            AddSleepSection();
            AddNotificationSection();
            AddHeartRateSection();
            AddBasicSection();
        }

        protected override AdvancedSettingsMoveTimeRows MoveTimeRows()
        {
            return (AdvancedSettingsMoveTimeRows.MoveTimeToggle | AdvancedSettingsMoveTimeRows.IdleBeforeAlert);
        }

        protected override AdvancedSettingsSleepRows SleepRows()
        {
            return AdvancedSettingsSleepRows.InBedTime | AdvancedSettingsSleepRows.WakeUpTime;
        }

        protected override AdvancedSettingsHeartRateRows HeartRateRows()
        {
            return AdvancedSettingsHeartRateRows.HeartRateInterval;
        }

        protected override AdvancedSettingsNotificationRows NotificationRows()
        {
            return AdvancedSettingsNotificationRows.ShowCallsAndTextsToggle;
        }

        protected override AdvancedSettingsBasicRows BasicRows()
        {
            // Only two rows are shown, which matches the footer text for this section about
            // choosing a wrist and how to wake the screen.
            return AdvancedSettingsBasicRows.PodLocation | AdvancedSettingsBasicRows.ScreenWakeUp;
        }

        protected override string GetMoveTimeFooterText()
        {
            return Catalog.GetString("Get notified when you've been idle too long.");
        }

        protected override string GetBasicSectionHeaderText()
        {
            // The translation happens before ToUpper, so the localized word is uppercased and then
            // gets a colon. For example, "Band" becomes "BAND:".
            return Catalog.GetString("Band").ToUpper() + ":";
        }

        protected override string GetBasicSectionFooterText()
        {
            return Catalog.GetString("Choose which wrist you'll wear your Axis on and how to wake up the screen.");
        }

        protected override string GetLocationString()
        {
            return Catalog.GetString("Location");
        }

        protected override string GetSleepFooterText()
        {
            // This footer only describes the sleep window, including that move alerts are off
            // during it. No code here turns alerts on or off.
            return Catalog.GetString("Get reminders to send you to sleep and wake you up. Move alerts are turned off during this time.");
        }
    }
}
