/*
 * Wraps one scan result (an Android BluetoothDevice with its signal strength, raw advertisement,
 * classified type and pair key) and adds display and ordering helpers. Equality goes by device
 * address and ordering by signal strength, so lists of results can be de-duplicated and sorted
 * strongest first.
 */
using System;
using Android.Bluetooth;

namespace BleConnectionManager
{
    public class BleDevice : IComparable
    {
        private BluetoothDevice device;
        private int rssi;
        private byte[] scanRecord;
        private BleDeviceType devicetype;
        public string pairKey;

        public BleDevice(BluetoothDevice device, int rssi, byte[] scanRecord, BleDeviceType type, string pairKey)
        {
            this.device = device;
            // A reading of 127 is stored as -100, which ToString shows as 40%.
            this.rssi = (rssi == 127) ? -100 : rssi;
            this.scanRecord = scanRecord;
            this.devicetype = type;
            this.pairKey = pairKey;
        }

        public BleDevice(BluetoothDevice device, int rssi, byte[] scanRecord, BleDeviceType type, string pairKey, AdvertisingHardwareData hardwareData)
            : this(device, rssi, scanRecord, type, pairKey)
        {
            HardwareData = hardwareData;
        }

        /// <summary>
        /// Copies the fields into a new instance; the scan record array reference is shared, not
        /// cloned.
        /// </summary>
        public BleDevice(BleDevice device)
            : this(device.Device, device.RSSI, device.scanRecord, device.DeviceType, device.pairKey, device.HardwareData)
        {
        }

        /// <summary>
        /// Names containing "classic" in any case are cut at the first space, and names containing
        /// "duo" at the last: "X Classic 7" gives "X", while "X Duo 7" gives "X Duo".
        /// </summary>
        public virtual String Name
        {
            get
            {
                if (device != null)
                {
                    if (device.Name != null && device.Name.ToLower().Contains("classic"))
                    {
                        return device.Name.IndexOf(" ") < 0 ? device.Name : device.Name.Substring(0, device.Name.IndexOf(" "));
                    }
                    else if (device.Name != null && device.Name.ToLower().Contains("duo"))
                    {
                        return device.Name.LastIndexOf(" ") < 0 ? device.Name : device.Name.Substring(0, device.Name.LastIndexOf(" "));
                    }
                    else
                    {
                        return device.Name;
                    }
                }
                return null;
            }
        }

        public virtual String Identifier
        {
            get
            {
                if (device != null)
                {
                    return device.Address;
                }
                return null;
            }
        }

        public BluetoothDevice Device
        {
            get
            {
                return device;
            }
        }

        public AdvertisingHardwareData HardwareData { get; set; }

        /// <summary>
        /// Sorts strongest first. If this is at -50 and that is at -80, the result is -80 - (-50) =
        /// -30, so this comes first. A non-BleDevice compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            BleDevice that = obj as BleDevice;
            if (that == null)
            {
                return 0;
            }
            return that.rssi - rssi;
        }

        public override bool Equals(object obj)
        {
            BleDevice that = obj as BleDevice;
            if (that == null)
            {
                return false;
            }
            // Two devices with no address are never equal.
            return Identifier != null && Identifier.Equals(that.Identifier);
        }

        public override string ToString()
        {
            if (Device != null)
            {
                // Maps RSSI to a rough percentage clamped to 0-100: -70 gives 70%, and -30 gives
                // 110, capped at 100. A non-empty pair key replaces the address in the text.
                int s = 140 + rssi;
                s = s > 100 ? 100 : s;
                s = s < 0 ? 0 : s;
                if (!String.IsNullOrEmpty(pairKey))
                {
                    return String.Format("{0} {1} {2}", Name, pairKey, s + "%");
                }
                String identifier = Identifier;
                return String.Format("{0} {1} {2}", Name, identifier, s + "%");
            }
            return null;
        }

        public BleDeviceType DeviceType
        {
            get
            {
                return devicetype;
            }
        }

        /// <summary>
        /// A device with no name counts as wearable; a name containing ELLIP, TREAD or BIKE in any
        /// case does not.
        /// </summary>
        public bool IsWearable()
        {
            if (Name == null)
            {
                return true;
            }
            bool isTreadmill = Name.ToUpper().Contains("ELLIP") || Name.ToUpper().Contains("TREAD") || Name.ToUpper().Contains("BIKE");
            return !isTreadmill;
        }

        public int RSSI
        {
            get
            {
                return rssi;
            }
        }

        public byte[] ScanRecord
        {
            get
            {
                return scanRecord;
            }
        }

    }
}
