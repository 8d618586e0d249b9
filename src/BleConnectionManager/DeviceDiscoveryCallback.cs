/*
 * Receiver of BleScanner's results: each device that passes the white lists, then the end of the
 * scan.
 */
namespace BleConnectionManager
{
    public interface DeviceDiscoveryCallback
    {
        void onDeviceDiscovered(BleDevice device);
        void onScanEnded();
    }
}
