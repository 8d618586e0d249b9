/*
 * Callback contract signalled, with no arguments, when a device is discovered.
 */
namespace FitnessBandCore
{
    public interface DeviceDiscoveryListener
    {
        void DeviceDiscovered();
    }
}
