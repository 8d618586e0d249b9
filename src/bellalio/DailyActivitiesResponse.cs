/*
 * Holds the parsed daily activity reply as one list of Item records per category, where an Item
 * may point to a Related food log entry. The constructor starts every list empty, so a category
 * the parser never sets reads as an empty list rather than null. CreateResponseManuallyFromStream
 * is the stream path that DailyActivitiesRequest.ExecuteAsStream uses.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace bellalio
{
    public class DailyActivitiesResponse : FenrevioResponse
    {
        public List<Item> caloriesConsumed { get; set; }

        public List<Item> caloriesBurned { get; set; }

        public List<Item> distance { get; set; }

        public List<Item> sleep { get; set; }

        public List<Item> steps { get; set; }

        public List<Item> active { get; set; }

        public List<Item> heartRate { get; set; }

        public DailyActivitiesResponse()
        {
            this.caloriesConsumed = new List<Item>();
            this.caloriesBurned = new List<Item>();
            this.distance = new List<Item>();
            this.sleep = new List<Item>();
            this.steps = new List<Item>();
            this.active = new List<Item>();
            this.heartRate = new List<Item>();
        }

        /// <summary>
        /// Wraps the stream in a StreamReader and an ApiResponseJsonTextReader, and has
        /// DailyActivitiesResponseBuilder build the object from the reader. It then logs the text
        /// the reader gathered under the ApiDebugLog tag. Leaving the using blocks disposes both
        /// readers, and disposing the StreamReader also closes the stream.
        /// </summary>
        public static DailyActivitiesResponse CreateResponseManuallyFromStream(Stream stream)
        {
            DailyActivitiesResponse response;
            using (var streamReader = new StreamReader(stream))
            using (var jsonReader = new ApiResponseJsonTextReader(streamReader))
            {
                response = new DailyActivitiesResponseBuilder().Build(jsonReader);
                // This stays inside the using blocks because LogBuilder belongs to the reader and
                // must be read before the reader is disposed.
                Logger.L("ApiDebugLog", 
                    "Response content for activities/daily/get" + 
                    ":\n" + jsonReader.LogBuilder);
            }
            return response;
        }

        public class Item
        {
            public string userId { get; set; }
            public string type { get; set; }
            /// <summary>
            /// Json.NET routes this property through EnsureItsADangStringForRealsConverter instead
            /// of its default string handling.
            /// </summary>
            [JsonProperty]
            [JsonConverter(typeof(EnsureItsADangStringForRealsConverter))]
            public string typeDetails { get; set; }
            public int value { get; set; }
            public long startTime { get; set; }
            public long endTime { get; set; }
            public long duration { get; set; }
            public string id { get; set; }
            public string relatedId { get; set; }
            public Related related { get; set; }
        }

        /// <summary>
        /// Maps the food log entry an Item refers to through its related field, with the complete
        /// food record nested in food.
        /// </summary>
        public class Related
        {
            public string userId { get; set; }
            public int servingId { get; set; }
            public string meal { get; set; }
            public int foodId { get; set; }
            public string date { get; set; }
            public double servings { get; set; }
            public string timestamp { get; set; }
            public int servingSize { get; set; }
            public string id { get; set; }
            public FoodDetailResponse.FoodWrapper.Food food { get; set; }
        }
    }
}
