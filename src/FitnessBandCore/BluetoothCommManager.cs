/*
 * Contract for sending raw bytes to the band and reporting a finished communication.
 */
namespace FitnessBandCore
{
    public interface BluetoothCommManager
    {
        bool SendBytesToFitnessBand(byte[] bytes);
        void FinishedCommunication(BluetoothCommunication communication);
    }
}
