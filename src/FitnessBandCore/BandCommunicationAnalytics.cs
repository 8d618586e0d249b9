/*
 * Reports band sync results as analytics events. Each event uses the connected device type and
 * version as its category, with ACTION_SYNC or a failure action that carries the app version.
 * Every public method ends in a LogEvent call that only runs when a device type is stored in
 * preferences; otherwise nothing is reported or logged. Numeric error codes are turned into
 * constant names by reflecting over ErrorHelper.
 */
using System.Linq;
using bellalio;

namespace FitnessBandCore
{
public class BandCommunicationAnalytics
{
    public const string ACTION_SYNC = "ACTION_SYNC";

    public const string ACTION_SYNC_FAIL = "ACTION_SYNC_FAIL";

    public const string SETTINGS_SUCCEEDED = "SETTINGS_SUCCEEDED";
    public const string DAILY_SUCCEEDED = "DAILY_SUCCEEDED";
    public const string SLEEP_SUCCEEDED = "SLEEP_SUCCEEDED";
    public const string RUN_SUCCEEDED = "RUN_SUCCEEDED";
    public const string ALL_SUCCEEDED = "ALL_SUCCEEDED";

    public const string NUMBER_OF_DAYS_SYNCED = "NUMBER_OF_DAYS_SYNCED";

    public const string SYNC_DURATION_MILLISECONDS = "SYNC_DURATION_MILLISECONDS";

    public const string VIBRATION_SETTING_SUCCEEDED = "SET_VIBRATION_SETTING_SUCCEEDED";



    /// <summary>
    /// Read from preferences on every access. A null or empty type is returned unchanged, so the
    /// callers' checks skip logging. Otherwise the device version number is appended after " v".
    /// </summary>
    private static string DeviceType
    {
        get
        {
            var type = CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE);
            return string.IsNullOrEmpty(type) ? type : type + " v" + SyncingLayer.Instance.GetDeviceVersionNum();
        }
    }

    public static void LogSuccessfulSettingsSync()
    {
        LogSuccessfulSync(SETTINGS_SUCCEEDED);
    }

    public static void LogSuccessfulDailySync()
    {
        LogSuccessfulSync(DAILY_SUCCEEDED);
    }

    public static void LogSuccessfulSleepSync()
    {
        LogSuccessfulSync(SLEEP_SUCCEEDED);
    }

    public static void LogSuccessfulRunSync()
    {
        LogSuccessfulSync(RUN_SUCCEEDED);
    }

    public static void LogSuccessfulSync()
    {
        LogSuccessfulSync(ALL_SUCCEEDED);
    }

    public static void LogSuccessfulSetVibrationSync()
    {
        LogSuccessfulSync(VIBRATION_SETTING_SUCCEEDED);
    }

    private static void LogSuccessfulSync(string label)
    {
        var deviceType = DeviceType;
        var action = ACTION_SYNC;
        // Each success counts as one event.
        var value = 1;
        if (!string.IsNullOrEmpty(deviceType))
        {
            GAUtil.LogEvent(deviceType, action, label, value);
            Logger.L("BandCommAnalytics", "Successfully synced " + DeviceType + ", " + label);
        }
    }

    public static void LogNumberOfDaysSynced(int numOfDays)
    {
        var deviceType = DeviceType;
        var action = ACTION_SYNC;
        var label = NUMBER_OF_DAYS_SYNCED;
        if (!string.IsNullOrEmpty(deviceType))
        {
            // Sends the day count itself as the event value, not a count of one.
            GAUtil.LogEvent(deviceType, action, label, numOfDays);
            Logger.L("BandCommAnalytics", "Synced " + numOfDays + " days from " + DeviceType);
        }

    }

    public static void LogSyncDuration(int durationMillis)
    {
        var deviceType = DeviceType;
        var action = ACTION_SYNC;
        var label = SYNC_DURATION_MILLISECONDS;
        if (!string.IsNullOrEmpty(deviceType))
        {
            // Sends the measured duration in milliseconds as the event value.
            GAUtil.LogEvent(deviceType, action, label, durationMillis);
            Logger.L("BandCommAnalytics", "Syncing " + DeviceType + " took " + durationMillis + " milliseconds");   
        }
    }

    public static void LogSyncFailed(int errorCode)
    {

        // Falls back to the code as text, so 42 is reported as "42" when no constant matches.
        var reason = string.Empty + errorCode;
        // Only const fields whose type name contains "INT" are checked against the code.
        var fields = typeof(FitnessBandCore.ErrorHelper).GetFields().Where(x => x.IsLiteral)
            .Where(x => x.FieldType.Name.ToUpper().Contains("INT"));
        foreach (var fi in fields)
        {
            int value = (int) fi.GetRawConstantValue();
            if (errorCode == value)
            {
                reason = fi.Name;
                // The first matching field wins, so duplicate values resolve to whichever field
                // GetFields returns first.
                break;
            }

        }

        LogSyncFailed(reason);
    }

    public static void LogSyncFailed(string reason)
    {

        var deviceType = DeviceType;
        // The app version is added to the action so failures can be grouped by release.
        var action = ACTION_SYNC_FAIL + " " + AppUtil.GetVersion();
        var label = reason;
        var value = 1;

        if (!string.IsNullOrEmpty(deviceType))
        {
            GAUtil.LogEvent(deviceType, action, label, value);
            Logger.L("BandCommAnalytics", "FAILED to sync " + DeviceType);
            Logger.L("BandCommAnalytics", "\treason: " + reason);
        }
    }
}
}
