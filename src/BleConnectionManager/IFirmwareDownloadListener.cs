/*
 * Receiver of FirmwareDownloader's results: the firmware list, a downloaded firmware (with its
 * metadata and, for a softdevice, its bootloader), or the error that stopped a download.
 */
namespace BleConnectionManager
{
    public interface IFirmwareDownloadListener
    {
        void OnFirmwareListRetrieved(FirmwareDownloader.VersionFile versionFile);
        void OnFirmwareFileDownloaded(FirmwareDownloader.File file, byte[] data, byte[] metaData, byte[] bootloaderData);
        void OnErrorDownloadingFile(string error);
    }
}
