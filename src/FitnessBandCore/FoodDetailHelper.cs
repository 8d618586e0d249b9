/*
 * Fills a fixed set of twelve labels on a food detail screen from one FoodToLog, and maps picker
 * positions to meals, serving counts and serving types. Each nutrient value is looked up afresh
 * through foodDetails.getDetailsFor, using the food's current serving and serving count. The
 * labels therefore show whatever those two fields hold when UpdateView runs. Bold nutrient amounts
 * are built as styled spans and combined by CrossAttributedString, with the localized gram suffix
 * in a smaller regular font.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using bellalio;

namespace FitnessBandCore
{
    public static class FoodDetailHelper
    {
		/// <summary>
		/// Colour value passed to every styled span below, so all nutrient amounts share one text
		/// colour.
		/// </summary>
		private const int TextColor = 6974058;

		/// <summary>
		/// Labels are addressed by position: 0 name, 1 summary with calories, 2 servings, 3 meal, 4
		/// calories, 5 calories from fat, 6 and 7 protein, 8 and 9 total fat, 10 carbs, 11 sugar
		/// and fiber.
		/// </summary>
		public static void UpdateView(List<CrossLabel> fields, FoodToLog food)
		{
			// Any other label count leaves every label untouched instead of indexing past the
			// list.
			if (fields.Count != 12)
				return;

			fields[0].Text = food.foodDetails.full_name;
			fields[1].Text = string.Empty + food.currentNumOfServings + " - " + food.currentServing + " - " + food.foodDetails.getDetailsFor(food.currentServing, food.currentNumOfServings)["Calories"] + Vernacular.Catalog.GetString("Calories");
			fields[2].Text = string.Empty + food.currentNumOfServings + " - " + food.currentServing;
			fields[3].Text = food.currentMeal;
			List<StringWithDifferentFonts> stringsHeader = new List<StringWithDifferentFonts>();
			stringsHeader.Add(new StringWithDifferentFonts(food.foodDetails.getDetailsFor(food.currentServing, food.currentNumOfServings)["Calories"], "ProximaNova-Bold", 17.5f, false, TextColor, 255));
			// Unlike the other styled labels, the calories span is assigned through TextFormatted
			// as a Java character sequence.
			fields[4].TextFormatted = (Java.Lang.ICharSequence)CrossAttributedString.FormatMyListOfStrings(stringsHeader, null);
			fields[5].Text = Vernacular.Catalog.GetString("Calories from fat") + ": " + food.foodDetails.getDetailsFor(food.currentServing, food.currentNumOfServings)["Calories From Fat"];
			stringsHeader = new List<StringWithDifferentFonts>();
			stringsHeader.Add(new StringWithDifferentFonts(food.foodDetails.getDetailsFor(food.currentServing, food.currentNumOfServings)["Protein"], "ProximaNova-Bold", 17.5f, false, TextColor, 255));
			stringsHeader.Add(new StringWithDifferentFonts("/" + Vernacular.Catalog.GetString("g", "grams abbreviation"), "ProximaNova-Regular", 12.0f, false, TextColor, 255));
			fields[6].AttributedText = (CrossAttributedString)CrossAttributedString.FormatMyListOfStrings(stringsHeader, null);
			string numString =  food.foodDetails.getDetailsFor(food.currentServing, food.currentNumOfServings)["Protein"];
			double foodInGrams = 0;
			// A value that does not parse leaves foodInGrams at 0, so the protein calorie line
			// then shows 0.
			double.TryParse(numString, out foodInGrams);
			// Protein counts 4 calories per gram, rounded: a value of "12.4" gives 49.6, shown as
			// 50.
			int calsFromProtein = (int)Math.Round(foodInGrams * 4);
			fields[7].Text = Vernacular.Catalog.GetString("Calories from protein") + ": " + calsFromProtein;
			// The span list is emptied and refilled for each following nutrient instead of a new
			// one being allocated.
			stringsHeader.Clear();
			stringsHeader.Add(new StringWithDifferentFonts(food.foodDetails.getDetailsFor(food.currentServing, food.currentNumOfServings)["Total Fat"], "ProximaNova-Bold", 17.5f, false, TextColor, 255));
			stringsHeader.Add(new StringWithDifferentFonts("/" + Vernacular.Catalog.GetString("g", "grams abbreviation"), "ProximaNova-Regular", 12.0f, false, TextColor, 255));
			fields[8].AttributedText = (CrossAttributedString)CrossAttributedString.FormatMyListOfStrings(stringsHeader, null);
			fields[9].Text = Vernacular.Catalog.GetString("Saturated Fat") + ": " + food.foodDetails.getDetailsFor(food.currentServing, food.currentNumOfServings)["Sat Fat"] + Vernacular.Catalog.GetString("g", "grams abbreviation");
			stringsHeader.Clear();
			stringsHeader.Add(new StringWithDifferentFonts(food.foodDetails.getDetailsFor(food.currentServing, food.currentNumOfServings)["Carbs"], "ProximaNova-Bold", 17.5f, false, TextColor, 255));
			stringsHeader.Add(new StringWithDifferentFonts("/" + Vernacular.Catalog.GetString("g", "grams abbreviation"), "ProximaNova-Regular", 12.0f, false, TextColor, 255 ));
			fields[10].AttributedText = (CrossAttributedString)CrossAttributedString.FormatMyListOfStrings(stringsHeader, null);
			fields[11].Text = Vernacular.Catalog.GetString("Sugar") + ": " + food.foodDetails.getDetailsFor(food.currentServing, food.currentNumOfServings)["Sugar"] + Vernacular.Catalog.GetString("g", "grams abbreviation") + " " + Vernacular.Catalog.GetString("Fiber") + ": " + food.foodDetails.getDetailsFor(food.currentServing, food.currentNumOfServings)["Fiber"] + Vernacular.Catalog.GetString("g", "grams abbreviation");
		}

		public static void shouldDisplayDownArrow(CrossImageView imageView, bool isDown)
		{
			// True shows "top_light.png"; false shows "down_light.png".
			if (isDown)
            {
                imageView.ImageFromFile("top_light.png");
            }
            else
            {
                imageView.ImageFromFile("down_light.png");
            }
		}

        public static string GetMealFromIndex(FoodToLog food, int i)
        {
            // The meal list is copied to an array and indexed directly, so an index outside it
            // throws IndexOutOfRangeException.
            return food.getMealTypes().ToArray()[i];
        }

        public static float GetServingNumFromIndex(FoodToLog food, int i)
        {
            // Picker positions step in quarter servings: index 0 gives 0.25, 3 gives 1.0 and 7
            // gives 2.0.
            return ((float)i+1)/4f;
        }

        public static string GetServingFromIndex(FoodToLog food, int i)
        {
            // Uses the same direct indexing as the meal lookup, over the food's serving types.
            return food.foodDetails.getServingTypes().ToArray()[i];
        }
    }
}
