/*
 * The web-service stand-in's activity side, as the app's sync calls it:
 *   GET  activities/daily/get ?access_token&startTime&endTime (unix ms)&unique&items: the caller's
 *                        reported amounts (activities/daily/report and /update, SocialEndpoints) that
 *                        start in the range, one list each of steps, distance, caloriesBurned,
 *                        caloriesConsumed, active, sleep and heartRate, every item {_id, userId,
 *                        value, startTime, endTime[, typeDetails]} (DailyActivitiesResponse); a user
 *                        with none gets empty lists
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
		/// <summary>DailyActivitiesResponse's lists and the stored category each is read from.</summary>
		static readonly (string list, string category)[] DailyLists = {
			("steps", "steps"), ("distance", "meters"), ("caloriesBurned", "caloriesBurned"), ("caloriesConsumed", "caloriesConsumed"),
			("active", "active"), ("sleep", "sleep"), ("heartRate", "heartRate"),
		};

		static void MapActivity (WebApplication app, Store store, Func<HttpRequest, UserRow> caller)
		{
			app.MapGet ("activities/daily/get", (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				if (!long.TryParse (request.Query ["startTime"], out long start) || !long.TryParse (request.Query ["endTime"], out long end))
					return Error (400, "startTime and endTime are required.");
				var rows = store.Activities (user.Id, start, end);
				var answer = new JsonObject { ["success"] = true };
				foreach (var (list, category) in DailyLists)
					answer [list] = new JsonArray (rows.Where (r => r.Category == category).Select (r => {
						var item = new JsonObject {
							["_id"] = r.Id, ["userId"] = r.UserId, ["value"] = (long)Math.Round (r.Amount),
							["startTime"] = r.StartTime, ["endTime"] = r.EndTime,
						};
						if (!string.IsNullOrEmpty (r.Details))
							item ["typeDetails"] = r.Details;
						return (JsonNode)item;
					}).ToArray ());
				return Results.Json (answer);
			});
		}
	}
}
