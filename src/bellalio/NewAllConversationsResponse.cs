/*
 * Models the reply that lists conversations. items holds one entry per conversation with its id,
 * update marker, participant strings and comments. Each comment carries an id, the author's
 * user_id and name, the text and a numeric time. Every property skips null JSON values.
 */
using System.Collections.Generic;

namespace bellalio
{
	public class NewAllConversationsResponse :BaseResponse
	{
		public NewAllConversationsResponse ()
		{
		}
        [Newtonsoft.Json.JsonProperty("items", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<NewConversationResponse> items {get;set;}


        public class NewConversationResponse
        {
            public NewConversationResponse()
            {
            }

            [Newtonsoft.Json.JsonProperty("id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string id { get; set; }

            /// <summary>
            /// Kept as a string; it is not parsed into a date here.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("updated", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public string updated { get; set; }

            [Newtonsoft.Json.JsonProperty("participants", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public List<string> participants { get; set; }

            /// <summary>
            /// Uses the nested Comment type declared just below.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("comments", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public List<Comment> comments { get; set; }

            public class Comment
            {
                public Comment()
                {
                }

                [Newtonsoft.Json.JsonProperty("id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
                public string id { get; set; }

                [Newtonsoft.Json.JsonProperty("user_id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
                public string user_id { get; set; }

                [Newtonsoft.Json.JsonProperty("name", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
                public string name { get; set; }

                [Newtonsoft.Json.JsonProperty("text", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
                public string text { get; set; }

                /// <summary>
                /// A non-nullable long, so a null or missing time leaves 0, because null values are
                /// ignored rather than assigned.
                /// </summary>
                [Newtonsoft.Json.JsonProperty("time", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
                public long time { get; set; }
            }

        }


	}
}
