/*
 * Callback contract that receives values decoded from band traffic. These include link details,
 * battery, alert and transmit power levels, running speed features, location and measurements, and
 * firmware, serial and manufacturer info. It also covers band settings; run, daily, sleep and
 * calorie records; live calorie totals; and stride calibration. Each kind of message has its own
 * method.
 */
using System;
using Bluetooth;

namespace FitnessBandCore
{
    public interface BluetoothTranslationClient
    {
        void NotifyLinkCommand(string modelNo, int version, int customer, int product, string date, string serialNo);
        void NotifyBatteryLevel(int newLevel);
        void NotifyAlertLevel(int alertLevel);
        void NotifyRscFeatures(RscFeatures features);
        void NotifySensorLocation(SensorLocation location);
        void NotifyTxPowerLevel(int level);
        void NotifyRscMeasurement(RscMeasurement measurement);
        void NotifyFirmwareRevision(VersionData versionData);
        void NotifySerialNumber(String serial);
        void NotifyManufacturerName(String name);
        void NotifyWatchSetting(FitnessBandSetting setting);
        void NotifyNewRunData(RunData runData);
        /// <summary>
        /// Counterpart of NotifyNewRunData that carries no record.
        /// </summary>
        void NotifyBadRunData();
        void NotifyNewDailyData(DailyData dailyData);
        void NotifyNewSleepData(SleepData sleepData);
        void NotifyBadSleepData();
        /// <summary>
        /// Unlike the record notifications, the packet notifications carry no arguments.
        /// </summary>
        void NotifyNewRunDataPacket();
        void NotifyNewDailyDataPacket();
        void NotifyNewSleepDataPacket();
        void NotifyNewCalorieData(CalorieData calorieData);
        void NotifyNewCurrentCalorieData(int caloriesIn, int caloriesOut, int distance, int steps, int heartRateBpm);
        void NotifyNewCalibration(int walkStride, int runStride);
    }
}
