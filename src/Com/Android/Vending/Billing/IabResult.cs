// The outcome of an IabHelper operation: the billing service's response code (or one of
// IabHelper's own, below zero) and a message. Used by IabHelper and InAppPurchaseScreen.
using System;

namespace FitnessBandAndroid
{
    public class IabResult
    {
        public IabResult (int response, string message)
        {
            Response = response;
            Message = message;
        }

        public int Response { get; private set; }
        public string Message { get; private set; }
        public bool IsSuccess { get { return Response == IabHelper.BILLING_RESPONSE_RESULT_OK; } }
        public bool IsFailure { get { return !IsSuccess; } }

        public override string ToString ()
        {
            return "IabResult: " + Message + " (response: " + Response + ")";
        }
    }
}
