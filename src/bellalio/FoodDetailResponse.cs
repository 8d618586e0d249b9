/*
 * Mirrors the full record of one food as the food database returns it: food wraps a second food
 * object with the names, the image links and the servings, and servings.serving lists every
 * serving with its nutrients as strings. The database sends a lone serving as a single object
 * rather than an array, so serving accepts either form. A failed lookup leaves error set.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace bellalio
{
    /// <summary>
    /// The success and error members come from FenrevioResponse. DailyActivitiesResponseBuilder
    /// sets those same members on its own response.
    /// </summary>
    public class FoodDetailResponse : FenrevioResponse
    {
        public FoodDetailResponse() 
        {
        }

        /// <summary>
        /// This is the reply's top-level food key. The data sits one level down, so the servings
        /// are reached through food.food.servings.serving.
        /// </summary>
        public FoodWrapper food { get; set; }

        public class FoodWrapper
        {
            public FoodWrapper() 
            {
            }

            /// <summary>
            /// Related.food in the daily activities reply uses this inner type directly, without
            /// the wrapper around it.
            /// </summary>
            public Food food { get; set; }

            public class Food
            {
                public Food()
                {
                }

                public string brand_name { get; set; }
                /// <summary>
                /// food_id is kept as a string, while Related.foodId in the daily activities reply
                /// is an int, so comparing the two needs a conversion.
                /// </summary>
                public string food_id { get; set; }
                public string food_name { get; set; }
                public string food_type { get; set; }
                public string food_url { get; set; }
                public Img img { get; set; }
                /// <summary>
                /// servings is an object, not a list; the servings themselves are in its serving
                /// property.
                /// </summary>
                public ServingWrapper servings { get; set; }

                public class Img
                {
                    public Img()
                    {
                    }

                    public string square { get; set; }
                    public string full { get; set; }
                }

                public class ServingWrapper
                {
                    public ServingWrapper()
                    {
                    }

                    /// <summary>
                    /// The converter lets Json.NET take either form. The daily activities builders
                    /// fill this property through a list builder instead, without the converter.
                    /// </summary>
                    [JsonConverter(typeof(ObjectToArrayConverter<Serving>))]
                    public List<Serving> serving { get; set; }

                    public class Serving
                    {
                        public Serving()
                        {
                        }

                        /// <summary>
                        /// Every nutrient and amount is a string as sent, so numeric use needs
                        /// parsing. A field the reply omits stays null.
                        /// </summary>
                        public string calcium { get; set; }
                        public string calories { get; set; }
                        public string carbohydrate { get; set; }
                        public string cholesterol { get; set; }
                        public string fat { get; set; }
                        public string fiber { get; set; }
                        public string iron { get; set; }
                        public string measurement_description { get; set; }
                        public string metric_serving_amount { get; set; }
                        public string metric_serving_unit { get; set; }
                        public string monounsaturated_fat { get; set; }
                        public string number_of_units { get; set; }
                        public string polyunsaturated_fat { get; set; }
                        public string potassium { get; set; }
                        public string protein { get; set; }
                        public string saturated_fat { get; set; }
                        public string serving_description { get; set; }
                        /// <summary>
                        /// serving_id is a string here, against the int servingId of Related.
                        /// </summary>
                        public string serving_id { get; set; }
                        public string serving_url { get; set; }
                        public string sodium { get; set; }
                        public string sugar { get; set; }
                        public string trans_fat { get; set; }
                        public string vitamin_a { get; set; }
                        public string vitamin_c { get; set; }
                    }
                }
            }
        }
    }
}
