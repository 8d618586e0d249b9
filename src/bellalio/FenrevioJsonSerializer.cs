/*
 * The JSON serializer that BaseRestRequest hands to every request, and the deserializer that
 * FenrevioRestClient reads JSON replies with: both go through Newtonsoft, so the
 * [JsonProperty] names and [JsonConverter]s of the request and response classes apply.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using RestSharp.Serializers;

namespace bellalio
{
	public class FenrevioJsonSerializer : ISerializer, IDeserializer
	{
		private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			NullValueHandling = NullValueHandling.Ignore,
			MissingMemberHandling = MissingMemberHandling.Ignore
		};

		public FenrevioJsonSerializer ()
		{
			ContentType = "application/json";
		}

		public string ContentType { get; set; }

		public string Serialize (object obj)
		{
			return JsonConvert.SerializeObject (obj, Settings);
		}

		public T Deserialize<T> (IRestResponse response)
		{
			return JsonConvert.DeserializeObject<T> (response.Content, Settings);
		}
	}
}
