/*
 * Receiver of the raw bytes a device notifies or a characteristic read returns, with the UUID of
 * the characteristic they came from.
 */
namespace BleConnectionManager
{
    public interface DeviceReadCallback
    {
        void OnBytesReceivedFromDevice(BleConnection connection, byte[] bytes, string characteristicUuid);
    }
}
