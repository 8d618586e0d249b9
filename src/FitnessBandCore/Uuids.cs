/*
 * Gathers the Bluetooth LE service, characteristic and descriptor identifiers as UUID strings,
 * grouped by kind, for other code to refer to by name, as BluetoothTester does with
 * CHAR_RSC_MEASUREMENT when passing test bytes to the translator.
 */
namespace FitnessBandCore
{
	/// <summary>
	/// The members are static readonly rather than const, so they are set when the type is
	/// initialized and cannot serve as switch case labels or attribute arguments.
	/// </summary>
	public class Uuids
	{
        // Services:
        public static readonly string SRVC_GENERIC_ACCESS = "00001800-0000-1000-8000-00805f9b34fb";
        /// <summary>
        /// Most entries follow the Bluetooth base UUID form 0000XXXX-0000-1000-8000-00805f9b34fb,
        /// where the four hex digits carry a 16-bit identifier; SRVC_BATTERY, for example, carries
        /// 180f.
        /// </summary>
        public static readonly string SRVC_GENERIC_ATTRIBUTE= "00001801-0000-1000-8000-00805f9b34fb";
        public static readonly string SRVC_DATA_TRANSFERS = "00001500-0000-1000-8000-00805f9b34fb";
        public static readonly string SRVC_PHONE_NOTIFICATION = "00001600-0000-1000-8000-00805f9b34fb";
        public static readonly string SRVC_IMMEDIATE_ALERT = "00001802-0000-1000-8000-00805f9b34fb";
		public static readonly string SRVC_LINK_LOSS = "00001803-0000-1000-8000-00805f9b34fb";
		public static readonly string SRVC_TX_POWER = "00001804-0000-1000-8000-00805f9b34fb";
		public static readonly string SRVC_DEVICE_INFO = "0000180a-0000-1000-8000-00805f9b34fb";
		public static readonly string SRVC_BATTERY = "0000180f-0000-1000-8000-00805f9b34fb";
        public static readonly string SRVC_RUNNING_SPEED_CADENCE = "00001814-0000-1000-8000-00805f9b34fb";
        public static readonly string SRVC_HEART_RATE = "0000180d-0000-1000-8000-00805f9b34fb";
        /// <summary>
        /// Unlike the other entries, this is a full 128-bit value written in uppercase and not
        /// built on the shared base suffix.
        /// </summary>
        public static readonly string SRVC_ANCS = "7905F431-B5CE-4E99-A40F-4B1E122D00D0";

		// Characteristics:
		public static readonly string CHAR_ALERT_LEVEL = "00002a06-0000-1000-8000-00805f9b34fb";
		public static readonly string CHAR_TX_POWER_LEVEL = "00002a07-0000-1000-8000-00805f9b34fb";
		public static readonly string CHAR_BATTERY_LEVEL = "00002a19-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_RSC_MEASUREMENT = "00002a53-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_RSC_FEATURE = "00002a54-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_SC_CONTROL_POINT = "00002a55-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_RSC_SENSOR_LOCATION = "00002a5d-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_SERIAL_NUMBER = "00002a25-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_MANUFACTURER_NAME = "00002a29-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_SYSTEM_ID = "00002a23-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_FIRMWARE_VERSION = "00002a26-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_HEART_RATE_MEASUREMENT = "00002a37-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_HR_SENSOR_LOCATION = "00002a38-0000-1000-8000-00805f9b34fb";
        
        /// <summary>
        /// CHAR_COMMAND and CHAR_TRANSFERS use identifiers beginning 15, like SRVC_DATA_TRANSFERS,
        /// and CHAR_NOTIFICATION begins 16, like SRVC_PHONE_NOTIFICATION. The characteristics above
        /// use identifiers beginning 2a.
        /// </summary>
        public static readonly string CHAR_COMMAND = "00001530-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_TRANSFERS = "00001520-0000-1000-8000-00805f9b34fb";
        public static readonly string CHAR_NOTIFICATION = "00001650-0000-1000-8000-00805f9b34fb";

        // Descriptors:
        public static readonly string DESC_CHARACTERISTIC_CONFIGURATION = "00002902-0000-1000-8000-00805f9b34fb";
	}
}
