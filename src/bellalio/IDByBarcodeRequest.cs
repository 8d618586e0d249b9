/*
 * Looks up the FatSecret food id for a barcode. The constructor builds the signed query with
 * FatSecretAPI and appends it to the server.api path. The request is then sent as a GET to
 * FatSecret, and Execute yields an IDByBarcodeResponse.
 */
using RestSharp;
using System;

namespace bellalio
{
    public class IDByBarcodeRequest : FatSecretGetRequest
    {
        public IDByBarcodeRequest(string barcode) : base("/rest/server.api?" + new FatSecretAPI().urlParametersForBarcode(barcode))
        {
            if (String.IsNullOrEmpty(barcode))
            {
                throw new ArgumentException("parameters cannot be null " + GetType().Name);
            }
        }

        public void Execute(Action<IDByBarcodeResponse> callback)
        {
            this.Execute<IDByBarcodeResponse>((response) =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }
    }
}
