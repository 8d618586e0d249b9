/*
 * Body for creating a conversation, holding the access token, message text and participant list;
 * message and participants start empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace bellalio
{
    public class NewConversationMessage
    {

		public NewConversationMessage(string accessToken)
		{
			access_token = accessToken;
			message = String.Empty;
            
			participants = new List<string>();
		}
		public string access_token { get; set; }

		public string message { get; set; }

		public List<string> participants { get; set; }


    }
}
