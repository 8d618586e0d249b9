/*
 * Fetches a JSON list of available firmware builds from a configurable server and downloads a
 * chosen build's files, reporting each outcome to an IFirmwareDownloadListener. GetFirmwareList
 * deserializes the list into a VersionFile of File entries. DownloadFile chains asynchronous
 * downloads: first the main file, then its metadata file, then the bootloader file for
 * softdevice-and-bootloader entries that have a bootloader url. Each step starts from the previous
 * step's completion handler. Results are kept in instance fields between steps, and the listener
 * receives them together at the end, or an error message at the first step that fails.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace BleConnectionManager
{
    /*
     * Class that gets a json String from the firmware server
     * This string is converted into a list of uploadable files and their urls
     * 
     * The files could be application, which contain metadata (application can be zipped with its bootloader, therefore this class will also require a bootloader downloaded)
     * 
     * All json success/failures will be sent to the listener
     */
    public class FirmwareDownloader
    {
        public const string SOFTDEVICE_AND_BOOTLOADER = "softdeviceandbootloader";
        public const string APPLICATION = "application";

        /// <summary>
        /// Target type for the version list JSON. Json.NET fills these fields by property name, and
        /// any field absent from the JSON stays null.
        /// </summary>
        public class VersionFile
        {
            public List<File> vueFiles;
            public List<File> linkFIles;
            public File vueLatest;
            public File linkLatest;
            public File classicLatest;
            public File axisLatest;
            public File duoLatestRound;
            public File duoLatestSquare;
            public File ridgeLatest;
			public File executiveLatest;
            public File axisPulseOnLatest;
            public File testVueLatest;
            public File testLinkLatest;
            public File testClassicLatest;
            public File testAxisLatest;
            public File testDuoLatestRound;
            public File testDuoLatestSquare;
            public File testRidgeLatest;
			public File testExecutiveLatest;
            public File testAxisPulseOnLatest;
        }

        /*
         * name/version: e.g. Vue_v1.8.6 
         * type: application or softdeviceandbootloader
         * metadataUrl: url of the application.metadata file
         *
         * bootloaderUrl: if populated, must be downloaded and also added to firmware update with the regular url files
         */
        public class File
        {
            public string url;
            public string name;
            public string version;
            /// <summary>
            /// IsFileSoftDeviceAndBootloader compares this against SOFTDEVICE_AND_BOOTLOADER, and
            /// the result decides whether the bootloader step runs.
            /// </summary>
            public string type;
            public string metadataUrl;
            public string bootloaderUrl;
            public string model;
            public string build;
            public string time;
            public string partNumber;

        }

        /// <summary>
        /// Results of a DownloadFile chain. Each step writes its own field and the final listener
        /// call reads them, so every chain started on this instance shares these fields.
        /// </summary>
        private byte[] data;
        private byte[] metaData;
        private byte[] bootloaderData;

        public FirmwareDownloader()
        {
            
        }

        public void GetFirmwareList(IFirmwareDownloadListener listener)
        {
            DownloaderWebClient client = new DownloaderWebClient();
            // NoCacheNoStore makes each call fetch the list from the server instead of reusing a
            // cached copy.
            client.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);

            client.DownloadStringCompleted += (s, e) =>
                {
                    if (e.Error != null)
                    {
                        // A network failure is reported as a successful retrieval of an empty
                        // VersionFile whose fields are all null, not through
                        // OnErrorDownloadingFile.
                        listener.OnFirmwareListRetrieved(new VersionFile());
                        return;
                    }

                    try
                    {
                        string json = e.Result;

                        VersionFile versionFile = JsonConvert.DeserializeObject<VersionFile>(json);
                        listener.OnFirmwareListRetrieved(versionFile);
                    }
                    catch (Exception)
                    {
                        // Reached when reading the result or deserializing throws. It is also
                        // reached when the listener's own OnFirmwareListRetrieved throws, because
                        // that call sits inside the try.
                        listener.OnErrorDownloadingFile("Could not retrieve firmware list.");
                    }
                };

            // The preference value, or the default when the preference is null, is joined to the
            // relative path with no separator, so it must end with a slash.
            Uri uri = new Uri((bellalio.CrossPrefs.getString("firmware:baseUrl") ?? "https://firmware.example/") + "wearable/versions.json");

            // Specify that the response string is UTF8 encoded. 
            client.Encoding = Encoding.UTF8;
            // Returns immediately, and the handler attached above runs when the download finishes.
            client.DownloadStringAsync(uri);
        }
            
        public void DownloadFile(File file, IFirmwareDownloadListener listener)
        {
            DownloaderWebClient client = new DownloaderWebClient(25000);

            client.DownloadDataCompleted += (s, e) =>
                {
                    if (e.Error != null)
                    {
                        listener.OnErrorDownloadingFile("Could not download application file.");
                        return;
                    }

                    // Stored before the metadata step starts, because the final listener call in a
                    // later step needs it.
                    data = e.Result;
                    DownloadMetaFile(file, listener);
                };

            // new Uri throws synchronously on a null or malformed url, so that failure reaches the
            // caller rather than the listener.
            client.DownloadDataAsync(new Uri(file.url));
        }

        private void DownloadMetaFile(File file, IFirmwareDownloadListener listener)
        {
            DownloaderWebClient client = new DownloaderWebClient();

            client.DownloadDataCompleted += (s, e) =>
                {
                    if (e.Error != null)
                    {
                        listener.OnErrorDownloadingFile("Could not download metadata file.");
                        return;
                    }

                    metaData = e.Result;

                    // if we have a bootloader, download that else send success
                    if (!string.IsNullOrEmpty(file.bootloaderUrl) && IsFileSoftDeviceAndBootloader(file))
                    {
                        DownloadBootloaderFile(file, listener);
                    }
                    else
                    {
                        // null is passed in place of bootloader bytes here, so listeners must
                        // accept a null fourth argument.
                        listener.OnFirmwareFileDownloaded(file, data, metaData, null);
                    }
                };

            client.DownloadDataAsync(new Uri(file.metadataUrl));
        }

        private void DownloadBootloaderFile(File file, IFirmwareDownloadListener listener)
        {
            DownloaderWebClient client = new DownloaderWebClient();

            client.DownloadDataCompleted += (s, e) =>
                {
                    if (e.Error != null)
                    {
                        listener.OnErrorDownloadingFile("Could not download bootloader file.");
                        return;
                    }

                    bootloaderData = e.Result;

                    listener.OnFirmwareFileDownloaded(file, data, metaData, bootloaderData);
                };

            client.DownloadDataAsync(new Uri(file.bootloaderUrl));
        }

        public static bool IsFileSoftDeviceAndBootloader(File file)
        {
            // Exact, case-sensitive string comparison; a null type gives false.
            return file.type == SOFTDEVICE_AND_BOOTLOADER;
        }
    }
}
