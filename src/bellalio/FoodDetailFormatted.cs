/*
 * Turns one food-detail lookup result into per-measurement nutrient records and a label-style
 * summary for a chosen amount. Either constructor copies the food's text fields, replacing nulls
 * with empty strings. It then walks the food's servings and passes each one that has a new,
 * non-empty measurement description to parseServing. parseServing converts the serving's numbers
 * to doubles and files the result in the servingMeasurements table under that description. That
 * table is the shared state every later call reads, and only the constructors fill it.
 * getServingTypes lists its keys, GetServingTypeForId maps a serving id back to a key, and
 * getDetailsFor scales one keyed record by a serving count into display strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace bellalio
{
	/// <summary>
	/// Uses data from FoodDetailResponse and formats it into a usable/standardized object for further use
	/// </summary>
	public class FoodDetailFormatted
	{
		// Constants used to help calculate serving size details
		private const double ML_PER_FLUID_OUNCE = 29.5735297;
		private const double ML_PER_CUP = 236.5882375;
		private const double GRAMS_PER_OZ = 29.5735297;

		// Private fields only used internally to handle calculations
		private Hashtable servingMeasurements;

		/// <summary>
		/// Initializes a new instance of the <see cref="bellalio.FoodDetailFormatted"/> class.
		/// </summary>
		/// <param name="response">Response.</param>
		public FoodDetailFormatted(FoodDetailResponse response) 
		{
			// Null text fields become empty strings so that full_name and callers can use them
			// without null checks.
			if (response.food.food.food_id != null) {
				this.food_id = response.food.food.food_id;
			} else {
				this.food_id = string.Empty;
			}
			
			if (response.food.food.food_name != null) {
				this.food_name = response.food.food.food_name;
			} else {
				this.food_name = string.Empty;
			}
			if (response.food.food.brand_name != null) {
				this.brand_name = response.food.food.brand_name;
			} else {
				this.brand_name = string.Empty;
			}
			if (response.food.food.food_type != null) {
				this.food_type = response.food.food.food_type;
			} else {
				this.food_type = string.Empty;
			}
			if (response.food.food.food_url != null) {
				this.food_url = response.food.food.food_url;
			} else {
				this.food_url = string.Empty;
			}
			// Brand goes first with one space, so brand "Farm" and food "Oat Bar" give "Farm Oat
			// Bar"; an empty brand leaves just the food name.
			if (this.brand_name != null && this.brand_name.Length > 0) {
				this.full_name = this.brand_name + " " + this.food_name;				
			} else {
				this.full_name = this.food_name;
			}

			// image_url stays null when the food has no image block, unlike the text fields above,
			// which always end up non-null.
			if (response.food.food.img != null) {
				this.image_url = response.food.food.img.full;
			}
			
			// Servings with a missing or empty measurement description are dropped, and when two
			// servings share a description the first one seen is kept, because later ones fail the
			// Contains check.
			this.servingMeasurements = new Hashtable();
			foreach (FoodDetailResponse.FoodWrapper.Food.ServingWrapper.Serving serving in response.food.food.servings.serving) {
				if (serving.measurement_description != null && serving.measurement_description.Length > 0) {
					if (!this.servingMeasurements.Contains(serving.measurement_description)) {
						this.parseServing(serving);
					}
				}
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="bellalio.FoodDetailFormatted"/> class.
		/// </summary>
		/// <param name="food">Food.</param>
		public FoodDetailFormatted(FoodDetailResponse.FoodWrapper.Food food) 
		{
			// Same steps as the response-based constructor, applied directly to a food object that
			// is already unwrapped.
			if (food.food_id != null) {
				this.food_id = food.food_id;
			} else {
				this.food_id = string.Empty;
			}

			if (food.food_name != null) {
				this.food_name = food.food_name;
			} else {
				this.food_name = string.Empty;
			}
			if (food.brand_name != null) {
				this.brand_name = food.brand_name;
			} else {
				this.brand_name = string.Empty;
			}
			if (food.food_type != null) {
				this.food_type = food.food_type;
			} else {
				this.food_type = string.Empty;
			}
			if (food.food_url != null) {
				this.food_url = food.food_url;
			} else {
				this.food_url = string.Empty;
			}
			if (this.brand_name != null && this.brand_name.Length > 0) {
				this.full_name = this.brand_name + " " + this.food_name;				
			} else {
				this.full_name = this.food_name;
			}

			if (food.img != null) {
				this.image_url = food.img.full;
			}
			
			this.servingMeasurements = new Hashtable();
			foreach (FoodDetailResponse.FoodWrapper.Food.ServingWrapper.Serving serving in food.servings.serving) {
				if (serving.measurement_description != null && serving.measurement_description.Length > 0) {
					if (!this.servingMeasurements.Contains(serving.measurement_description)) {
						this.parseServing(serving);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the food_id.
		/// </summary>
		/// <value>The food_id.</value>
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
		/// Gets or sets the name of the brand.
		/// </summary>
		/// <value>The name of the brand.</value>
		public string brand_name { get; set; }

		/// <summary>
		/// Full name (brand name + food name).
		/// </summary>
		/// <value>The name of the full.</value>
		public string full_name { get; set; }

		/// <summary>
		/// Gets or sets the image url.
		/// </summary>
		/// <value>The image url.</value>
		public string image_url { get; set; }

		// Private methods used to parse details
		void parseServing(FoodDetailResponse.FoodWrapper.Food.ServingWrapper.Serving details)
		{
			// Each value gets its own try block, so one bad value zeroes only that field and the
			// rest still parse.
			double multiplier = 1.0;
			PerServing perServing = new PerServing();
			try
			{
				perServing.metric_serving_amount = Convert.ToDouble(details.metric_serving_amount, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				perServing.metric_serving_amount = 0;
			}
			try
			{
				perServing.number_of_units = Convert.ToDouble(details.number_of_units, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				perServing.number_of_units = 0;
			}
			// multiplier stays 1.0 unless the serving covers more than one unit and has a metric
			// amount; then every nutrient below is divided by metric amount per unit. Example:
			// metric 240 with units 2 gives multiplier 120, so calories of 200 are stored as about
			// 1.67.
			if (perServing.number_of_units > 1 && perServing.metric_serving_amount > 0) {
				multiplier = perServing.metric_serving_amount / perServing.number_of_units;
			}
			try
			{
				perServing.calcium = Convert.ToDouble(details.calcium, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.calcium = 0;
			}

			try
			{
				perServing.calories = Convert.ToDouble(details.calories, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.calories = 0;
			}

			try
			{
				perServing.carbohydrate = Convert.ToDouble(details.carbohydrate, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.carbohydrate = 0;
			}

			try
			{
				perServing.cholesterol = Convert.ToDouble(details.cholesterol, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.cholesterol = 0;
			}

			try
			{
				perServing.fat = Convert.ToDouble(details.fat, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.fat = 0;
			}
			
			try
			{
				perServing.fiber = Convert.ToDouble(details.fiber, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.fiber = 0;
			}

			try
			{
				perServing.iron = Convert.ToDouble(details.iron, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.iron = 0;
			}
			
			
			try
			{
				perServing.monounsaturated_fat = Convert.ToDouble(details.monounsaturated_fat, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.monounsaturated_fat = 0;
			}

			try
			{
				perServing.polyunsaturated_fat = Convert.ToDouble(details.polyunsaturated_fat, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.polyunsaturated_fat = 0;
			}

			try
			{
				perServing.potassium = Convert.ToDouble(details.potassium, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.potassium = 0;
			}

			try
			{
				perServing.protein = Convert.ToDouble(details.protein, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.protein = 0;
			}

			try
			{
				perServing.saturated_fat = Convert.ToDouble(details.saturated_fat, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.saturated_fat = 0;
			}

			try
			{
				perServing.sodium = Convert.ToDouble(details.sodium, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.sodium = 0;
			}

			try
			{
				perServing.sugar = Convert.ToDouble(details.sugar, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.sugar = 0;
			}

			try
			{
				perServing.trans_fat = Convert.ToDouble(details.trans_fat, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.trans_fat = 0;
			}

			
			try
			{
				perServing.vitamin_a = Convert.ToDouble(details.vitamin_a, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.vitamin_a = 0;
			}

			try
			{
				perServing.vitamin_c = Convert.ToDouble(details.vitamin_c, CultureInfo.InvariantCulture) / multiplier;
			}
			catch (FormatException)
			{
				perServing.vitamin_c = 0;
			}

			// The descriptive strings are copied unchanged; serving_id is what GetServingTypeForId
			// compares and what getDetailsFor returns as ServingId.
			perServing.measurement_description = details.measurement_description;
			perServing.serving_description = details.serving_description;
			perServing.serving_id = details.serving_id;
			perServing.serving_url = details.serving_url;
			
			// Indexer assignment overwrites rather than throwing on a repeated key; the
			// constructors' Contains check is what keeps the first serving for each description.
			this.servingMeasurements[details.measurement_description] = perServing;
		}
		
		/// <summary>
		/// Gets the name of servings per food (such as "can", "oz", "oz (weight)", "cup", etc)
		/// </summary>
		/// <returns>The serving name.</returns>
		public List<string> getServingTypes() 
		{
			// Hashtable enumeration order is not defined, so the keys are sorted to give callers a
			// repeatable list; a food with no usable servings returns an empty list.
			List<string> servings = new List<string>();
			foreach ( DictionaryEntry servingType in this.servingMeasurements ) {
				string s = string.Empty + servingType.Key;
				servings.Add(s);
			}
			servings.Sort();
			return servings;
		}
		
		// Only for internal use
		string GetServingForId(int id)
		{
			foreach (DictionaryEntry servingType in this.servingMeasurements)
            {
                Console.WriteLine(servingType.Value);
            }
			return string.Empty;
		}
		
		/// <summary>
		/// Gets the serving type for a particular serving ID
		/// </summary>
		/// <returns>The serving type for I.</returns>
		/// <param name="servingID">Serving I.</param>
		public string GetServingTypeForId(string servingID)
		{
			// Linear scan comparing serving_id by string equality; it returns the measurement key
			// of a match, or null when nothing matches. If several servings share an id, which key
			// comes back depends on table order.
			foreach (DictionaryEntry servingType in this.servingMeasurements)
            {
                if (((PerServing)servingType.Value).serving_id == servingID) return servingType.Key.ToString();
            }
			return null;
		}
		
		/// <summary>
		/// Gets the details for the particular food name and the number of servings for that food.
		/// </summary>
		/// <returns>The details for.</returns>
		/// <param name="foodNameForDetails">Food name for details.</param>
		/// <param name="numOfServings">Number of servings.</param>
		public Dictionary<string, string> getDetailsFor(string foodNameForDetails, float numOfServings)
		{
			Dictionary<string, string> returnDict = new Dictionary<string, string>();
			// The key is a measurement description as returned by getServingTypes; an unknown key
			// yields an empty dictionary rather than an error, so callers should check for the
			// entries they need.
			if (this.servingMeasurements.Contains(foodNameForDetails)) {
				// Calories are rounded to whole before multiplying, and the int cast then
				// truncates: 52.6 per serving at 1.5 servings gives 53 * 1.5 = 79.5, stored as 79.
				// Math.Round uses banker's rounding, so 52.5 becomes 52.
				int totCal = (int)(Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).calories,0) * numOfServings);
				returnDict["Calories"] = string.Empty + totCal;
				
				// Other amounts are multiplied first and rounded to one decimal, and each daily
				// percentage is taken from that rounded total: 13 g of fat gives 13 / 65 * 100 =
				// 20.
				double totFat = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).fat * numOfServings, 1);
				// Numbers become strings through concatenation, which uses the current culture, so
				// the decimal separator in the returned values follows the device locale.
				returnDict["Total Fat"] = string.Empty + totFat;
				double totFatDaily = Math.Round((totFat / 65.0) * 100.0,0);
				returnDict["Total Fat Daily Value"] = string.Empty + totFatDaily;
				// Calories from fat come from the grams at 9 per gram (13 g gives 117),
				// independent of the calories figure above.
				int calFromFat = (int)Math.Round(totFat * 9.0);
				returnDict["Calories From Fat"] = string.Empty + calFromFat;
				
				double totalSaturatedFat = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).saturated_fat * numOfServings, 1);
				returnDict["Sat Fat"] = string.Empty + totalSaturatedFat;
				// Saturated fat uses 20 as its full daily amount: 5 g gives 25.
				double totalSatFatDailyValue = Math.Round((totalSaturatedFat / 20.0) * 100.0,0);
				returnDict["Sat Fat Daily Value"] = string.Empty + totalSatFatDailyValue;
				
				double totMonoFat = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).monounsaturated_fat * numOfServings, 1);
				returnDict["Monounsaturated Fat"] = string.Empty + totMonoFat;
				double totPolyFat = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).polyunsaturated_fat * numOfServings, 1);
				returnDict["Polyunsaturated Fat"] = string.Empty + totPolyFat;
				// Unsaturated fat is the sum of the two already-rounded figures and is not rounded
				// again.
				double unsatFat = totMonoFat + totPolyFat;
				returnDict["Unsaturated Fat"] = string.Empty + unsatFat;
				
				double totTransFat = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).trans_fat * numOfServings, 1);
				returnDict["Trans Fat"] = string.Empty + totTransFat;
				
				double totChol = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).cholesterol * numOfServings, 1);
				returnDict["Cholesterol"] = string.Empty + totChol;
				// Cholesterol uses 300 as its full daily amount: 150 gives 50.
				double totCholetDaily = Math.Round((totChol / 300.0) * 100.0,0);
				returnDict["Cholesterol Daily Value"] = string.Empty + totCholetDaily;
				
				double totSodium = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).sodium * numOfServings, 1);
				returnDict["Sodium"] = string.Empty + totSodium;
				// Sodium uses 2400: 600 gives 25.
				double totSodiumDaily = Math.Round((totSodium / 2400.0) * 100.0,0);
				returnDict["Sodium Daily Value"] = string.Empty + totSodiumDaily;
				
				double totPotassium = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).potassium * numOfServings, 1);
				returnDict["Potassium"] = string.Empty + totPotassium;
				// Potassium uses 3500: 700 gives 20.
				double totPotassiumDaily = Math.Round((totPotassium / 3500.0) * 100.0,0);
				returnDict["Potassium Daily Value"] = string.Empty + totPotassiumDaily;
				
				double totCarbs = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).carbohydrate * numOfServings, 1);
				returnDict["Carbs"] = string.Empty + totCarbs;
				// Carbs use 300: 30 gives 10.
				double totCarbsDaily = Math.Round((totCarbs / 300.0) * 100.0,0);
				returnDict["Carbs Daily Value"] = string.Empty + totCarbsDaily;
				
				double totFiber = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).fiber * numOfServings, 1);
				returnDict["Fiber"] = string.Empty + totFiber;
				// Fiber uses 25: 5 gives 20.
				double totFiberDaily = Math.Round((totFiber / 25.0) * 100.0,0);
				returnDict["Fiber Daily Value"] = string.Empty + totFiberDaily;
				
				double totSugar = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).sugar * numOfServings, 1);
				returnDict["Sugar"] = string.Empty + totSugar;
				// Other Carbs is carbs minus sugar, clamped at 0, so sugar of 12.5 against carbs
				// of 12.0 shows 0 instead of a negative.
				double otherCarb = totCarbs - totSugar;
				if (otherCarb < 0) otherCarb = 0;
				returnDict["Other Carbs"] = string.Empty + otherCarb;
				
				double totProtein = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).protein * numOfServings, 1);
				returnDict["Protein"] = string.Empty + totProtein;
				// Protein uses 50: 10 gives 20.
				double totProteinDaily = Math.Round((totProtein / 50.0) * 100.0,0);
				returnDict["Protein Daily Value"] = string.Empty + totProteinDaily;
				
				// Vitamins, calcium and iron are only scaled and rounded to whole numbers, with no
				// daily amount applied, so they keep whatever unit the source serving used.
				double totVitA = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).vitamin_a * numOfServings, 0);
				returnDict["Vitamin A"] = string.Empty + totVitA;
				double totVitC = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).vitamin_c * numOfServings, 0);
				returnDict["Vitamin C"] = string.Empty + totVitC;
				
				double totCa = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).calcium * numOfServings, 0);
				returnDict["Calcium"] = string.Empty + totCa;
				double totFe = Math.Round(((PerServing)this.servingMeasurements[foodNameForDetails]).iron * numOfServings, 0);
				returnDict["Iron"] = string.Empty + totFe;

				// ServingId lets a caller go from the chosen measurement back to the serving
				// identifier; it is the only entry copied without number conversion.
				returnDict["ServingId"] = ((PerServing)this.servingMeasurements[foodNameForDetails]).serving_id;
			} else {
				// not found
			}
			
			return returnDict;
		}

	    /// <summary>
	    /// One parsed serving holds the nutrient doubles, already divided by the multiplier, plus
	    /// the serving's descriptive strings; instances exist only as values in
	    /// servingMeasurements.
	    /// </summary>
	    class PerServing
		{
			public double calcium { get; set; }
			public double calories { get; set; }
			public double carbohydrate { get; set; }
			public double cholesterol { get; set; }
			public double fat { get; set; }
			public double fiber { get; set; }
			public double iron { get; set; }
			public double monounsaturated_fat { get; set; }
			public double metric_serving_amount { get; set; }
			public double number_of_units { get; set; }
			public double polyunsaturated_fat { get; set; }
			public double potassium { get; set; }
			public double protein { get; set; }
			public double saturated_fat { get; set; }
			public double sodium { get; set; }
			public double sugar { get; set; }
			public double trans_fat { get; set; }
			public double vitamin_a { get; set; }
			public double vitamin_c { get; set; }
			public string measurement_description { get; set; }
			public string serving_description { get; set; }
			public string serving_id { get; set; }
			public string serving_url { get; set; }
		}
	}
}
