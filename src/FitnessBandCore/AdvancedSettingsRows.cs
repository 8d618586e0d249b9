// The rows an advanced settings list can show, one flag enum per section. Each per-band provider
// (Axis/Act/Active/Classic/Vue/Link/Duo AdvancedSettingsListProvider and their Startup variants)
// returns the rows its band supports; BaseAdvancedSettingsListProvider lists the set flags in order,
// and its row constants (read by AdvancedSettingsScreen and AdvancedSettingsAdapter) are these values.
using System;

namespace FitnessBandCore
{
    [Flags]
    public enum AdvancedSettingsMoveTimeRows
    {
        MoveTimeToggle = 1,
        IdleBeforeAlert = 2
    }

    [Flags]
    public enum AdvancedSettingsPrivacyRows
    {
        PrivateProfileToggle = 1,
        ApproveFollowersToggle = 2
    }

    [Flags]
    public enum AdvancedSettingsGoalWorkoutRows
    {
        CreateWorkoutAutomaticallyToggle = 1,
        SendReminderToggle = 2,
        WorkoutCreationTime = 4,
        CreateWorkoutNowCommand = 8
    }

    [Flags]
    public enum AdvancedSettingsBasicRows
    {
        PodVibrationToggle = 1,
        ShowMessagesToggle = 2,
        PodLocation = 4,
        UnitsToggle = 8,
        TimeFormatToggle = 16,
        ScreenWakeUp = 32,
        DeviceSettingsNavigation = 64,
        OtherProductsNavigation = 128,
        UpdateDeviceCommand = 256
    }

    [Flags]
    public enum AdvancedSettingsNotificationRows
    {
        ShowCallsAndTextsToggle = 1
    }

    [Flags]
    public enum AdvancedSettingsBikeRows
    {
        CalcStepsForBikeToggle = 1
    }

    [Flags]
    public enum AdvancedSettingsSleepRows
    {
        AutoSleepToggle = 1,
        InBedTime = 2,
        WakeUpTime = 4
    }

    [Flags]
    public enum AdvancedSettingsHeartRateRows
    {
        HeartRateToggle = 1,
        SleepingHeartRateToggle = 2,
        HeartRateInterval = 4
    }
}
