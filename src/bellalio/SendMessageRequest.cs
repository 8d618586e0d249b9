/*
 * Posts a ConversationMessage as a JSON body to the send endpoint and forwards the
 * FenrevioResponse to an optional callback.
 */
using RestSharp;

namespace bellalio
{
    public class SendMessageRequest : FenrevioPostRequest
    {
        public SendMessageRequest(ConversationMessage message)
            : base("/conversation/send")
        {
            // RequestFormat is set before AddBody because RestSharp serializes the body with the
            // format in effect at that call.
            this.RequestFormat = DataFormat.Json;
            this.AddBody(message);
        }

        public void Execute(System.Action<FenrevioResponse> callback)
        {
            this.Execute<FenrevioResponse>((response) =>
            {
                if (null != callback)
                {
                    callback(response);
                }
            });
        }
    }
}
