/*
 * Extends the wearable connection for shoe devices. After service discovery it caches up to five
 * characteristics of one GATT service. It then turns on their notifications one at a time, with
 * each successful descriptor write starting the next, and reports the device as ready through the
 * base class only after the last one succeeds. Incoming notification bytes are routed by
 * characteristic UUID to decoders that read fixed byte offsets into data objects and pass them to
 * every registered IShoeListener. The discovery, descriptor and receive callbacks share the cached
 * characteristics and the listener list, so discovery must run before any enable step can find a
 * characteristic.
 */
using Android.Bluetooth;
using Android.OS;
using System;
using System.Collections.Generic;
namespace BleConnectionManager
{

    public class BleConnectionShoe : BleConnectionWearable
    {
        /// <summary>
        /// Filled by OnServicesDiscovered. Each stays null if the service or that characteristic is
        /// absent, and a null one stops the notification chain at that step.
        /// </summary>
        private BluetoothGattCharacteristic charAccl1;
        private BluetoothGattCharacteristic charAccl2;
        private BluetoothGattCharacteristic charSingleShoeData;
        private BluetoothGattCharacteristic charPairedShoeData1;
        private BluetoothGattCharacteristic charPairedShoeData2;
        /// <summary>
        /// Set only when the last link of the notification chain succeeds. While it is false,
        /// OnDeviceReadyToCommunicate starts the chain instead of passing readiness on.
        /// </summary>
        private bool shoeNotificationsOn;

        /// <summary>
        /// All shoe UUIDs share the same suffix and the same first four characters. UuidsMatch
        /// compares characters 4 to 7 of long strings, so it tells them apart by those four
        /// characters, for example 5801 against 5802.
        /// </summary>
        private const string SRVC_SHOE        = "31545800-c481-43fa-956b-089d55c74453";
        private const string CHAR_ACCL_1      = "31545801-c481-43fa-956b-089d55c74453";
        private const string CHAR_ACCL_2      = "31545802-c481-43fa-956b-089d55c74453";
        private const string CHAR_SINGLE_SHOE_DATA   = "31545803-c481-43fa-956b-089d55c74453";
        private const string CHAR_PAIRED_SHOE_DATA_1 = "31545804-c481-43fa-956b-089d55c74453";
        private const string CHAR_PAIRED_SHOE_DATA_2 = "31545805-c481-43fa-956b-089d55c74453";
        private const string CHAR_FF          = "315458ff-c481-43fa-956b-089d55c74453";

        /// <summary>
        /// Registered receivers of decoded packets; AddListener keeps duplicates out.
        /// </summary>
        private List<IShoeListener> listeners;
        

        public BleConnectionShoe(BleDevice shoe, DeviceConnectionCallback callbacks, BleLogger logger, IFitnessBandDb bandDb = null) :base(shoe, callbacks, logger, bandDb)
        {
            listeners = new List<IShoeListener>();
        }

        protected override void OnServicesDiscovered(Android.Bluetooth.BluetoothGatt gatt, Android.Bluetooth.GattStatus status)
        {
            // The base class handles discovery first, and the shoe lookups below run only when
            // discovery succeeded.
            base.OnServicesDiscovered(gatt, status);
            if(status == Android.Bluetooth.GattStatus.Success)
            {
                // GetService returns null when the device lacks the shoe service. Each lookup
                // below only overwrites its field when the characteristic is found, so a missing
                // one leaves its field as it was.
                BluetoothGattService shoe_service = gatt.GetService(Java.Util.UUID.FromString(SRVC_SHOE));
                if(shoe_service != null)
                {
                    BluetoothGattCharacteristic cur_char;
                    cur_char = shoe_service.GetCharacteristic(Java.Util.UUID.FromString(CHAR_ACCL_1));
                    if (cur_char != null)
                    {
                        charAccl1 = cur_char;
                    }
                    cur_char = shoe_service.GetCharacteristic(Java.Util.UUID.FromString(CHAR_ACCL_2));
                    if (cur_char != null)
                    {
                        charAccl2 = cur_char;
                    }
                    cur_char = shoe_service.GetCharacteristic(Java.Util.UUID.FromString(CHAR_SINGLE_SHOE_DATA));
                    if (cur_char != null)
                    {
                        charSingleShoeData = cur_char;
                    }
                    cur_char = shoe_service.GetCharacteristic(Java.Util.UUID.FromString(CHAR_PAIRED_SHOE_DATA_1));
                    if (cur_char != null)
                    {
                        charPairedShoeData1 = cur_char;
                    }
                    cur_char = shoe_service.GetCharacteristic(Java.Util.UUID.FromString(CHAR_PAIRED_SHOE_DATA_2));
                    if (cur_char != null)
                    {
                        charPairedShoeData2 = cur_char;
                    }
                }
            }
        }

        protected override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            // The branches below enable characteristics in the fixed order ACCL_1, ACCL_2, single
            // shoe data, paired data 1, paired data 2. A failed write status ends the chain
            // without setting shoeNotificationsOn.
            base.OnDescriptorWrite(gatt, descriptor, status);
            if (status == GattStatus.Success)
            {
                string descUuidStr = descriptor.Characteristic.Uuid.ToString();
                if (BluetoothUtils.UuidsMatch(descUuidStr, CHAR_ACCL_1))
                {
                    if(charAccl2 != null)
                    {
                      // Posting to the main looper runs the next enable after this callback has
                      // returned, so each descriptor write starts only after the previous one
                      // completed.
                      new Handler(Android.App.Application.Context.MainLooper).Post(() => {
                          TurnOnNotificationsForCharacteristic(charAccl2);
                      });
                    }
                }
                else if (BluetoothUtils.UuidsMatch(descUuidStr, CHAR_ACCL_2))
                {
                    if (charSingleShoeData != null)
                    {
                        new Handler(Android.App.Application.Context.MainLooper).Post(() => {
                            TurnOnNotificationsForCharacteristic(charSingleShoeData);
                        });
                    }
                }
                else if (BluetoothUtils.UuidsMatch(descUuidStr, CHAR_SINGLE_SHOE_DATA))
                {
                    if (charPairedShoeData1 != null)
                    {
                        new Handler(Android.App.Application.Context.MainLooper).Post(() => {
                            TurnOnNotificationsForCharacteristic(charPairedShoeData1);
                        });
                    }
                }
                else if (BluetoothUtils.UuidsMatch(descUuidStr, CHAR_PAIRED_SHOE_DATA_1))
                {
                    if (charPairedShoeData2 != null)
                    {
                        new Handler(Android.App.Application.Context.MainLooper).Post(() => {
                            TurnOnNotificationsForCharacteristic(charPairedShoeData2);
                        });
                    }
                }
                else if (BluetoothUtils.UuidsMatch(descUuidStr, CHAR_PAIRED_SHOE_DATA_2))
                {
                    // This is the last link. The flag is set before the call so the override below
                    // forwards to the base ready handler instead of restarting the chain.
                    shoeNotificationsOn = true;
                    OnDeviceReadyToCommunicate();
                }
            }
        }

        /// <summary>
        /// Whenever this runs with the flag still false, it starts the chain at the single shoe
        /// data characteristic. Once paired data 2 has been enabled it passes readiness on to the
        /// base.
        /// </summary>
        protected override void OnDeviceReadyToCommunicate()
        {
            if (shoeNotificationsOn)
            {
                base.OnDeviceReadyToCommunicate();
            }
            else
            {
                // A chain started here skips the two accelerometer links, which run only after a
                // completed descriptor write on ACCL_1.
                if (charSingleShoeData != null)
                {
                    new Handler(Android.App.Application.Context.MainLooper).Post(() => {
                        TurnOnNotificationsForCharacteristic(charSingleShoeData);
                    });
                }
            }
        }

        /// <summary>
        /// Adding a listener that is already present does nothing, so each listener gets one
        /// callback per packet.
        /// </summary>
        public void AddListener(IShoeListener listener)
        {
            if(!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        /// <summary>
        /// Removing a listener that is not registered does nothing, since List.Remove just returns
        /// false.
        /// </summary>
        public void RemoveListener(IShoeListener listener)
        {
            listeners.Remove(listener);
        }

        protected override void OnReceivedBytesFromDevice(byte[] bytes, string characteristicUuid)
        {
            // The base handling runs first. Only ACCL_1 and the three shoe data characteristics
            // are decoded here; other UUIDs produce no shoe callback.
            base.OnReceivedBytesFromDevice(bytes, characteristicUuid);
            if(BluetoothUtils.UuidsMatch(characteristicUuid, CHAR_ACCL_1))
            {
                ProcessAccelerometerData(bytes, characteristicUuid);
            }
            else if (BluetoothUtils.UuidsMatch(characteristicUuid, CHAR_SINGLE_SHOE_DATA))
            {
                ProcessSingleShoeData(bytes);
            }
            else if (BluetoothUtils.UuidsMatch(characteristicUuid, CHAR_PAIRED_SHOE_DATA_1))
            {
                ProcessPairedShoeDataPt1(bytes);
            }
            else if (BluetoothUtils.UuidsMatch(characteristicUuid, CHAR_PAIRED_SHOE_DATA_2))
            {
                ProcessPairedShoeDataPt2(bytes);
            }
        }

        /// <summary>
        /// Decodes a 20-byte packet: a 2-byte counter at offset 0, then three X, Y, Z samples of 2
        /// bytes each starting at offsets 2, 8 and 14. Null or shorter packets are dropped
        /// silently, and bytes past 20 are ignored.
        /// </summary>
        private void ProcessAccelerometerData(byte[] bytes, string characteristicUuid)
        {
            if(bytes == null || bytes.Length < 20)
            {
                return;
            }
            ShoeAccelerometer accl = new ShoeAccelerometer();
            accl.Counter = ByteUtils.GetIntFromBytes(bytes, 0, 2, true);
            accl.X1 = ByteUtils.GetIntFromBytes(bytes, 2, 2, true);
            accl.Y1 = ByteUtils.GetIntFromBytes(bytes, 4, 2, true);
            accl.Z1 = ByteUtils.GetIntFromBytes(bytes, 6, 2, true);
            accl.X2 = ByteUtils.GetIntFromBytes(bytes, 8, 2, true);
            accl.Y2 = ByteUtils.GetIntFromBytes(bytes, 10, 2, true);
            accl.Z2 = ByteUtils.GetIntFromBytes(bytes, 12, 2, true);
            accl.X3 = ByteUtils.GetIntFromBytes(bytes, 14, 2, true);
            accl.Y3 = ByteUtils.GetIntFromBytes(bytes, 16, 2, true);
            accl.Z3 = ByteUtils.GetIntFromBytes(bytes, 18, 2, true);
            // Iterating over a copy lets a listener add or remove listeners inside its callback
            // without breaking the enumeration, which a live List would throw on.
            foreach (IShoeListener listener in listeners.ToArray())
            {
                listener.OnAccelerometerDataReceived(this, accl);
            }
        }

        /// <summary>
        /// Needs at least 15 bytes, the last read being the battery byte at offset 14, and skips
        /// decoding entirely when nobody listens. The layout is a 1-byte counter; 2-byte contact
        /// time and force at 1 and 3; single bytes for strike, pronation and activity at 5 to 7;
        /// and 2-byte cadence, speed and incline at 8, 10 and 12.
        /// </summary>
        private void ProcessSingleShoeData(byte[] bytes)
        {
            if(bytes == null || bytes.Length < 15 || listeners.Count == 0)
            {
                return;
            }
            ShoeSingleProcessedData shoe = new ShoeSingleProcessedData();
            shoe.Counter = ByteUtils.GetIntFromBytes(bytes, 0, 1, true);
            shoe.GroundContactTime = ByteUtils.GetIntFromBytes(bytes, 1, 2, true);
            shoe.ContactForce = ByteUtils.GetIntFromBytes(bytes, 3, 2, true);
            // The enum casts do not check range, so a byte with no named member still arrives as
            // that numeric enum value.
            shoe.FootStrike = (FootStrikePosition)ByteUtils.GetIntFromBytes(bytes, 5, 1, true);
            shoe.Pronation = (PronationValue)ByteUtils.GetIntFromBytes(bytes, 6, 1, true);
            shoe.Activity = (ActivityValue)ByteUtils.GetIntFromBytes(bytes, 7, 1, true);
            shoe.StepCadence = ByteUtils.GetIntFromBytes(bytes, 8, 2, true);
            shoe.Speed = ByteUtils.GetIntFromBytes(bytes, 10, 2, true);
            shoe.Incline = ByteUtils.GetIntFromBytes(bytes, 12, 2, true);
            shoe.BatteryPercentage = ByteUtils.GetIntFromBytes(bytes, 14, 1, true);
            foreach (IShoeListener listener in listeners.ToArray())
            {
                listener.OnSingleShoeDataReceived(this, shoe);
            }
        }

        /// <summary>
        /// Needs 16 bytes: a counter, then right and left 2-byte contact times and impact strengths
        /// at offsets 1 to 8, and right and left strike and pronation bytes at 9 to 12. A balance
        /// byte follows at 13, then battery bytes at 14 and 15, where left comes before right,
        /// unlike every other pair.
        /// </summary>
        private void ProcessPairedShoeDataPt1(byte[] bytes)
        {

            if (bytes == null || bytes.Length < 16 || listeners.Count == 0)
            {
                return;
            }
            ShoePairedShoePt1 shoe = new ShoePairedShoePt1();
            shoe.Counter = ByteUtils.GetIntFromBytes(bytes, 0, 1, true);
            shoe.RightFootContactTime = ByteUtils.GetIntFromBytes(bytes, 1, 2, true);
            shoe.LeftFootContactTime = ByteUtils.GetIntFromBytes(bytes, 3, 2, true);
            shoe.RightFootImpactStrength = ByteUtils.GetIntFromBytes(bytes, 5, 2, true);
            shoe.LeftFootImpactStrength = ByteUtils.GetIntFromBytes(bytes, 7, 2, true);
            shoe.RightFootStrike = (FootStrikePosition)ByteUtils.GetIntFromBytes(bytes, 9, 1, true);
            shoe.LeftFootStrike = (FootStrikePosition)ByteUtils.GetIntFromBytes(bytes, 10, 1, true);
            shoe.RightFootPronation = (PronationValue)ByteUtils.GetIntFromBytes(bytes, 11, 1, true);
            shoe.LeftFootPronation = (PronationValue)ByteUtils.GetIntFromBytes(bytes, 12, 1, true);
            shoe.LeftRightFootBalance = (FootBalance)ByteUtils.GetIntFromBytes(bytes, 13, 1, true);
            shoe.LeftBatteryPercent = ByteUtils.GetIntFromBytes(bytes, 14, 1, true);
            shoe.RightBatteryPercent = ByteUtils.GetIntFromBytes(bytes, 15, 1, true);
            foreach (IShoeListener listener in listeners.ToArray())
            {
                listener.OnPairedShoeDataReceived(this, shoe);
            }
        }

        /// <summary>
        /// Needs 14 bytes: a counter, a 4-byte forward distance at offset 1, 2-byte positive and
        /// negative climb at 5 and 7, an activity byte at 9, and 2-byte cadence and speed at 10 and
        /// 12. Both paired parts reach listeners through OnPairedShoeDataReceived, told apart by
        /// argument type.
        /// </summary>
        private void ProcessPairedShoeDataPt2(byte[] bytes)
        {

            if (bytes == null || bytes.Length < 14 || listeners.Count == 0)
            {
                return;
            }
            ShoePairedShoePt2 shoe = new ShoePairedShoePt2();
            shoe.Counter = ByteUtils.GetIntFromBytes(bytes, 0, 1, true);
            shoe.ForwardDistance = ByteUtils.GetIntFromBytes(bytes, 1, 4, true);
            shoe.PositiveClimbDistance = ByteUtils.GetIntFromBytes(bytes, 5, 2, true);
            shoe.NegativeClimbDistance = ByteUtils.GetIntFromBytes(bytes, 7, 2, true);
            shoe.Activity = (ActivityValue)ByteUtils.GetIntFromBytes(bytes, 9, 1, true);
            shoe.StepCadence = ByteUtils.GetIntFromBytes(bytes, 10, 2, true);
            shoe.Speed = ByteUtils.GetIntFromBytes(bytes, 12, 2, true);
            foreach (IShoeListener listener in listeners.ToArray())
            {
                listener.OnPairedShoeDataReceived(this, shoe);
            }
        }

    }

}
