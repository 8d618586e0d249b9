/*
 * Holds the wearable's system settings and converts between plain boolean fields and the packed
 * bytes the device uses. Reading Flag0 builds one byte from six boolean settings, and writing it
 * sets those booleans from a byte. LogTotals is a byte whose four top bits choose which activity
 * step counts go into the total, reached through four boolean properties. Both text renderers read
 * the same fields, and Markdown adds the screen list as hex.
 */
using System;

namespace BleConnectionManager
{
    public class WearableSystem : WearableBaseData
    {
        /// <summary>
        /// Bit masks for Flag0. Bits 0 and 5 have no mask, so the getter always leaves them clear
        /// and the setter ignores them.
        /// </summary>
        const byte FLAG0_ALARM_ENABLED = (1 << 1);  
        const byte FLAG0_DOUBLE_TAP_TO_AWAKE_SCREEN_ENABLED = (1 <<2);  
        const byte FLAG0_SLEEPING_HEART_RATE_ENABLED = (1 << 3); 
        const byte FLAG0_APPLE_DISABLE_HEART_RATE_ENABLED = (1 << 4);  
        const byte FLAG0_APPLE_FLIPPED = (1 << 6);  
        const byte FLAG0_APPLE_NOTIFICATIONS_ENABLED = (1 << 7);

        const byte UI_STEPS = 0x01;
        const byte UI_CALORIES = 0x02;
        const byte UI_DISTANCE = 0x03;
        const byte UI_AMPM = 0x04;
        const byte UI_HOURGLASS = 0x10;
        const byte UI_RANK_UP = 0x11;
        const byte UI_WEATHER = 0x12;
        const byte UI_ACTIVE_TIME = 0x13;
        const byte UI_CAL_GRAPH1 = 0x17;
        const byte UI_CAL_GRAPH2 = 0x18;
        const byte UI_CAL_GRAPH3 = 0x19;
        const byte UI_CAL_GRAPH4 = 0x1A;

        /// <summary>
        /// Masks inside LogTotals: walk 0x80, run 0x40, cycle 0x20, other 0x10. The lower four bits
        /// carry no step total here.
        /// </summary>
        enum StepTotal { WALK = (1 << 7), RUN = (1 << 6),CYCLE = (1 << 5), OTHER = (1 << 4) }
        public int UiMode;
        public bool Is12Hour;
        public byte Language;
        public bool IsBuzzerEnabled;
        public bool IsVibratorEnabled;
        public bool IsMetric;
        /// <summary>
        /// Bits chosen by StepTotal; for example, 0xC0 puts walk and run steps in the total and
        /// leaves cycle and other out.
        /// </summary>
        public byte LogTotals;
        public bool IsFlipped;
        public bool AreAppleNotificationsEnabled;
        public bool IsSleepingHeartRateEnabled;
        public bool IsHeartRateDisabled;
        public bool IsDoubleTapToAwakeScreenEnabled;
        public bool IsAlarmEnabled;
        /// <summary>
        /// Starts empty rather than null, so Markdown's hex dump of a new instance gives an empty
        /// string.
        /// </summary>
        public byte[] ScreenList;
        public int HeartRateInterval;

        public WearableSystem() : base()
        {
            ScreenList = new byte[0];
        }

        public int ScreenListLength
        {
            get
            {
                return ScreenList != null ? ScreenList.Length : 0;
            }
        }

        public bool IsWalkStepsInTotal
        {
            get { return IsStepTotalEnabled(StepTotal.WALK); }
            set { EnableStepTotal(StepTotal.WALK, value); }
        }

        public bool IsRunStepsInTotal
        {
            get { return IsStepTotalEnabled(StepTotal.RUN); }
            set { EnableStepTotal(StepTotal.RUN, value); }
        }

        public bool IsCycleStepsInTotal
        {
            get { return IsStepTotalEnabled(StepTotal.CYCLE); }
            set { EnableStepTotal(StepTotal.CYCLE, value); }
        }

        public bool IsOtherStepsInTotal
        {
            get { return IsStepTotalEnabled(StepTotal.OTHER); }
            set { EnableStepTotal(StepTotal.OTHER, value); }
        }

        private bool IsStepTotalEnabled(StepTotal stepTotal)
        {
            // The masked value is either 0 or at least 0x10, since every StepTotal bit is 0x10 or
            // above, so comparing with 0x01 acts as a non-zero test.
            return (LogTotals & (byte)stepTotal) > 0x01;
        }

        /// <summary>
        /// Enabling ORs the bit in. Disabling subtracts it only when it is set: with walk set, 0xC0
        /// minus 0x80 leaves 0x40, and a clear bit is never subtracted, which would borrow from the
        /// other bits.
        /// </summary>
        private void EnableStepTotal(StepTotal stepTotal, bool isEnabled)
        {
            if (isEnabled)
                LogTotals |= (byte)stepTotal;
            else if (IsStepTotalEnabled(stepTotal))
                LogTotals -= (byte)stepTotal;
        }

        /// <summary>
        /// Prints the settings on one line without the screen list, which only Markdown shows.
        /// </summary>
        public string FormattedString()
        {
            return String.Format("UiMode:{0} Is12Hour:{1} Language:{2} IsBuzzerEnabled:{3} IsVibratorEnabled:{4} IsMetric:{5} IsFlipped:{6} Are Apple Notifications Enabled:{7} IsSleepingHeartRateEnabled:{8} IsHeartRateDisabled:{9} IsDoubleTapToAwakeScreenEnabled:{10} IsWalkStepsInTotal:{11} IsRunStepsInTotal:{12} IsCycleStepsInTotal:{13} IsOtherStepsInTotal:{14} HeartRateInterval:{15}", UiMode, Is12Hour, Language, IsBuzzerEnabled, IsVibratorEnabled, IsMetric, IsFlipped, AreAppleNotificationsEnabled, IsSleepingHeartRateEnabled, IsHeartRateDisabled, IsDoubleTapToAwakeScreenEnabled, IsWalkStepsInTotal, IsRunStepsInTotal, IsCycleStepsInTotal, IsOtherStepsInTotal, HeartRateInterval);
        }

        public override string Markdown()
        {   
            string resultsString = "## System Results\n\n" +
                                   "* Is 12 Hour Format: " + Is12Hour + "\n" +
                                   "* Is Buzzer Enabled: " + IsBuzzerEnabled + "\n" +
                                   "* Is Vibrator Enabled: " + IsVibratorEnabled + "\n" +
                                   "* Is Metric: " + IsMetric + "\n" +
                                   "* Is Flipped: " + IsFlipped + "\n" +
                                   "* Are Apple Notifications Enabled: " + AreAppleNotificationsEnabled + "\n" +
                                   "* IsSleepingHeartRateEnabled: " + IsSleepingHeartRateEnabled + "\n" +
                                   "* IsHeartRateDisabled: " + IsHeartRateDisabled + "\n" +
                                   "* IsDoubleTapToAwakeScreenEnabled: " + IsDoubleTapToAwakeScreenEnabled + "\n" +
                                   "* IsWalkStepsInTotal: " + IsWalkStepsInTotal + "\n" +
                                   "* IsRunStepsInTotal: " + IsRunStepsInTotal + "\n" +
                                   "* IsCycleStepsInTotal: " + IsCycleStepsInTotal + "\n" +
                                   "* IsOtherStepsInTotal: " + IsOtherStepsInTotal + "\n" +
                                   "* HeartRateInterval: " + HeartRateInterval + "\n" +
                                   "* ScreenListLength: " + ScreenListLength + "\n" +
                                   "* ScreenList: " + BitConverter.ToString(ScreenList);
            return resultsString;
        }

        // byte 0
        //
        // bit 7: notifications enable
        // bit 6: apple flipped
        // bit 5: not used
        // bit 4: heart rate notification disabled
        // bit 3: sleep heart rate tracking enabled
        // bit 2: screen tap to awake screen enabled
        // bit 1: alarm event enabled
        // bit 0: set in dfu bootloader

        public byte Flag0
        {
            // Example: alarm and flipped on with everything else off gives 0x02 | 0x40 = 0x42.
            get
            {
                byte flag = 0;
                flag |= (byte)(IsAlarmEnabled ? FLAG0_ALARM_ENABLED : 0x00);
                flag |= (byte)(IsDoubleTapToAwakeScreenEnabled ? FLAG0_DOUBLE_TAP_TO_AWAKE_SCREEN_ENABLED : 0x00);
                flag |= (byte)(IsSleepingHeartRateEnabled ? FLAG0_SLEEPING_HEART_RATE_ENABLED : 0x00);
                flag |= (byte)(IsHeartRateDisabled ? FLAG0_APPLE_DISABLE_HEART_RATE_ENABLED : 0x00);
                flag |= (byte)(IsFlipped ? FLAG0_APPLE_FLIPPED : 0x00);
                flag |= (byte)(AreAppleNotificationsEnabled ? FLAG0_APPLE_NOTIFICATIONS_ENABLED : 0x00);
                return flag;
            }
            // Overwrites all six booleans from value, so any bit left clear turns its setting off.
            // Bits 0 and 5 are dropped, so reading Flag0 back after writing 0x01 gives 0x00.
            set
            {
                IsAlarmEnabled = ((value & FLAG0_ALARM_ENABLED) > 0x00);
                IsDoubleTapToAwakeScreenEnabled = ((value & FLAG0_DOUBLE_TAP_TO_AWAKE_SCREEN_ENABLED) > 0x00);
                IsSleepingHeartRateEnabled = ((value & FLAG0_SLEEPING_HEART_RATE_ENABLED) > 0x00);
                IsHeartRateDisabled = ((value & FLAG0_APPLE_DISABLE_HEART_RATE_ENABLED) > 0x00);
                IsFlipped = ((value & FLAG0_APPLE_FLIPPED) > 0x00);
                AreAppleNotificationsEnabled = ((value & FLAG0_APPLE_NOTIFICATIONS_ENABLED) > 0x00);
            }
        }
    }
}
