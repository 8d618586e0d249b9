/*
 * Fetches the latest app version record as JSON over HTTP and passes it to a listener
 * asynchronously. GetLatestAppVersion attaches the completion handler before starting the
 * download, so the listener is called later, when the download finishes, rather than from the call
 * itself.
 */
using BleConnectionManager;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Cache;
using System.Text;
using bellalio;

namespace FitnessBandCore
{	public class AppVersionDownloader 
	{
        public AppVersionDownloader()
        {            
        }

        public void GetLatestAppVersion(IAppVersionDownloadListener listener)
        {
            var wc = new DownloaderWebClient();
            // Caching is turned off so each call asks the server again instead of reusing an
            // earlier response.
            wc.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            wc.DownloadStringCompleted += delegate(object s, DownloadStringCompletedEventArgs e)
            {
                // A transport error still goes to OnAppVersionDownloaded, with an empty
                // StoreVersion whose fields are null; only a failure reading or parsing the body
                // reaches OnErrorDownloadingVersion.
                if (e.Error != null)
                {                    
                    listener.OnAppVersionDownloaded(new StoreVersion());
                    return;
                }

                try
                {
                    var x = e.Result; 
                    StoreVersion version = JsonConvert.DeserializeObject<StoreVersion>(x);
                    listener.OnAppVersionDownloaded(version);
                }
                catch (Exception)
                {                    
                    listener.OnErrorDownloadingVersion("Could not retrieve app version.");
                }
            };

            // The path is appended directly, so a configured base URL must end with a slash.
            Uri uri = new Uri((CrossPrefs.getString("firmware:baseUrl") ?? "https://versions.example/") + "wearable/latest_app_versions.json");

            wc.Encoding = Encoding.UTF8;
            wc.DownloadStringAsync(uri);
        }

        public class StoreVersion
        {
            public string track;
            public string core;
        }
    }
}
