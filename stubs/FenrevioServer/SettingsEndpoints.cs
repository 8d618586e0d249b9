/*
 * The user's band settings on the web-service stand-in, kept in the user's fitnessBand part (which
 * user/{id}/detail answers, UserDetailsResponse.User.fitnessBand), a key in the app's dashed form
 * (wear-while-using-equipment) kept under its camel-case field (wearWhileUsingEquipment):
 *   POST user/settings/update ?access_token, body {key, value}: one setting (OtherProductsSettingsRequest)
 *   POST user/settings/update/multiple  body {userId, access_token, items: [{key, value}]}: several
 *                        (AutoWorkoutSettingsRequest: recommendWorkoutTime, null when off, and remindToSync)
 *   GET  activities/recommend-workout ?access_token: asks for a workout now (ManualWorkoutGenerationRequest);
 *                        no workouts are made here, so it is only taken for a signed-in caller
 * Each answers {success: true} (FenrevioResponse, AutoWorkoutSettingsResponse, ManualWorkoutGenerationResponse).
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace FenrevioServer
{
	public static partial class Server
	{
		static void MapSettings (WebApplication app, Store store, Func<HttpRequest, UserRow> caller)
		{
			app.MapPost ("user/settings/update", async (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				if (await ReadJson (request) is not JsonObject sent || string.IsNullOrEmpty ((string)sent ["key"]))
					return Error (400, "The body must be {key, value}.");
				store.SaveBandSettings (user.Id, new JsonArray (sent.DeepClone ()));
				return Results.Json (new { success = true });
			});

			app.MapPost ("user/settings/update/multiple", async (HttpRequest request) => {
				if (await ReadJson (request) is not JsonObject sent || sent ["items"] is not JsonArray items
				    || items.Any (i => string.IsNullOrEmpty ((string)i? ["key"])))
					return Error (400, "The body must be {userId, access_token, items: [{key, value}]}.");
				var user = store.UserOfAccessToken ((string)sent ["access_token"]);
				if (user == null)
					return Unauthorized ();
				store.SaveBandSettings (user.Id, items);
				return Results.Json (new { success = true });
			});

			app.MapGet ("activities/recommend-workout", (HttpRequest request) =>
				caller (request) == null ? Unauthorized () : Results.Json (new { success = true }));
		}
	}
}
