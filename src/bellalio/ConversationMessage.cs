/*
 * Message payload whose constructor sets an empty body and an empty recipient list, so neither
 * serializes as null before the caller fills it.
 */
using System.Collections.Generic;

namespace bellalio
{
	public class ConversationMessage
	{
		public ConversationMessage (string accessToken)
		{
			access_token = accessToken;
			body = string.Empty;
			recipients = new List<string> ();
		}

		public string access_token { get; set;}
		public string body { get; set; }
		public List <string> recipients { get; set; }
	}
}
