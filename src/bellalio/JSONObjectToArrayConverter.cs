/*
 * Two Newtonsoft converters that accept JSON shaped either as an array or as a single value. Each
 * first tries to load an array and, when the token is not one, falls back on the single form.
 * ObjectToArrayConverter wraps one object in a one-element list, while the string converter
 * returns the array's first string or the scalar's text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;

namespace bellalio
{
    /// <summary>
    /// JsonSerializerSettings settings = new JsonSerializerSettings
    /// settings.Converters.Add (new ObjectToArrayConverter<UserRuleSet> ());
    /// settings.Converters.Add (new ObjectToArrayConverter<Activity> ());
    /// RootObject obj = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(jsonString, settings);
    /// </summary>

    public class ObjectToArrayConverter<T> : CustomCreationConverter<List<T>> where T : new()
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            List<T> result = new List<T>();
            // try cast this guy as an array 
            // if failed, cast him as an object
            // that conforms to T
            // you could load up error messages, etc
            try
            {
                // JArray.Load throws JsonReaderException when the current token is not an array
                // start, which sends control to the single-object branch below.
                var array = JArray.Load (reader);

                serializer.Populate (array.CreateReader (), result);

                return result;
            }
            catch(JsonReaderException)
            {
                var obj = JObject.Load (reader);

                // T's parameterless constructor, required by the new() constraint, supplies the
                // instance that Populate fills from the object's properties.
                var newInstance = new T ();

                serializer.Populate(obj.CreateReader (), newInstance);

                result.Add (newInstance);

                return result;
            }
        }

        public override List<T> Create(Type objectType)
        {
            return new List<T>();

        }
    }


    public class EnsureItsADangStringForRealsConverter : CustomCreationConverter<List<string>>
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                var result = new List<string> ();
                var array = JArray.Load (reader);

                serializer.Populate (array.CreateReader (), result);

                // For ["a","b"] this returns "a", and an empty array gives null. The value
                // returned is a string, not the List<string> that Create builds.
                return result.FirstOrDefault ();
            }
            catch(JsonReaderException)
            {
                // A scalar token's value is turned into text, so the number 5 becomes "5"; a null
                // token reaches the final return null.
                if (reader.Value != null) {
                    return reader.Value.ToString ();
                }
            }

            return null;
        }

        public override List<string> Create(Type objectType)
        {
            return new List<string>();
        }
    }
}
