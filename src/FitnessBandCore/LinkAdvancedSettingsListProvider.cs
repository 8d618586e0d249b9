// The advanced settings lists of the Link: LinkAdvancedSettingsListProvider for Settings > Advanced
// (AdvancedSettingsScreen) and StartupLinkAdvancedSettingsListProvider for the onboarding step
// (AdvancedStartupSettingsScreen). Each picks the sections and rows the band supports; the lists
// themselves are BaseAdvancedSettingsListProvider's.
using System;
using bellalio;
using Vernacular;

namespace FitnessBandCore
{
    /// <summary>
    /// Contains the data used to populate the settings view for settings modification by the user.
    /// This data provider is for the Link (FitPro band with lights, no screen: no messages or time format on the band).
    /// </summary>
    public class LinkAdvancedSettingsListProvider : BaseAdvancedSettingsListProvider
    {
        public LinkAdvancedSettingsListProvider() : base()
        {
            AddMoveTimeSection();
            AddPrivacySection();
            AddGoalWorkoutSection();
            AddBasicSection();
            AddNotificationSection();
            AddBikeSection();
        }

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

        protected override AdvancedSettingsGoalWorkoutRows GoalWorkoutRows()
        {
            return (AdvancedSettingsGoalWorkoutRows.CreateWorkoutAutomaticallyToggle |
                AdvancedSettingsGoalWorkoutRows.SendReminderToggle |
                AdvancedSettingsGoalWorkoutRows.WorkoutCreationTime |
                AdvancedSettingsGoalWorkoutRows.CreateWorkoutNowCommand);
        }

        protected override AdvancedSettingsBasicRows BasicRows()
        {
            return (AdvancedSettingsBasicRows.PodVibrationToggle |
                AdvancedSettingsBasicRows.PodLocation |
                AdvancedSettingsBasicRows.UnitsToggle |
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

        protected override string GetMoveTimeFooterText()
        {
            return Catalog.GetString("Get notified when you've been idle too long.");
        }
    }

    /// <summary>
    /// Similar to LinkAdvancedSettingsListProvider but for the startup flow.
    /// </summary>
    public class StartupLinkAdvancedSettingsListProvider : BaseStartupAdvancedSettingsListProvider
    {
        public StartupLinkAdvancedSettingsListProvider() : base()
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

        protected override AdvancedSettingsSleepRows SleepRows()
        {
            return (AdvancedSettingsSleepRows.InBedTime |
                AdvancedSettingsSleepRows.WakeUpTime);
        }

        protected override AdvancedSettingsNotificationRows NotificationRows()
        {
            return AdvancedSettingsNotificationRows.ShowCallsAndTextsToggle;
        }

        protected override AdvancedSettingsBasicRows BasicRows()
        {
            return AdvancedSettingsBasicRows.PodLocation;
        }

        protected override string GetMoveTimeFooterText()
        {
            return Catalog.GetString("Get notified when you've been idle too long.");
        }

        protected override string GetSleepFooterText()
        {
            return Catalog.GetString("Get reminders to send you to sleep and wake you up. Move alerts are turned off during this time.");
        }
    }
}
