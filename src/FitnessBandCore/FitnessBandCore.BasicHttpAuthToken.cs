/*
 * Builds the HTTP Basic credential used for app-level calls from the client id and secret.
 */
using System;
using System.Text;

namespace FitnessBandCore {
  public class BasicHttpAuthToken {

    public static readonly String CLIENT_ID = "YOUR_CLIENT_ID";
    public static readonly String CLIENT_SECRET = "YOUR_CLIENT_SECRET";

    public BasicHttpAuthToken() {
    }

    /// <summary>
    /// Joins id and secret with a colon, encodes the text as UTF-8, then as Base64; id "a" and
    /// secret "b" give "YTpi".
    /// </summary>
    public static string GetBasicAuthToken() {
      string clientKey = CLIENT_ID + ":" + CLIENT_SECRET;

      var plainTextBytes = Encoding.UTF8.GetBytes(clientKey);
      clientKey = Convert.ToBase64String(plainTextBytes);
      return clientKey;
    }
  }
}
