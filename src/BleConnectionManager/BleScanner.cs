/*
 * Runs a timed Bluetooth LE scan and passes matching devices to one DeviceDiscoveryCallback.
 * OnLeScan walks each advertisement as a sequence of length-prefixed structures to classify the
 * device and extract a pair key and hardware data. It then filters the result by the UUID
 * whitelist and an optional device-type whitelist. Scan starts both the scan and a main-looper
 * timeout that calls StopScan, which also reports that the scan ended. The whitelists belong to
 * the instance and stay in place across scans until cleared.
 */
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.OS;
using Android.Util;

namespace BleConnectionManager
{
    public class BleScanner : Java.Lang.Object, BluetoothAdapter.ILeScanCallback
    {
        /// <summary>
        /// Static shared scanner, although the public constructor still allows other instances with
        /// their own callback and whitelists.
        /// </summary>
        public static BleScanner Instance = new BleScanner();

        private Handler timeoutHandler = null;
        public const String NATIONAL_UUID = "00001500-0000-1000-8000-00805f9b34fb";
        public const String FIT_PRO_UUID = "00001533-1412-efde-1523-785feabcd123";
      
        private DeviceDiscoveryCallback deviceDiscoveryCallback;
        private bool scanning;
        private List<String> whiteList = new List<string>();
        private List<BleDeviceType> deviceTypeWhiteList = new List<BleDeviceType>();

        public BleScanner()
        {

        }

        /// <summary>
        /// The callback is replaced even when the scan fails to start. False means there is no
        /// adapter, Bluetooth is off, or StartLeScan refused. length is in seconds.
        /// </summary>
        public bool Scan(int length, DeviceDiscoveryCallback onDiscoveredCallback)
        {
            deviceDiscoveryCallback = onDiscoveredCallback;
            BluetoothAdapter btAdapter = BluetoothAdapter.DefaultAdapter;

            if (btAdapter != null &&
                btAdapter.State == State.On &&
                btAdapter.StartLeScan(this))
            {
                scanning = true;
                startScanTimeout(length);
                return true;
            }

            return false;
        }


        private void startScanTimeout(int length)
        {
            timeoutHandler = new Handler(Android.App.Application.Context.MainLooper);
            // A length of 10 posts StopScan 10000 ms later on the main looper.
            timeoutHandler.PostDelayed(() =>
            {
                StopScan();
            }, length * 1000);
        }

        /// <summary>
        /// Acts only while a scan runs. It removes the pending timeout so that timeout cannot end a
        /// later scan, then reports onScanEnded.
        /// </summary>
        public void StopScan()
        {
            BluetoothAdapter btAdapter = BluetoothAdapter.DefaultAdapter;

            if (btAdapter != null &&
               btAdapter.State == State.On &&
                scanning == true)
            {
                if (timeoutHandler != null)
                {
                    timeoutHandler.RemoveCallbacksAndMessages(null);

                }
                scanning = false;
                btAdapter.StopLeScan(this);
                deviceDiscoveryCallback.onScanEnded();
            }
        }

        /// <summary>
        /// Entries are stored in upper case, which is how OnLeScan looks up the FitPro and National
        /// UUID constants.
        /// </summary>
        public void Whitelist_Add_UUID(Java.Util.UUID val)
        {
            if (val == null)
            {
                throw new ArgumentNullException("val cannot be null");
            }
            whiteList.Add(val.ToString().ToUpper());
        }

        /// <summary>
        /// Classification is tried in order: FitPro manufacturer data (only when FIT_PRO_UUID is
        /// whitelisted), then the National marker (only when NATIONAL_UUID is whitelisted), then
        /// any whitelisted 16-bit service UUID, which leaves the type as Other. With an empty
        /// whitelist, nothing is accepted.
        /// </summary>
        public void OnLeScan(BluetoothDevice device, int rssi, byte[] scanRecord)
        {
            if (deviceDiscoveryCallback != null && device != null)
            {
                bool whiteListNotEmptyAndContainsUuid = false;
                BleDeviceType type = BleDeviceType.Other;
                String pairKey;
                AdvertisingHardwareData hardwareData;
                if(IsFitProDevice(scanRecord, out pairKey, out hardwareData) && whiteList.Contains(FIT_PRO_UUID.ToUpper()))
                {
                    whiteListNotEmptyAndContainsUuid = true;
                    type = isShoeDevice(scanRecord) ? BleDeviceType.FitProInsole : BleDeviceType.FitPro;
					// A FitPro advertisement whose name contains CLASSIC or DUO is reclassified as
					// National.
					if(device.Name != null)
					{
						if(device.Name.ToUpper().Contains("CLASSIC") || device.Name.ToUpper().Contains("DUO"))
						{
							type = BleDeviceType.National;
						}
					}
                }
                else if (IsNationalDevice(scanRecord) && whiteList.Contains(NATIONAL_UUID.ToUpper()))
                {
                    whiteListNotEmptyAndContainsUuid = true;
                    type = BleDeviceType.National;
                }
                else
                {
                    foreach (String s in this.whiteList)
                    {
                        if (containsService(scanRecord, s))
                        {
                            whiteListNotEmptyAndContainsUuid = true;
                            break;
                        }
                    }
                }

                // A non-empty type whitelist can only remove devices that the UUID checks
                // accepted; it never adds one.
                if(deviceTypeWhiteList != null && deviceTypeWhiteList.Count > 0)
                {
                    whiteListNotEmptyAndContainsUuid &= deviceTypeWhiteList.Contains(type);
                }

                if (whiteListNotEmptyAndContainsUuid)
                {

                    // pairKey and hardwareData come from IsFitProDevice, which runs for every
                    // record, so they may be set even when the device matched another branch.
                    deviceDiscoveryCallback.onDeviceDiscovered(new BleDevice(device, rssi, scanRecord, type, pairKey, hardwareData));
                }
            }
        }

        public void Whitelist_Add_UUID(string val)
        {
            if (val == null)
            {
                throw new ArgumentNullException("val cannot be null");
            }

            whiteList.Add(val.ToUpper());
        }

        public void Whitelist_Clear()
        {
            whiteList.Clear();
        }

        public void WhiteListDeviceType(BleDeviceType type)
        {
            deviceTypeWhiteList.Add(type);
        }

        public void ClearDeviceTypeWhiteList()
        {
            deviceTypeWhiteList.Clear();
        }

        /// <summary>
        /// Each advertising structure is a length byte, a type byte, then length-1 data bytes. i +=
        /// length plus the loop's i++ lands on the next length byte, and a zero length ends the
        /// walk. Data is read as two-byte little-endian values and compared with characters 4-7 of
        /// the whitelist string: 03 03 0F 18 yields "180F", which matches "0000180F-...".
        /// </summary>
        private static bool containsService(byte[] scanRecord, String uuid)
        {
            for (int i = 0; i < scanRecord.Length; i++)
            {
                //stop checking after 00s
                if (scanRecord[i] == 0) return false;

                int length = scanRecord[i];
                if (i + 1 >= scanRecord.Length) return false;
                int dataType = scanRecord[i + 1];
                if ((dataType >= 0x02 || dataType <= 0x06))
                {
                    for (int j = i + 2; j < i + length && j + 1 < scanRecord.Length; j += 2)
                    {
                            String extractedUUID = BitConverter.ToString(new byte[]{scanRecord[j + 1], scanRecord[j]});
                            extractedUUID = extractedUUID.Replace("-", string.Empty);
							if (extractedUUID.Equals(uuid.Substring(4, 4).ToUpper()))
							{
								return true;
							}
                    }
                }
                i += length;
            }

            return false;
        }

        /// <summary>
        /// Same structure walk; returns true when any two-byte data pair is 00 followed by 15.
        /// </summary>
        private static bool IsNationalDevice(byte[] scanRecord)
        {
            for (int i = 0; i < scanRecord.Length; i++)
            {
                //stop checking after 00s
                if (scanRecord[i] == 0) return false;

                int length = scanRecord[i];
                if (i + 1 >= scanRecord.Length) return false;
                int dataType = scanRecord[i + 1];
                if ((dataType >= 0x02 || dataType <= 0x06))
                {
                    for (int j = i + 2; j < i + length && j + 1 < scanRecord.Length; j += 2)
                    {

                        if( scanRecord[j] == 0 && scanRecord[j+1] == 0x15)
                        {
                            return true;
                        }
                    }
                }
                i += length;
            }
            return false;
        }

		/// <summary>
		/// Only the first manufacturer-specific (0xFF) structure decides the result: the device is
		/// FitPro when its first three data bytes are A5 01 02. Both out values are set before any
		/// early return, so callers get at least an empty key and null data.
		/// </summary>
		private static bool IsFitProDevice(byte[] scanRecord, out String pairKey, out AdvertisingHardwareData hardwareData)
		{
			pairKey = string.Empty;
			hardwareData = null;
			for (int i = 0; i < scanRecord.Length; i++)
			{
				//stop checking after 00s
				if (scanRecord[i] == 0) return false;

				int length = scanRecord[i];
				if (i + 1 >= scanRecord.Length) return false;
				int dataType = scanRecord[i + 1];
                if(dataType == 0xFF)
				{
                    if (length < 4 || i + 4 >= scanRecord.Length)
                    {
                        return false;
                    }
                    bool isFitPro = scanRecord[i + 2] == 0xA5 && scanRecord[i + 3] == 0x01 && scanRecord[i + 4] == 0x02;

                    // A DD byte anywhere in the record takes precedence: the two bytes after the
                    // first DD form the key, reversed, so DD 34 12 gives "1234". Otherwise, when
                    // the data begins A5 01, the bytes at offsets 4 and 5 from the structure start
                    // are used the same way.
                    if (new List<byte>(scanRecord).Contains(0xDD))
                    {
                        for (int k = 0; k < scanRecord.Length - 2; k++)
                        {
                            if (scanRecord[k] == 0xDD)
                            {
                                pairKey = BitConverter.ToString(new byte[] { scanRecord[k + 2], scanRecord[k + 1] }).Replace("-", string.Empty);
                                break;
                            }
                        }
                    }
                    else if (length >= 4 && scanRecord.Length > i + 5 && scanRecord[i + 2] == 0xA5 && scanRecord[i + 3] == 0x01)
                    {
                        pairKey = BitConverter.ToString(new byte[] { scanRecord[i + 5], scanRecord[i + 4] }).Replace("-", string.Empty);
                    }

                    // The first CC byte anywhere in the record is followed by the device-type
                    // byte, then the hardware revision. k stops two short of the end, so both
                    // reads stay in range.
                    if (new List<byte>(scanRecord).Contains(0xCC))
                    {
                        for (int k = 0; k < scanRecord.Length - 2; k++)
                        {
                            if (scanRecord[k] == 0xCC)
                            {
                                hardwareData = new AdvertisingHardwareData()
                                {
                                    HardwareRevision = scanRecord[k + 2],
                                    DeviceType = scanRecord[k + 1]
                                };
                                break;
                            }
                        }
                    }

                    return isFitPro;
				}
				i += length;
			}
			return false;
		}

        /// <summary>
        /// For a manufacturer-specific structure whose data begins A5 01, this copies from its type
        /// byte until a DD byte or the structure's end, and counts the device as a shoe when 05
        /// appears in that copy.
        /// </summary>
        private static bool isShoeDevice(byte[] scanRecord)
        {
            for (int i = 0; i < scanRecord.Length; i++)
            {
                //stop checking after 00s
                if (scanRecord[i] == 0) return false;

                int length = scanRecord[i];
                if (i + 1 >= scanRecord.Length) return false;
                int dataType = scanRecord[i + 1];
                if (dataType == 0xFF)
                {
                    if (i + 3 >= scanRecord.Length) return false;
                    if (length < 3 || scanRecord[i + 2] != 0xA5 || scanRecord[i + 3] != 0x01)
                    {
                        continue;
                    }
                    byte[] serviceBytes = new byte[length];
                    //get service uuids
                    for (int j = 0; j < length && i + 1 + j < scanRecord.Length; j++ )
                    {
                        if (scanRecord[i + 1 + j] == 0xDD)
                        {
                            break;
                        }
                        serviceBytes[j] = scanRecord[i + 1 + j];
                    }
                    List<byte> list = new List<byte>(serviceBytes);

                    return list.Contains(0x05);
                }
                i += length;
            }
            return false;
        }
    }
}
