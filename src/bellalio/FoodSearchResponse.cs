/*
 * Mirrors the nested shape of a food search reply: foods wraps a second foods object, which holds
 * this page of matches and the paging counts. Each match carries only strings, including the
 * food_id that FoodDetailRequest takes to fetch the full record. A missing level stays null, so
 * readers must check every step of foods.foods.food.
 */
using System.Collections.Generic;

namespace bellalio
{
    public class FoodSearchResponse : FenrevioResponse
    {

        public FoodSearchResponse() 
        {
        }

        public FoodsWrapper foods{ get; set; }

        public class FoodsWrapper
        {
            public FoodsWrapper() 
            {
            }

            public Foods foods { get; set; }

            public class Foods
            {
                public Foods()
                {
                }

                public List<Food> food { get; set; }
                public int max_results { get; set; }
                public int page_number { get; set; }
                public int total_results { get; set; }

                public class Food
                {
                    public Food()
                    {
                    }

                    public string brand_name { get; set; }
                    public string food_description { get; set; }
                    public string food_id { get; set; }
                    public string food_name { get; set; }
                    public string food_type { get; set; }
                    public string food_url { get; set; }
                }
            }
        }

    }
}
