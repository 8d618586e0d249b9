// The advanced settings lists of the Active: ActiveAdvancedSettingsListProvider for Settings > Advanced
// (AdvancedSettingsScreen) and StartupActiveAdvancedSettingsListProvider for the onboarding step
// (AdvancedStartupSettingsScreen). Each picks the sections and rows the band supports; the lists
// themselves are BaseAdvancedSettingsListProvider's.
using System;
using bellalio;
using Vernacular;

namespace FitnessBandCore
{
    /// <summary>
    /// Contains the data used to populate the settings view for settings modification by the user.
    /// This data provider is for the Active (no screen; FirmwareUpdater has no firmware for it).
    /// </summary>
    public class ActiveAdvancedSettingsListProvider : BaseAdvancedSettingsListProvider
    {
        public ActiveAdvancedSettingsListProvider() : base()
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
                AdvancedSettingsBasicRows.OtherProductsNavigation);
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
    /// Similar to ActiveAdvancedSettingsListProvider but for the startup flow.
    /// </summary>
    public class StartupActiveAdvancedSettingsListProvider : BaseStartupAdvancedSettingsListProvider
    {
        public StartupActiveAdvancedSettingsListProvider() : base()
        {
            AddMoveTimeSection();
            AddSleepSection();
        }

        protected override AdvancedSettingsMoveTimeRows MoveTimeRows()
        {
            return (AdvancedSettingsMoveTimeRows.MoveTimeToggle |
                AdvancedSettingsMoveTimeRows.IdleBeforeAlert);
        }

        protected override AdvancedSettingsSleepRows SleepRows()
        {
            return (AdvancedSettingsSleepRows.AutoSleepToggle |
                AdvancedSettingsSleepRows.InBedTime |
                AdvancedSettingsSleepRows.WakeUpTime);
        }

        protected override string GetMoveTimeFooterText()
        {
            return Catalog.GetString("Get notified when you've been idle too long.");
        }
    }
}
