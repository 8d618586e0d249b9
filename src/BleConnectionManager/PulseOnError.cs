/*
 * Why PulseOnStatusMonitor gave up: the band in PulseOn mode could not be reached, or it reported
 * an error.
 */
namespace BleConnectionManager
{
    public enum PulseOnError
    {
        FailedToConnect,
        ErrorReceived
    }
}
