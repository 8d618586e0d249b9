using System;
using Newtonsoft.Json;

namespace bellalio
{
    public class UnhandledObjectBuilder : JsonBuilder<object>
    {
        public UnhandledObjectBuilder()
        {
        }

        /// <summary>
        /// Skips the property value, walking into nested objects.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="reader">Reader.</param>
        protected override void HandleProperty(object obj, JsonTextReader reader)
        {
            reader.Read ();
            if (reader.TokenType == JsonToken.StartObject) {
                new UnhandledObjectBuilder ().Build (reader);
            } else if (reader.TokenType == JsonToken.StartArray) {
                reader.Skip ();
            }
        }
    }
}
