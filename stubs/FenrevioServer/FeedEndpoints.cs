/*
 * The web-service stand-in's news feed and profile history (items read in Store.Feed), in the
 * profile-history shape the app reads (ProfileHistoryResponse: items, newest first):
 *   GET  activities/community ?access_token&options[startTime]&options[endTime]&options[page]
 *                             &options[pageSize]&options[filter][]...: the caller's and the followed
 *                             users' items
 *   POST activities/profile   {access_token, options{startTime, endTime, page, pageSize, filter[]}}:
 *                             the caller's own items
 * Times are unix ms; the filter names the item types wanted ("distance", "caloriesConsumed"; none
 * gives both). A "distance" item is a user's reported day (entity "Day:{userId}-{yyyyMMdd}"; its
 * related object carries the day's distance, calories burned and active time, with the day as workoutId),
 * a "caloriesConsumed" item a logged food (entity "Food:{food log id}", related: the food with its
 * servings, servingSize the logged serving's index, servings and meal); each has its comments
 * (discuss/comment/{entity}, MessageEndpoints).
 *   GET  webImages/{id}/250x150.png, {bucket}/webImages/{id}/250x150.png: a workout's picture (the app
 *                             asks the host in the preference workoutImages:baseUrl); none are kept
 *                             here, so every workout has the default picture
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace FenrevioServer
{
	public static partial class Server
	{
		static void MapFeed (WebApplication app, Store store, Func<HttpRequest, UserRow> caller)
		{
			app.MapGet ("activities/community", (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				var q = request.Query;
				long Option (string name) => long.TryParse (q ["options[" + name + "]"], out long v) ? v : 0;
				var people = new List<UserRow> { user };
				people.AddRange (store.Following (user.Id));
				return Feed (store, people, Option ("startTime"), Option ("endTime"), (int)Option ("page"), (int)Option ("pageSize"), q ["options[filter][]"].ToList ());
			});

			app.MapPost ("activities/profile", async (HttpRequest request) => {
				var body = await ReadJson (request) as JsonObject;
				var user = store.UserOfAccessToken (body?["access_token"]?.GetValue<string> ());
				if (user == null)
					return Unauthorized ();
				var options = body ["options"] as JsonObject ?? new JsonObject ();
				long Option (string name) => options [name]?.GetValue<long> () ?? 0;
				var filter = (options ["filter"] as JsonArray ?? new JsonArray ()).Select (f => f?.GetValue<string> ()).ToList ();
				return Feed (store, new List<UserRow> { user }, Option ("startTime"), Option ("endTime"), (int)Option ("page"), (int)Option ("pageSize"), filter);
			});

			app.MapGet ("webImages/{id}/250x150.png", () => Results.Bytes (DefaultPicture, "image/png"));
			app.MapGet ("{bucket}/webImages/{id}/250x150.png", () => Results.Bytes (DefaultPicture, "image/png"));
		}

		/// <summary>One page of the people's items between two times, newest first.</summary>
		static IResult Feed (Store store, List<UserRow> people, long since, long until, int page, int pageSize, List<string> filter)
		{
			if (until <= 0)
				until = long.MaxValue;
			if (pageSize <= 0)
				pageSize = 10;
			var names = people.ToDictionary (p => p.Id, p => FollowUser (p) ["name"].GetValue<string> ());
			var items = new List<(long time, JsonObject item)> ();
			if (filter.Count == 0 || filter.Contains ("distance"))
				foreach (var day in store.FeedDays (names.Keys, since, until))
					items.Add ((day.First, FeedItem (store, "distance", day.Id, "Day:" + day.Id, day.UserId, names [day.UserId], (int)Math.Round (day.Meters), day.First, day.Last, new JsonObject {
						["_id"] = day.Id, ["id"] = day.Id, ["workoutId"] = day.Id, ["type"] = "walk",
						["distance"] = (int)Math.Round (day.Meters), ["calories"] = (int)Math.Round (day.CaloriesBurned), ["duration"] = (long)(day.ActiveMinutes * 60000),
					})));
			if (filter.Count == 0 || filter.Contains ("caloriesConsumed"))
				foreach (var (log, time, food) in store.FeedFoods (names.Keys, since, until)) {
					var servings = JsonNode.Parse (food.Servings).AsArray ();
					int index = Math.Max (0, servings.Select (s => (string)s ["serving_id"]).ToList ().IndexOf (log.ServingId));
					double calories = double.TryParse ((string)servings [index]?["calories"], NumberStyles.Float, CultureInfo.InvariantCulture, out double c) ? c : 0;
					items.Add ((time, FeedItem (store, "caloriesConsumed", log.Id, "Food:" + log.Id, log.UserId, names [log.UserId], (int)Math.Round (calories * log.Servings), time, time, new JsonObject {
						["_id"] = log.Id, ["id"] = log.Id, ["userId"] = log.UserId, ["meal"] = log.Meal, ["date"] = log.Date, ["timestamp"] = log.Timestamp,
						["servings"] = (int)Math.Round (log.Servings, MidpointRounding.AwayFromZero), ["servingSize"] = index,
						["food"] = new JsonObject {
							["food_id"] = food.Id, ["food_name"] = food.Name, ["brand_name"] = food.Brand, ["food_type"] = food.Type,
							["servings"] = new JsonObject { ["serving"] = servings },
						},
					})));
				}
			var pageItems = items.OrderByDescending (i => i.time).Skip (page * pageSize).Take (pageSize).Select (i => (JsonNode)i.item);
			return Results.Json (new JsonObject { ["success"] = true, ["items"] = new JsonArray (pageItems.ToArray ()) });
		}

		static JsonObject FeedItem (Store store, string type, string id, string entity, string userId, string userName, int value, long start, long end, JsonObject related)
		{
			var comments = store.Comments (entity).Select (c => CommentJson (store, c)).ToArray ();
			return new JsonObject {
				["_id"] = id, ["id"] = id, ["type"] = type, ["userId"] = userId, ["userName"] = userName, ["value"] = value,
				["startTime"] = start, ["endTime"] = end, ["duration"] = end - start, ["relatedID"] = id, ["entity"] = entity,
				["related"] = related, ["comments"] = new JsonObject { ["count"] = comments.Length, ["comments"] = new JsonArray (comments) },
			};
		}
	}
}
