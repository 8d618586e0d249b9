/*
 * Turns one page of food search results into flat records and can reorder them by how closely each
 * full name matches the search text. The constructor copies the paging counts. For each food it
 * replaces null fields with empty strings and builds the brand-plus-name full name. It then pulls
 * serving size, calories, fat, carbs and protein out of the food's combined description text.
 * SortByBestMatch reorders foodDetails in place by EditDistance between the search text and each
 * full name, so it works on whatever the list holds when it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace bellalio
{
	/// <summary>
	/// Uses data from FoodSearchResponse and formats it into a usable/standardized object for further use
	/// </summary>
	public class FoodSearchFormatted
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="bellalio.FoodSearchFormatted"/> class.
		/// </summary>
		/// <param name="response">Response.</param>
		public FoodSearchFormatted(FoodSearchResponse response)
		{
			this.foodDetails = new List<FoodDetails>();
			if (response.foods == null || response.foods.foods == null) {
				return;
			}
			this.max_results = response.foods.foods.max_results;
			this.page_number = response.foods.foods.page_number;
			this.total_results = response.foods.foods.total_results;
			
			if (response.foods.foods.food == null) {
				return;
			}
			foreach (FoodSearchResponse.FoodsWrapper.Foods.Food food in response.foods.foods.food) {
				FoodSearchFormatted.FoodDetails fd = new FoodSearchFormatted.FoodDetails();
				fd.brand_name = food.brand_name;
				fd.food_description = food.food_description;
				fd.food_id = food.food_id;
				fd.food_name = food.food_name;
				fd.food_type = food.food_type;
				fd.food_url = food.food_url;
				
				// Nulls become empty strings so that the Length check and the regex split below
				// never see null.
				if (fd.brand_name == null) {
					fd.brand_name = string.Empty;
				}
				if (fd.food_description == null) {
					fd.food_description = string.Empty;
				}
				if (fd.food_id == null) {
					fd.food_id = string.Empty;
				}
				if (fd.food_name == null) {
					fd.food_name = string.Empty;
				}
				if (fd.food_type == null) {
					fd.food_type = string.Empty;
				}
				if (fd.food_url == null) {
					fd.food_url = string.Empty;
				}
								
				if (fd.brand_name.Length > 0) {
					fd.food_full_name = fd.brand_name + " " + fd.food_name;
				} else {
					fd.food_full_name = fd.food_name;
				}
				// Parsed fields start empty and stay empty when the description lacks the matching
				// label.
				fd.serving_size = string.Empty;
				fd.calories = string.Empty;
				fd.fat = string.Empty;
				fd.carbs = string.Empty;
				fd.protein = string.Empty;
				

				// Food description is a combo of a few different fields, parse it into coherent sections for usage				
				var foodDescSplit = Regex.Split(fd.food_description, " \\| ");
				// Each segment is tested against every label. For "Per 100g - Calories: 52kcal |
				// Fat: 0.17g", the first segment yields serving size "100g" and calories "52kcal",
				// and the second yields fat "0.17g". When several segments match one label, the
				// last one wins.
				foreach (var value in foodDescSplit) {
					// The greedy (.+) runs to the last " -" in the segment, and for the other
					// labels to the segment's end; all matching ignores case.
					Match m = Regex.Match(value, "Per (.+) -", RegexOptions.IgnoreCase);
					if (m.Success) {
						fd.serving_size = m.Groups[1].Value;
					}
					
					m = Regex.Match(value, "Calories: (.+)", RegexOptions.IgnoreCase);
					if (m.Success) {
						fd.calories = m.Groups[1].Value;
					}
					
					m = Regex.Match(value, "Fat: (.+)", RegexOptions.IgnoreCase);
					if (m.Success) {
						fd.fat = m.Groups[1].Value;
					}
					
					m = Regex.Match(value, "Carbs: (.+)", RegexOptions.IgnoreCase);
					if (m.Success) {
						fd.carbs = m.Groups[1].Value;
					}

					m = Regex.Match(value, "Protein: (.+)", RegexOptions.IgnoreCase);
					if (m.Success) {
						fd.protein = m.Groups[1].Value;
					}
				}

				this.foodDetails.Add(fd);
			}
		}

		/// <summary>
		/// List of food details (it's typically a list of FoodDetail's)
		/// </summary>
		/// <value>The food details.</value>
		public List<FoodDetails> foodDetails { get; set; }

		/// <summary>
		/// Max results the response can return (pagination)
		/// </summary>
		/// <value>The max results.</value>
		public int max_results { get; set; }

		/// <summary>
		/// The current page number for the response (pagination)
		/// </summary>
		/// <value>The page number.</value>
		public int page_number { get; set; }

		/// <summary>
		/// Gets or sets the total results in the response.
		/// </summary>
		/// <value>The total results.</value>
		public int total_results { get; set; }
		
		/// <summary>
		/// Sorts the search results by best match with the provided search string
		/// </summary>
		public void SortByBestMatch(string searchedString) {		
			// List.Sort is not stable, so results at equal distance may change order, and both
			// distances are recomputed on every comparison. Matching is case-sensitive, so "apple"
			// is 1 away from "Apple"; searchedString must not be null.
			foodDetails.Sort(delegate(FoodSearchFormatted.FoodDetails x, FoodSearchFormatted.FoodDetails y) 
				{
						return EditDistance(searchedString, x.food_full_name).CompareTo(EditDistance(searchedString, y.food_full_name));
				});
		}

		// Used to help sort food results
		int EditDistance(String original, String modified)
		{
		    // Computes optimal string alignment distance: insertions, deletions, substitutions and
		    // swaps of two adjacent characters each cost 1. For example, "form" against "from" is
		    // 1, through one swap.
		    int len_orig = original.Length;
		    int len_diff = modified.Length;

		    var matrix = new int[len_orig + 1, len_diff + 1];
	
		    // The first column and first row hold the distance from the empty string, which is the
		    // length of the prefix.
		    for (int i = 0; i <= len_orig; i++) matrix[i, 0] = i;
		    for (int j = 0; j <= len_diff; j++) matrix[0, j] = j;

		    for (int i = 1; i <= len_orig; i++) {
		        for (int j = 1; j <= len_diff; j++) {

		            var cost = modified[j - 1] == original[i - 1] ? 0 : 1;
		            var vals = new int[] {
		                matrix[i - 1, j] + 1, 
		                matrix[i, j - 1] + 1, 
		                matrix[i - 1, j - 1] + cost};

		            matrix[i, j] = vals.Min();
		            // The adjacent swap only applies from the second character onward, and it can
		            // only lower the cell found above.
		            if (i > 1 && j > 1 && original[i - 1] == modified[j - 2] && original[i - 2] == modified[j - 1]) {
		                matrix[i, j] = Math.Min(matrix[i, j], matrix[i - 2, j - 2] + cost);
					}
		        }
		    }
	
		    // The bottom-right cell is the distance between the full strings; two empty strings
		    // give 0.
		    return matrix[len_orig, len_diff];
		}

		/// <summary>
		/// Contains the details for individual serach results
		/// </summary>
		public class FoodDetails 
		{
			/// <summary>
			/// Gets or sets the size of the serving.
			/// </summary>
			/// <value>The size of the serving.</value>
			public string serving_size { get; set; }
			/// <summary>
			/// Gets or sets the calories.
			/// </summary>
			/// <value>The calories.</value>
			public string calories { get; set; }
			/// <summary>
			/// Gets or sets the fat.
			/// </summary>
			/// <value>The fat.</value>
			public string fat { get; set; }
			/// <summary>
			/// Gets or sets the carbs.
			/// </summary>
			/// <value>The carbs.</value>
			public string carbs { get; set; }
			/// <summary>
			/// Gets or sets the protein.
			/// </summary>
			/// <value>The protein.</value>
			public string protein { get; set; }
			/// <summary>
			/// Gets or sets the name of the brand.
			/// </summary>
			/// <value>The name of the brand.</value>
			public string brand_name { get; set; }
			/// <summary>
			/// Gets or sets the description of the food.
			/// </summary>
			/// <value>The food_description.</value>
			public string food_description { get; set; }
			/// <summary>
			/// Gets or sets the food id.
			/// </summary>
			/// <value>The food id.</value>
			public string food_id { get; set; }
			/// <summary>
			/// Gets or sets the name of the food.
			/// </summary>
			/// <value>The name of the food.</value>
			public string food_name { get; set; }
			/// <summary>
			/// Gets or sets the type of the food.
			/// </summary>
			/// <value>The type of the food.</value>
			public string food_type { get; set; }
			/// <summary>
			/// Gets or sets the food_url.
			/// </summary>
			/// <value>The food_url.</value>
			public string food_url { get; set; }
			/// <summary>
			/// Gets or sets the name of the food_full_ (brand name + food name).
			/// </summary>
			/// <value>The name of the food_full_.</value>
			public string food_full_name { get; set; }
			/// <summary>
			/// Gets or sets the split food description.
			/// Note: certain values are jammed into a single description (based on the string " | ")
			/// So we split up that string and use the values individually when they aren't available
			/// any other way.
			/// </summary>
			/// <value>The split food description.</value>
			public List<string> split_food_description { get; set; }
		}
	}
}
