using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace bellalio
{
    public abstract class JsonListBuilder<T> where T : class, new()
    {
        /// <summary>
        /// Method must be implemented by objects extending this class to handle the inner object deserializing.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="reader">Reader.</param>
        protected abstract void HandleListItem(List<T> obj, JsonTextReader reader);

        /// <summary>
        /// Called by objects extending this class, used to return a different token type if necessary.
        /// objects.
        /// 
        /// </summary>
        /// <returns>The token type to handle.</returns>
        protected virtual JsonToken GetTokenTypeToHandle() {
            return JsonToken.StartObject;
        }

        /// <summary>
        /// This is going to parse token values into a model object.
        /// 
        /// Must be implemented to handle deserializing the list into a valid List object. 
        /// </summary>
        /// <returns>The build.</returns>
        /// <param name="reader">Reader.</param>
        public virtual List<T> Build(JsonTextReader reader)
        {
            var list = new List<T> ();
            if (reader.TokenType == JsonToken.StartArray) {
                reader.Read ();
                while (reader.TokenType != JsonToken.EndArray) {
                    if(reader.TokenType == GetTokenTypeToHandle()) {
                        HandleListItem (list, reader);
                    }
                    reader.Read ();
                }
            }else if(reader.TokenType == GetTokenTypeToHandle()) {
                HandleListItem (list, reader);
            }

            return list;
        }
    }
}
