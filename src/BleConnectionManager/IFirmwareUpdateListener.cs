/*
 * Receiver of FirmwareUploader's progress: the steps of the DFU upload, the share transferred
 * (0 to 1) and the errors.
 */
namespace BleConnectionManager
{
    public interface IFirmwareUpdateListener
    {
        void OnUpdateEvent(FirmwareUploader.UpdateEvent updateEvent);
        void OnUploadProgress(float progress);
        void OnError(FirmwareUploader.UpdateError updateError);
    }
}
