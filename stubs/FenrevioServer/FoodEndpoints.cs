/*
 * The food endpoints of the web-service stand-in, answered from the server's food table (Store.Food,
 * seeded from foods.json) in the shapes the app's food requests read:
 *   GET food/search ?access_token&term    the stored foods whose brand and name hold every word of the
 *                                          term (FoodSearchResponse: foods.foods.food[], total_results),
 *                                          each described by its first serving as "Per ... - Calories: ..."
 *   GET food/full/{food_id} ?access_token the stored food with all its servings (FoodDetailResponse);
 *                                          an unknown id answers 404 with an error
 *   GET food/log ?access_token&userId&servingId&servings&meal&foodId&timestamp&date
 *                                          keeps the logged food in the caller's food diary
 *                                          (LogFoodItemRequest, read as a FenrevioResponse)
 *   GET rest/server.api ?method=food.find_id_for_barcode&barcode=GTIN-13&...
 *                                          the food database's barcode lookup (IDByBarcodeRequest,
 *                                          sent to the host in the preference fatsecret:baseUrl):
 *                                          food_id.value, "0" when no stored food has the barcode;
 *                                          the OAuth signature is not checked
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace FenrevioServer
{
	public static partial class Server
	{
		static void MapFood (WebApplication app, Store store, Func<HttpRequest, UserRow> caller)
		{
			store.LoadFoods (Path.Combine (AppContext.BaseDirectory, "foods.json"));


			app.MapGet ("food/search", (HttpRequest request) => {
				if (caller (request) == null)
					return Unauthorized ();
				var foods = store.SearchFoods (request.Query ["term"]);
				var found = foods.Select (f => (JsonNode)new JsonObject {
					["food_id"] = f.Id, ["food_name"] = f.Name, ["brand_name"] = f.Brand, ["food_type"] = f.Type,
					["food_url"] = FoodUrl (request, f), ["food_description"] = Describe (f),
				});
				return Results.Json (new JsonObject {
					["success"] = true,
					["foods"] = new JsonObject { ["foods"] = new JsonObject {
						["food"] = new JsonArray (found.ToArray ()), ["max_results"] = foods.Count, ["page_number"] = 0, ["total_results"] = foods.Count,
					} },
				});
			});

			app.MapGet ("food/full/{foodId}", (string foodId, HttpRequest request) => {
				if (caller (request) == null)
					return Unauthorized ();
				var food = store.FindFood (foodId);
				if (food == null)
					return Error (404, "Food not found.");
				return Results.Json (new JsonObject {
					["success"] = true,
					["food"] = new JsonObject { ["food"] = new JsonObject {
						["food_id"] = food.Id, ["food_name"] = food.Name, ["brand_name"] = food.Brand, ["food_type"] = food.Type,
						["food_url"] = FoodUrl (request, food), ["servings"] = new JsonObject { ["serving"] = JsonNode.Parse (food.Servings) },
					} },
				});
			});

			app.MapGet ("food/log", (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				var q = request.Query;
				if (q ["userId"] != user.Id)
					return Error (403, "Foods can only be logged for the signed-in user.");
				if (store.FindFood (q ["foodId"]) == null)
					return Error (404, "Food not found.");
				double.TryParse (q ["servings"], NumberStyles.Float, CultureInfo.InvariantCulture, out double servings);
				store.LogFood (user.Id, q ["foodId"], q ["servingId"], servings, q ["meal"], q ["timestamp"], q ["date"]);
				return Results.Json (new { success = true });
			});

			// the food database's barcode lookup (IDByBarcodeRequest, at the host in fatsecret:baseUrl)
			app.MapGet ("rest/server.api", (HttpRequest request) => {
				if (request.Query ["method"] != "food.find_id_for_barcode")
					return Results.Json (new { error = new { code = "3", message = "Unknown method." } });
				return Results.Json (new { food_id = new { value = store.FoodByBarcode (request.Query ["barcode"])?.Id ?? "0" } });
			});
		}

		static string FoodUrl (HttpRequest request, FoodRow food) => $"{request.Scheme}://{request.Host}/food/full/{food.Id}";

		/// <summary>A search match's description, from its first serving: "Per 1 medium - Calories: 95kcal | Fat: 0.31g | Carbs: 25.13g | Protein: 0.47g".</summary>
		static string Describe (FoodRow food)
		{
			var serving = JsonNode.Parse (food.Servings).AsArray ().FirstOrDefault ();
			if (serving == null)
				return "";
			return $"Per {serving ["serving_description"]} - Calories: {serving ["calories"]}kcal | Fat: {serving ["fat"]}g | Carbs: {serving ["carbohydrate"]}g | Protein: {serving ["protein"]}g";
		}
	}
}
