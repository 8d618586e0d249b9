/*
 * Produces the signed query string for a FatSecret barcode lookup. It builds the full URL with the
 * barcode, method and format, then has OAuthBase sign it with HMAC-SHA1 using a fresh nonce and
 * timestamp. It returns the normalized parameters with oauth_signature appended, and
 * IDByBarcodeRequest puts the path in front of that string.
 */
using System;

namespace bellalio
{
    public class FatSecretAPI : OAuthBase
    {
        public FatSecretAPI() 
        {
        }

        public String urlParametersForBarcode(String barcode) {
            String consumerKey = "YOUR_FATSECRET_CONSUMER_KEY";
            String consumerSecret = "YOUR_FATSECRET_CONSUMER_SECRET";

            String requestUrl = "http://platform.fatsecret.com/rest/server.api?";            
            String httpMethod = "GET";

            // Setup required OAuth values
            string _nonce = GenerateNonce();
            // A new nonce and timestamp are made on every call, so two calls for the same barcode
            // return different strings.
            string _timeStamp = GenerateTimeStamp();

            // Build the URL needed including all paramaters and the signature
            var url = new Uri(requestUrl + "barcode=" + barcode + "&method=food.find_id_for_barcode&format=json");

            string normalizedUrl;
            string normalizedRequestParameters;
            string signature = GenerateSignature(
                    url, consumerKey, consumerSecret,
                    "YOUR_FATSECRET_TOKEN", "YOUR_FATSECRET_TOKEN_SECRET",
                    httpMethod, _timeStamp, _nonce, SignatureTypes.HMACSHA1,
                    out normalizedUrl, out normalizedRequestParameters);

            // Only the normalized parameters are returned; normalizedUrl is discarded because the
            // caller supplies the path itself.
            String str = normalizedRequestParameters + "&oauth_signature=" + signature;
            return str; 
        }
    }
}
