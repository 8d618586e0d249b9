/*
 * The link to a classic ("National") band: its data-transfer service 0x1500 takes the app's
 * 20-byte command packets on the command characteristic (0x1530) and notifies the band's packets
 * on the transfers characteristic (0x1520). The connection is ready once those notifications are
 * on; what arrives goes to the receive listeners (the band service) as raw bytes.
 */
using Android.Bluetooth;

namespace BleConnectionManager
{
    public class BleConnectionNational : BleConnection
    {
        public const string SRVC_DATA_TRANSFERS = "00001500-0000-1000-8000-00805f9b34fb";
        public const string CHAR_COMMAND = "00001530-0000-1000-8000-00805f9b34fb";
        public const string CHAR_TRANSFERS = "00001520-0000-1000-8000-00805f9b34fb";

        private BluetoothGattCharacteristic commandCharacteristic;
        private BluetoothGattCharacteristic transfersCharacteristic;

        public BleConnectionNational(BleDevice bleDevice, DeviceConnectionCallback callbacks, BleLogger logger)
            : base(bleDevice, callbacks, logger)
        {
        }

        protected override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            base.OnServicesDiscovered(gatt, status);
            BluetoothGattService service = gatt.GetService(Java.Util.UUID.FromString(SRVC_DATA_TRANSFERS));
            if (status != GattStatus.Success || service == null)
            {
                LogError(ErrorCode.GattError);
                return;
            }
            commandCharacteristic = service.GetCharacteristic(Java.Util.UUID.FromString(CHAR_COMMAND));
            transfersCharacteristic = service.GetCharacteristic(Java.Util.UUID.FromString(CHAR_TRANSFERS));
            TurnOnNotificationsForCharacteristic(transfersCharacteristic);
        }

        protected override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            base.OnDescriptorWrite(gatt, descriptor, status);
            if (descriptor.Characteristic.Uuid.Equals(transfersCharacteristic.Uuid))
            {
                if (status == GattStatus.Success)
                    OnDeviceReadyToCommunicate();
                else
                    LogError(ErrorCode.GattError);
            }
        }

        public override bool SendBytesToDevice(byte[] bytes)
        {
            return SendBytesToDevice(bytes, commandCharacteristic);
        }
    }
}
