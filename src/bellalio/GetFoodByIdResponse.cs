/*
 * Carries one logged food entry: which food and serving it is, the day, meal and user it belongs
 * to, how many servings, and its nutrition values. Most nutrients are whole numbers, while every
 * fat except trans fat is a double, and the serving measurements are strings.
 */
namespace bellalio
{
	public class GetFoodByIdResponse
	{
		public GetFoodByIdResponse ()
		{
		}

		public string id { get; set; }

		public int food_id { get; set; }

		public int serving_id { get; set; }

		public string date { get; set; }

		public string meal { get; set; }

		public string user_id { get; set; }

		public string source { get; set; }

		/// <summary>
		/// servings is whole, so a fractional serving count cannot be held here.
		/// </summary>
		public int servings { get; set; }

		public long timestamp { get; set; }

		public int vitamin_a { get; set; }

		public int vitamin_c { get; set; }

		public int trans_fat { get; set; }

		public int sugar { get; set; }

		public int sodium { get; set; }

		public double saturated_fat { get; set; }

		public int protein { get; set; }

		public int potassium { get; set; }

		public double polyunsaturated_fat { get; set; }

		public double monounsaturated_fat { get; set; }

		public string measurement_description { get; set; }

		/// <summary>
		/// These serving fields are text, so callers must parse them before any arithmetic.
		/// </summary>
		public string metric_serving_amount { get; set; }

		public string metric_serving_unit { get; set; }

		public string number_of_units { get; set; }

		public string serving_description { get; set; }

		public int iron { get; set; }

		public int fiber { get; set; }

		public double fat { get; set; }

		public int cholesterol { get; set; }

		public int carbohydrates { get; set; }

		public int calories { get; set; }

		public int calcium { get; set; }

		public string image_url { get; set; }

		public string food_type { get; set; }

		public string food_name { get; set; }

		public string brand_name { get; set; }


	}
}
