/*
 * Callback pair reporting a downloaded store version or an error.
 */
namespace FitnessBandCore
{
	public interface IAppVersionDownloadListener
	{
		void OnAppVersionDownloaded(AppVersionDownloader.StoreVersion storeVersion);
		void OnErrorDownloadingVersion(string error);
	}
}
