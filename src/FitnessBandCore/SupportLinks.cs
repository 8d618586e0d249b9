/*
 * Picks the support web address for the current band type and fetches a JSON file that maps band
 * families to support video URLs, returning the one for the current band.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace FitnessBandCore
{
    /// <summary>
    /// Filled from the downloaded JSON by property name; a field absent from the file stays null.
    /// </summary>
    public class SupportVideoFile
    {
        public string vueUrl { get; set; }
        public string linkUrl{ get; set; }
        public string activeUrl{ get; set; }
        public string actUrl{ get; set; }
        public string classicUrl{ get; set; }
    }

  public static class SupportLinks
  {

    /// <summary>
    /// The checks run in order (Vue, Link, Act, Classic, Duo, Axis) and the first match wins; when
    /// none matches, the initial default category is returned.
    /// </summary>
    public static string SupportUrl {
      get {
        string supportUrl = "https://support.example/hc/en-us/categories/200127570";
        if (FitnessBandService.IsFenrevioVue ())
          supportUrl = "https://support.example/hc/en-us/categories/200341254";
        else if (FitnessBandService.IsFenrevioLink ())
          supportUrl = "https://support.example/hc/en-us/categories/200341274";
        else if (FitnessBandService.IsFenrevioAct ())
          supportUrl = "https://support.example/hc/en-us/categories/200209870";
        else if (FitnessBandService.IsFenrevioClassic() )
          supportUrl = "https://support.example/hc/en-us/categories/200832198";
        else if (FitnessBandService.IsFenrevioDuo() )
          supportUrl = "https://support.example/hc/en-us/categories/202590848";
        else if (FitnessBandService.IsFenrevioAxis() )
          supportUrl = "https://support.example/hc/en-us/articles/225599908";

        return supportUrl;
      }
    }

    /// <summary>
    /// Downloads and parses the file on every call. Network or JSON exceptions surface through the
    /// returned Task. Only Vue, Link, Act and Classic have their own field; every other band,
    /// including Duo and Axis, gets activeUrl.
    /// </summary>
    public async static Task<string> GetSupportVideoUrl(){

      string downloadedFile;
      // The client is disposed once the download completes, before the text is parsed.
      using (BleConnectionManager.DownloaderWebClient client = new BleConnectionManager.DownloaderWebClient ()) {
        var uri = new Uri ("http://downloads.example/track/device_support_video_urls.json");
        client.Encoding = Encoding.UTF8;

        downloadedFile =  await client.DownloadStringTaskAsync (uri); 
      }

      SupportVideoFile supportVideoUrlFile = JsonConvert.DeserializeObject<SupportVideoFile>(downloadedFile);

      string supportVideoUrl = null;
      if (FitnessBandService.IsFenrevioVue ())
        supportVideoUrl = supportVideoUrlFile.vueUrl;
      else if (FitnessBandService.IsFenrevioLink ())
        supportVideoUrl = supportVideoUrlFile.linkUrl;
      else if (FitnessBandService.IsFenrevioAct ())
        supportVideoUrl = supportVideoUrlFile.actUrl;
      else if (FitnessBandService.IsFenrevioClassic ())
        supportVideoUrl = supportVideoUrlFile.classicUrl;
      else
        supportVideoUrl = supportVideoUrlFile.activeUrl;

      return supportVideoUrl;
    }

  }
}
