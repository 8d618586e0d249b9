/*
 * Receiver of the FitPro band's replies: BleConnectionWearable calls every added listener with the
 * filled Wearable* record of each reply (see BleConnectionWearable for the wire format).
 */
using System;

namespace BleConnectionManager
{
    /// <summary>
    /// An implementer has to give a body to every member below, even one it ignores, because none
    /// has a default here.
    /// </summary>
    public interface IWearableListener
    {
        void OnIndexReceived(WearableIndex index);
        void OnTimeReceived(WearableTime time);
        void OnUserReceived(WearableUser user);
        void OnGoalReceived(WearableGoal goal);
        void OnSystemReceived(WearableSystem system);
        void OnCurrentTotalsReceived(WearableCurrentTotals currentTotals);
        void OnOffsetTotalsReceived(WearableOffsetTotals offsetTotals);
        void OnVersionReceived(WearableVersion version);
        void OnDailyOneDayReceived(WearableDay day);
        void OnDailyAllReceived(WearableDailyDays dailyDays);
        void OnHoursReceived(WearableHours hours);
        void OnMessagesReceived(WearableMessages messages);
        void OnSleepsReceived(WearableSleeps sleeps);
        void OnWorkoutReceived(WearableWorkout workout);
        void OnPopupReceived(WearablePopup popup);
        void OnBatteryLevelReceived(WearableBatteryLevel batteryLevel);
        /// <summary>
        /// Two plain counts arrive here rather than a Wearable* record: the packet number and a
        /// running total.
        /// </summary>
        void OnProgressUpdate(int packetNumber, int runningTotal);
        void OnHeartRateReceived(WearableHeartRate heartRate);
        void OnWatchCalibrationReceived(WearableWatchCalibrate calibration);
        /// <summary>
        /// Errors arrive as text only, with no code that a listener could switch on.
        /// </summary>
        void OnError(String error);
        /// <summary>
        /// Unlike its neighbours, this one receives an EquipmentInfo rather than a Wearable*
        /// record.
        /// </summary>
        void OnEquipmentInfoReceived(EquipmentInfo info);
        void OnDebugDataReceived(WearableDebugData data);
        /// <summary>
        /// The accelerometer stream comes as raw bytes, not a decoded record, so the listener
        /// parses them itself.
        /// </summary>
        void OnAccelerometerStream(byte[] bytes);
    }
}
