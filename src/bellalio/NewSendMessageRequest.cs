/*
 * Sends a NewConversationMessage as a JSON POST to create a conversation; the access token travels
 * inside the message body.
 */
using System;
using RestSharp;
using Android.Util;

namespace bellalio
{
	public class NewSendMessageRequest : FenrevioPostRequest
	{
		public NewSendMessageRequest(NewConversationMessage message) : base("/v1/conversations")
		{
			// Set before AddBody, which serializes with the current RequestFormat.
			RequestFormat = DataFormat.Json;


            AddBody(message);


		}

		public void Execute(Action<NewConversationResponse> callback)
        {
			Execute<NewConversationResponse> (delegate(NewConversationResponse response) {

                if(callback != null){
					callback (response);
				}

            });

		}
	}

}
