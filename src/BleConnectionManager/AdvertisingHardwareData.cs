/*
 * The two bytes a FitPro band advertises after 0xCC: its hardware type and revision.
 */
namespace BleConnectionManager
{
    public class AdvertisingHardwareData
    {
        /// <summary>
        /// Hardware type of the Axis band (the one with the PulseOn heart-rate sensor).
        /// </summary>
        public const byte DEVICE_TYPE_AXIS = 0x03;

        public byte DeviceType;
        public byte HardwareRevision;

        public AdvertisingHardwareData()
        {
        }

        public bool IsAxis()
        {
            return DeviceType == DEVICE_TYPE_AXIS;
        }
    }
}
