/*
 * Receiver of a BleConnection's link events: connected, ready to exchange data, disconnected, or
 * the connection attempt failed.
 */
namespace BleConnectionManager
{
    public interface DeviceConnectionCallback
    {
        void OnDeviceConnected(BleDevice device);
        void OnDeviceReadyToCommunicate(BleDevice device);
        void OnDeviceDisconnected(BleDevice device);
        void OnConnectionFailed(ErrorCode errorCode, string errorMessage);
    }
}
