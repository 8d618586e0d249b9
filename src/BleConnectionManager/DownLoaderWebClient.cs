/*
 * WebClient subclass that sets a timeout, 15 seconds unless given, on every WebRequest it creates.
 */
using System;
using System.Net;

namespace BleConnectionManager
{
    public class DownloaderWebClient : WebClient
    {
        int TimeoutInMillis;
        public DownloaderWebClient() : this(15 * 1000){ }
        public DownloaderWebClient(int timeoutInMillis)
        {
            TimeoutInMillis = timeoutInMillis;
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest webRequest = base.GetWebRequest(uri);
            // Applies to each request the client makes, since WebClient builds its requests
            // through this override.
            webRequest.Timeout = TimeoutInMillis;
            
            return webRequest;
        }
    }
}
