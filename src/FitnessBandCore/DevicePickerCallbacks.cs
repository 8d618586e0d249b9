/*
 * Callback contract reporting the index of the device that was picked.
 */
namespace FitnessBandCore
{
    public interface DevicePickerCallbacks
    {
        void DevicePicked(int index);
    }
}
