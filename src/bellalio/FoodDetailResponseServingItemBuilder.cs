/*
 * Maps the properties of one serving object in a food-detail JSON stream onto a Serving model,
 * storing every value as a string. JsonBuilder.Build creates the Serving, walks its tokens and
 * calls HandleProperty for each property name. This override advances to the value and stores it
 * through AsString, while names it does not know go to HandleUnusedProperty so that nested objects
 * or arrays under them are consumed.
 */
using System;
using Newtonsoft.Json;

namespace bellalio
{
    public class FoodDetailResponseServingItemBuilder : JsonBuilder<FoodDetailResponse.FoodWrapper.Food.ServingWrapper.Serving>
    {
        public FoodDetailResponseServingItemBuilder() : base()
        { }

		protected override void HandleProperty(FoodDetailResponse.FoodWrapper.Food.ServingWrapper.Serving obj, JsonTextReader reader) {
			string prop = (String)reader.Value;
			// Moves the reader from the property name to its value, which AsString must see;
			// without this step each field would receive its own key.
			reader.Read ();
			switch(prop) {
			case "calcium":
				// AsString turns numbers into text, so "calcium": 12 stores "12", and a JSON null
				// stores an empty string.
				obj.calcium = AsString (reader);
				break;
			case "calories":
				obj.calories = AsString (reader);
				break;
			case "carbohydrate":
				obj.carbohydrate = AsString (reader);
				break;
			case "cholesterol":
				obj.cholesterol = AsString (reader);
				break;
			case "fat":
				obj.fat = AsString (reader);
				break;
			case "fiber":
				obj.fiber = AsString (reader);
				break;
			case "iron":
				obj.iron = AsString (reader);
				break;
			case "measurement_description":
				obj.measurement_description = AsString (reader);
				break;
			case "metric_serving_amount":
				obj.metric_serving_amount = AsString (reader);
				break;
			case "metric_serving_unit":
				obj.metric_serving_unit = AsString (reader);
				break;
			case "monounsaturated_fat":
				obj.monounsaturated_fat = AsString (reader);
				break;
			case "number_of_units":
				obj.number_of_units = AsString (reader);
				break;
			case "polyunsaturated_fat":
				obj.polyunsaturated_fat = AsString (reader);
				break;
			case "potassium":
				obj.potassium = AsString (reader);
				break;
			case "protein":
				obj.protein = AsString (reader);
				break;
			case "saturated_fat":
				obj.saturated_fat = AsString (reader);
				break;
			case "serving_description":
				obj.serving_description = AsString (reader);
				break;
			case "serving_id":
				obj.serving_id = AsString (reader);
				break;
			case "serving_url":
				obj.serving_url = AsString (reader);
				break;
			case "sodium":
				obj.sodium = AsString (reader);
				break;
			case "sugar":
				obj.sugar = AsString (reader);
				break;
			case "trans_fat":
				obj.trans_fat = AsString (reader);
				break;
			case "vitamin_a":
				obj.vitamin_a = AsString (reader);
				break;
			case "vitamin_c":
				obj.vitamin_c = AsString (reader);
				break;
			// Scalar values under unknown keys need no work, since the next Read in Build moves
			// past them.
			default:
				HandleUnusedProperty (reader);
				break;
			}
		}
     }
}
