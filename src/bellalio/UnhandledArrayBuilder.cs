/*
 * Consumes a JSON array the caller does not model and leaves the reader on its closing EndArray,
 * so the caller's next Read moves past it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace bellalio
{
    public class UnhandledArrayBuilder : JsonListBuilder<object>
    {
        public UnhandledArrayBuilder()
        {
        }

        /// <summary>
        /// Skips over the array, walking into nested arrays.
        /// </summary>
        /// <returns>Always null.</returns>
        /// <param name="reader">Reader.</param>
        public override List<object> Build(JsonTextReader reader)
        {
            if (!reader.Read ()) {
                return null;
            }
            while (reader.TokenType != JsonToken.EndArray) {
                if (reader.TokenType == JsonToken.StartArray) {
                    // Recursing lets a nested array consume its own EndArray, which would
                    // otherwise end this loop early.
                    new UnhandledArrayBuilder ().Build (reader);
                }
                if (!reader.Read ()) {
                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// Empty because Build is overridden and never calls it.
        /// </summary>
        protected override void HandleListItem(List<object> obj, JsonTextReader reader)
        {
        }
    }
}
