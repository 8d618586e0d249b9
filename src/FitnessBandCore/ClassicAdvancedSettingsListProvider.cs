// The advanced settings lists of the Classic: ClassicAdvancedSettingsListProvider for Settings > Advanced
// (AdvancedSettingsScreen) and StartupClassicAdvancedSettingsListProvider for the onboarding step
// (AdvancedStartupSettingsScreen). Each picks the sections and rows the band supports; the lists
// themselves are BaseAdvancedSettingsListProvider's.
using System;
using bellalio;
using Vernacular;

namespace FitnessBandCore
{
    /// <summary>
    /// Contains the data used to populate the settings view for settings modification by the user.
    /// This data provider is for the Classic (classic protocol: no calls and texts on the band, see FitnessBandService.DeviceSupportsTextAndCalls).
    /// </summary>
    public class ClassicAdvancedSettingsListProvider : BaseAdvancedSettingsListProvider
    {
        public ClassicAdvancedSettingsListProvider() : base()
        {
            AddMoveTimeSection();
            AddPrivacySection();
            AddGoalWorkoutSection();
            AddBasicSection();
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
                AdvancedSettingsBasicRows.ShowMessagesToggle |
                AdvancedSettingsBasicRows.PodLocation |
                AdvancedSettingsBasicRows.UnitsToggle |
                AdvancedSettingsBasicRows.TimeFormatToggle |
                AdvancedSettingsBasicRows.DeviceSettingsNavigation |
                AdvancedSettingsBasicRows.OtherProductsNavigation |
                AdvancedSettingsBasicRows.UpdateDeviceCommand);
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
    /// Similar to ClassicAdvancedSettingsListProvider but for the startup flow.
    /// </summary>
    public class StartupClassicAdvancedSettingsListProvider : BaseStartupAdvancedSettingsListProvider
    {
        public StartupClassicAdvancedSettingsListProvider() : base()
        {
            AddMoveTimeSection();
            AddSleepSection();
            AddBasicSection();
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

        protected override AdvancedSettingsBasicRows BasicRows()
        {
            return AdvancedSettingsBasicRows.PodLocation;
        }

        protected override string GetMoveTimeFooterText()
        {
            return Catalog.GetString("Get notified when you've been idle too long.");
        }
    }
}
