/*
 * Receiver of PulseOnStatusMonitor's reports while a band in PulseOn mode ("PDU") installs the
 * heart-rate sensor's firmware.
 */
namespace BleConnectionManager
{
    public interface IPulseOnStatusListener
    {
        void OnPulseOnComplete();
        void OnPulseOnProgress(int percent);
        void OnPulseOnError(PulseOnError errorType);
    }
}
