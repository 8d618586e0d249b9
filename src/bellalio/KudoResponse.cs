/*
 * Models a kudos lookup reply on top of the BaseResponse fields: its own id, the related item's id
 * and model name, and the users as strings. Null JSON values are skipped.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace bellalio
{
    public class KudoResponse : BaseResponse
    {
        public KudoResponse()
        {
        }

        [Newtonsoft.Json.JsonProperty("id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string id { get; set; }

        [Newtonsoft.Json.JsonProperty("related_id", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string related_id { get; set; }

        [Newtonsoft.Json.JsonProperty("related_model", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string related_model { get; set; }

        [Newtonsoft.Json.JsonProperty("users", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<string> users { get; set; }
    }
}
