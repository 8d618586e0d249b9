/*
 * Holds the string names used as keys in the shared preference store, plus a set of device-type
 * strings. ErrorHelper, for example, reads the value stored under CONNECTED_DEVICE_TYPE and
 * compares it with "act", which is the value of ACT.
 */
using bellalio;

namespace FitnessBandCore
{
    public class PrefConsts
    {
        /// <summary>
        /// Every member is static, so an instance carries no state.
        /// </summary>
        public PrefConsts()
        {
        }
        /// <summary>
        /// The store uses the string value, not the field name, and several of them differ:
        /// FIRST_BOOT maps to "firstAppLoadUp". Changing a value leaves data saved under the old
        /// key unread.
        /// </summary>
        public static readonly string FIRST_BOOT = "firstAppLoadUp";
        public static readonly string FIRST_BOOT_MESSAGES = "firstAppLoadUpMessages";
        public static readonly string CONTACT_US_FROM_HELP = "contactUsAlert";
        public static readonly string SHOWN_CONTACT_US_FROM_HELP = "shownContactUsAlert";
        public static readonly string CLOCK_24_HOUR = "CLOCK_24_HOUR";
        public static readonly string CONNECTED_DEVICE_TYPE = "CONNECTED_DEVICE_TYPE";
        public static readonly string DEVICE_IN_DFU_MODE = "DEVICE_IN_DFU_MODE";
        public static readonly string LAST_DECLINED_FIRMWARE_UPDATE = "LAST_DECLINED_FIRMWARE_UPDATE";
        public static readonly string NEEDS_TO_CONNECT_AFTER_UPDATE = "NEEDS_TO_CONNECT_AFTER_UPDATE";
        public static readonly string PAIR_KEY = "PAIR_KEY";
        public static readonly string DEVICE_NAME = "DEVICE_NAME";
        public static readonly string CALLS_ON_DEVICE = "CallsOnDevice";
        public static readonly string TEXTS_ON_DEVICE = "TextsOnDevice";
        public static readonly string BATTERY_LEVEL_RECEIVED_DATE = "BATTERY_LEVEL_RECEIVED_DATE";
        public static readonly string BATTERY_LEVEL_PERCENTAGE = "BATTERY_LEVEL_PERCENTAGE";
        public static readonly string SHOW_DEBUG_SYNC_STEP = "SHOW_DEBUG_SYNC_STEP";
        public static readonly string TEST_NEW_FIRMWARE = "TEST_NEW_FIRMWARE";
        public static readonly string RESTING_HEART_RATE = "RESTING_HEART_RATE";
        public static readonly string MAXIMUM_HEART_RATE = "MAXIMUM_HEART_RATE";
        public static readonly string HEART_RATE_RESERVE = "HEART_RATE_RESERVE";
        public static readonly string UPDATING_PULSE_ON = "UPDATING_PULSE_ON";
        public static readonly string UPDATING_AFTER_PULSE_ON = "UPDATING_AFTER_PULSE_ON";
        public static readonly string CONSECUTIVE_UNREASONABLE_DATA_SYNCS = "CONSECUTIVE_UNREASONABLE_DATA_SYNCS";
        public static readonly string SHOULD_SET_VALUES_TO_DEVICE = "SHOULD_SET_VALUES_TO_DEVICE";
        /// <summary>
        /// These are const rather than static readonly, so they can serve as switch case labels.
        /// Their values are also copied into calling code at compile time, so a change only takes
        /// effect once that code is rebuilt.
        /// </summary>
        public const string ACT = "act";
        public const string ACTIVE = "active";
        public const string CLASSIC = "classic";
        public const string VUE = "vue";
        public const string LINK = "link";
        public const string AXIS = "axis";
        public const string DUO_ROUND = "duo_round";
        public const string DUO_SQUARE = "duo_square";
    }
}
