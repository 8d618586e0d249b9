using System;
using Newtonsoft.Json;

namespace bellalio
{
    public abstract class JsonBuilder<T> where T : class, new()
    {
        /// <summary>
        /// This method should handle each property.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="reader">Reader.</param>
        protected abstract void HandleProperty(T obj, JsonTextReader reader);

        /// <summary>
        /// This is going to parse token values into a model object.
        /// </summary>
        /// <returns>The build.</returns>
        /// <param name="reader">Reader.</param>
        public virtual T Build(JsonTextReader reader)
        {
            if (reader.TokenType == JsonToken.Null) {
                return null;
            }
            reader.Read();
            T obj = new T ();

            while (reader.TokenType != JsonToken.EndObject && reader.TokenType != JsonToken.None) {
                if (reader.TokenType == JsonToken.PropertyName) {
                    HandleProperty (obj, reader);
                }
                reader.Read ();
            }

            return obj;
        }

        /// <summary>
        /// Handles the verbose property nested within the property provided.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public virtual void HandleUnusedProperty(JsonTextReader reader)
        {
            if (reader.TokenType == JsonToken.StartObject) {
                new UnhandledObjectBuilder().Build (reader);
            } else if (reader.TokenType == JsonToken.StartArray) {
                new UnhandledArrayBuilder ().Build (reader);
            }
        }

        /// <summary>
        /// Utility method to parse various reader types to an integer.
        /// </summary>
        /// <returns>The int.</returns>
        /// <param name="reader">Reader.</param>
        public int AsInt(JsonTextReader reader) {
            if(reader.TokenType == JsonToken.Integer) {
                return (int)(Int64)reader.Value;
            } else if(reader.TokenType == JsonToken.Float) {
                return (int)(Double)reader.Value;
            } else if(reader.TokenType == JsonToken.String) {
                int i = 0;
                int.TryParse((String)reader.Value, out i);
                return i;
            }
            return reader.Value == null ? 0 : (int)reader.Value;
        }

        /// <summary>
        /// Utility method to parse various reader types to a long.
        /// </summary>
        /// <returns>The long.</returns>
        /// <param name="reader">Reader.</param>
        public long AsLong(JsonTextReader reader) {
            if (reader.TokenType == JsonToken.Integer) {
                return (long)reader.Value;
            } else if(reader.TokenType == JsonToken.Float) {
                return (long)(Double)reader.Value;
            } else if (reader.TokenType == JsonToken.String) {
                long i = 0;
                long.TryParse ((String)reader.Value, out i);
                return i;
            }

            return reader.Value == null ? 0L : (long)reader.Value;
        }

        /// <summary>
        /// Utility method to parse various reader types to a double.
        /// </summary>
        /// <returns>The double.</returns>
        /// <param name="reader">Reader.</param>
        public double AsDouble(JsonTextReader reader) {
            if (reader.TokenType == JsonToken.Integer || reader.TokenType == JsonToken.Float) {
                return Convert.ToDouble(reader.Value);
            } else if (reader.TokenType == JsonToken.String) {
                double d = 0.0D;
                double.TryParse ((String)reader.Value, out d);
                return d;
            }
            return (double)reader.Value;
        }

        /// <summary>
        /// Utility method to parse various reader types to a string.
        /// </summary>
        /// <returns>The string.</returns>
        /// <param name="reader">Reader.</param>
        public string AsString(JsonTextReader reader) {
            if(reader.TokenType == JsonToken.String) {
                return (String)reader.Value;
            } else if (reader.TokenType == JsonToken.Date) {
                return ((DateTime)reader.Value).ToString ();
            } else if(reader.TokenType == JsonToken.StartArray) {
                //At times .NET REST parsing will
                //incorrectly parse an empty string to be an empty array.
                //We will look for the reader's first value and
                //clear up the rest of the array we don't need.
                reader.Read ();
                String str = (String)reader.Value;
                while(reader.TokenType != JsonToken.EndArray) {
                    reader.Read ();
                }

                return str;
            } else if(reader.TokenType == JsonToken.Integer || reader.TokenType == JsonToken.Float) {
                return reader.Value.ToString ();
            } else if(reader.TokenType == JsonToken.Null) {
                return String.Empty;
            }
            return (String)reader.Value;
        }
    }
}
