// The advanced settings lists of the Act: ActAdvancedSettingsListProvider for Settings > Advanced
// (AdvancedSettingsScreen) and StartupActAdvancedSettingsListProvider for the onboarding step
// (AdvancedStartupSettingsScreen). Each picks the sections and rows the band supports; the lists
// themselves are BaseAdvancedSettingsListProvider's.
using System;
using bellalio;
using Vernacular;

namespace FitnessBandCore
{
    /// <summary>
    /// Contains the data used to populate the settings view for settings modification by the user.
    /// This data provider is for the Act (a pod without a screen, no move time; FirmwareUpdater has no firmware for it).
    /// </summary>
    public class ActAdvancedSettingsListProvider : BaseAdvancedSettingsListProvider
    {
        public ActAdvancedSettingsListProvider() : base()
        {
            AddPrivacySection();
            AddGoalWorkoutSection();
            AddBasicSection();
            AddNotificationSection();
            AddBikeSection();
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
    }

    /// <summary>
    /// Similar to ActAdvancedSettingsListProvider but for the startup flow.
    /// </summary>
    public class StartupActAdvancedSettingsListProvider : BaseStartupAdvancedSettingsListProvider
    {
        public StartupActAdvancedSettingsListProvider() : base()
        {
            AddSleepSection();
        }

        protected override AdvancedSettingsSleepRows SleepRows()
        {
            return (AdvancedSettingsSleepRows.AutoSleepToggle |
                AdvancedSettingsSleepRows.InBedTime |
                AdvancedSettingsSleepRows.WakeUpTime);
        }
    }
}
