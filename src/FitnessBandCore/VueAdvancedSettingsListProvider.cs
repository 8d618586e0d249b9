// The advanced settings lists of the Vue: VueAdvancedSettingsListProvider for Settings > Advanced
// (AdvancedSettingsScreen) and StartupVueAdvancedSettingsListProvider for the onboarding step
// (AdvancedStartupSettingsScreen). Each picks the sections and rows the band supports; the lists
// themselves are BaseAdvancedSettingsListProvider's.
using System;
using bellalio;
using Vernacular;

namespace FitnessBandCore
{
    /// <summary>
    /// Contains the data used to populate the settings view for settings modification by the user.
    /// This data provider is for the Vue (FitPro band with a touchscreen: shows messages, calls and texts).
    /// </summary>
    public class VueAdvancedSettingsListProvider : BaseAdvancedSettingsListProvider
    {
        /// <summary>
        /// The sections are added in the constructor body, after the base constructor has run. The
        /// calls add six sections in this order: move time, privacy, goal workout, basic,
        /// notification and bike.
        /// </summary>
        public VueAdvancedSettingsListProvider() : base()
        {
            AddMoveTimeSection();
            AddPrivacySection();
            AddGoalWorkoutSection();
            AddBasicSection();
            AddNotificationSection();
            AddBikeSection();
        }

        /// <summary>
        /// The returned flags, joined with |, name the rows of the section: the move-time toggle
        /// and the idle time before the alert.
        /// </summary>
        protected override AdvancedSettingsMoveTimeRows MoveTimeRows()
        {
            return (AdvancedSettingsMoveTimeRows.MoveTimeToggle |
                AdvancedSettingsMoveTimeRows.IdleBeforeAlert);
        }

        protected override AdvancedSettingsPrivacyRows PrivacyRows()
        {
            return (AdvancedSettingsPrivacyRows.PrivateProfileToggle |
                AdvancedSettingsPrivacyRows.ApproveFollowersToggle);
        }

        /// <summary>
        /// All four goal-workout rows, including the command that creates a workout now.
        /// </summary>
        protected override AdvancedSettingsGoalWorkoutRows GoalWorkoutRows()
        {
            return (AdvancedSettingsGoalWorkoutRows.CreateWorkoutAutomaticallyToggle |
                AdvancedSettingsGoalWorkoutRows.SendReminderToggle |
                AdvancedSettingsGoalWorkoutRows.WorkoutCreationTime |
                AdvancedSettingsGoalWorkoutRows.CreateWorkoutNowCommand);
        }

        /// <summary>
        /// Eight basic rows, including the navigation rows and the update command; the startup
        /// provider below asks for PodLocation alone.
        /// </summary>
        protected override AdvancedSettingsBasicRows BasicRows()
        {
            return (AdvancedSettingsBasicRows.PodVibrationToggle |
                AdvancedSettingsBasicRows.ShowMessagesToggle |
                AdvancedSettingsBasicRows.PodLocation |
                AdvancedSettingsBasicRows.UnitsToggle |
                AdvancedSettingsBasicRows.TimeFormatToggle |
                AdvancedSettingsBasicRows.DeviceSettingsNavigation |
                AdvancedSettingsBasicRows.OtherProductsNavigation |
                AdvancedSettingsBasicRows.UpdateDeviceCommand);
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
        /// The text goes through Catalog.GetString, so the translation catalog supplies the
        /// localized footer.
        /// </summary>
        protected override string GetMoveTimeFooterText()
        {
            return Catalog.GetString("Get notified when you've been idle too long.");
        }
    }

    /// <summary>
    /// Similar to VueAdvancedSettingsListProvider but for the startup flow.
    /// </summary>
    public class StartupVueAdvancedSettingsListProvider : BaseStartupAdvancedSettingsListProvider
    {
        /// <summary>
        /// The onboarding list adds four sections in this order: move time, sleep, notification and
        /// basic. It has a sleep section, which the settings provider above lacks, and no privacy,
        /// goal workout or bike section.
        /// </summary>
        public StartupVueAdvancedSettingsListProvider() : base()
        {
            AddMoveTimeSection();
            AddSleepSection();
            AddNotificationSection();
            AddBasicSection();
        }

        protected override AdvancedSettingsMoveTimeRows MoveTimeRows()
        {
            return (AdvancedSettingsMoveTimeRows.MoveTimeToggle |
                AdvancedSettingsMoveTimeRows.IdleBeforeAlert);
        }

        /// <summary>
        /// Only the bed-time and wake-up rows. SleepRows and GetSleepFooterText are overridden here
        /// because this provider adds a sleep section.
        /// </summary>
        protected override AdvancedSettingsSleepRows SleepRows()
        {
            return (AdvancedSettingsSleepRows.InBedTime |
                AdvancedSettingsSleepRows.WakeUpTime);
        }

        protected override AdvancedSettingsNotificationRows NotificationRows()
        {
            return AdvancedSettingsNotificationRows.ShowCallsAndTextsToggle;
        }

        /// <summary>
        /// Only the band location row during onboarding, against eight rows in Settings.
        /// </summary>
        protected override AdvancedSettingsBasicRows BasicRows()
        {
            return AdvancedSettingsBasicRows.PodLocation;
        }

        protected override string GetMoveTimeFooterText()
        {
            return Catalog.GetString("Get notified when you've been idle too long.");
        }

        /// <summary>
        /// The footer text for the sleep section, also localized through the catalog.
        /// </summary>
        protected override string GetSleepFooterText()
        {
            return Catalog.GetString("Get reminders to send you to sleep and wake you up. Move alerts are turned off during this time.");
        }
    }
}
