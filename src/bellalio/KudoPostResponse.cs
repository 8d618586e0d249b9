/*
 * Models a kudos reply: the item's id and model name, plus the users listed as strings. Null JSON
 * values are skipped, which leaves a property null.
 */
using System.Collections.Generic;

namespace bellalio
{
    public class KudoPostResponse
    {
        public KudoPostResponse()
        {
        }

        [Newtonsoft.Json.JsonProperty("related_id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string related_id { get; set; }

        [Newtonsoft.Json.JsonProperty("related_model", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string related_model { get; set; }

        [Newtonsoft.Json.JsonProperty("users", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<string> users { get; set; }
    }
}
