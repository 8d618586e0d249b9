/*
 * The web-service stand-in's activity side, as the app's sync calls it:
 *   GET  activities/daily/get ?access_token&startTime&endTime (unix ms)&unique&items: the caller's
 *                        reported amounts (activities/daily/report and /update, SocialEndpoints) that
 *                        start in the range, one list each of steps, distance, caloriesBurned,
 *                        caloriesConsumed, active, sleep and heartRate, every item {_id, userId,
 *                        value, startTime, endTime[, typeDetails]} (DailyActivitiesResponse); a user
 *                        with none gets empty lists. The foods logged in the range (food/log) are
 *                        calories consumed too, each with the food log and its food as related, the
 *                        calories as the app counts them (a serving's, rounded, times the servings)
 *   POST v1/activity_logs {type, start, end, duration (ms), workout_id, redundant, stats}: keeps the
 *                        workout in the caller's activity logs and answers it (ActivityLogsResponse,
 *                        with its summary: calories, meters and steps at their running total, bpm
 *                        average and maximum)
 *   GET  v1/activity_logs ?after&before&type (unix ms): the caller's logs in that time, as the POST
 *                        answers each (a second phone or a reinstall takes them back)
 *   GET  v1/activity_logs/types ?access_token: the activities a workout can be logged as
 *                        (PossibleActivitiesResponse: name, type, calorieRate in calories a minute,
 *                        from the activity's MET and the caller's weight, 70 kg when none is known)
 *   GET  activities/daily-target/get ?access_token&goals: the caller's targets (UserGoalsResponse;
 *                        all 0 until the user sets them)
 *   POST activities/daily-target/set {access_token, goals {steps, meters, caloriesBurned,
 *                        caloriesConsumed, netCalories, sleep (minutes)}}: keeps them
 */
using System;
using System.Globalization;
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

		/// <summary>The activity types a workout is logged as (ActivityLogsRequestCore.FilterType's names), with their METs.</summary>
		static readonly (string name, string type, double met)[] ActivityTypes = {
			("Aerobics", "aerobics", 7.3), ("Basketball", "basketball", 6.5), ("Bicycling", "bicycling", 7.5),
			("Dancing", "dancing", 5.0), ("Golf", "golf", 4.8), ("Hiking", "hiking", 6.0), ("Rowing", "rowing", 7.0),
			("Running", "run", 9.8), ("Soccer", "soccer", 7.0), ("Spinning", "spinning", 8.5),
			("Stair Climbing", "stairclimbing", 8.8), ("Swimming", "swimming", 6.0), ("Tennis", "tennis", 7.3),
			("Walking", "walk", 3.5), ("Weight Lifting", "weightlifting", 3.5), ("Yoga", "yoga", 2.5),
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
				foreach (var (log, food) in store.LoggedFoods (user.Id)) {
					long time = FoodLogTime (log);
					var serving = food == null ? null : JsonNode.Parse (food.Servings).AsArray ().FirstOrDefault (v => v?["serving_id"]?.ToString () == log.ServingId);
					if (time < start || time >= end || serving == null)
						continue;
					double.TryParse (serving ["calories"]?.ToString (), NumberStyles.Float, CultureInfo.InvariantCulture, out double calories);
					answer ["caloriesConsumed"].AsArray ().Add (new JsonObject {
						["_id"] = log.Id, ["userId"] = log.UserId, ["value"] = (int)(Math.Round (calories) * log.Servings),
						["startTime"] = time, ["endTime"] = time, ["relatedId"] = log.Id,
						["related"] = new JsonObject {
							["_id"] = log.Id, ["userId"] = log.UserId, ["foodId"] = log.FoodId, ["servingId"] = log.ServingId, ["servings"] = log.Servings,
							["meal"] = log.Meal, ["timestamp"] = log.Timestamp, ["date"] = log.Date,
							["food"] = new JsonObject {
								["food_id"] = food.Id, ["food_name"] = food.Name, ["brand_name"] = food.Brand, ["food_type"] = food.Type,
								["servings"] = new JsonObject { ["serving"] = JsonNode.Parse (food.Servings) },
							},
						},
					});
				}
				return Results.Json (answer);
			});

			app.MapPost ("v1/activity_logs", async (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				var body = await ReadJson (request) as JsonObject;
				long Number (string name) => body?[name] is JsonValue v && v.TryGetValue (out long n) ? n : 0;
				string type = body?["type"]?.ToString ();
				if (string.IsNullOrEmpty (type) || Number ("start") <= 0 || Number ("end") < Number ("start"))
					return Error (400, "type, start and end are required.");
				var log = store.AddActivityLog (new ActivityLogRow {
					UserId = user.Id, Type = type, Start = Number ("start"), End = Number ("end"), Duration = Number ("duration"),
					WorkoutId = (body ["workout_id"] ?? body ["list_workout_id"])?.ToString (), Redundant = body ["redundant"]?.ToString () == "true",
					Stats = (body ["stats"] as JsonObject ?? new JsonObject ()).ToJsonString (),
				});
				var answer = ActivityLogJson (log);
				answer ["success"] = true;
				return Results.Json (answer, statusCode: 201);
			});

			app.MapGet ("v1/activity_logs", (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				long Bound (string name) => long.TryParse (request.Query [name], out long n) ? n : 0;
				var logs = store.ActivityLogs (user.Id, Bound ("after"), Bound ("before"), request.Query ["type"].ToString ());
				return Results.Json (new JsonArray (logs.Select (l => (JsonNode)ActivityLogJson (l)).ToArray ()));
			});

			app.MapGet ("v1/activity_logs/types", (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				var personal = JsonNode.Parse (user.Profile) ["personal"];
				double weightKg = double.TryParse (personal?["weightKg"]?.ToString (), NumberStyles.Float, CultureInfo.InvariantCulture, out double kg) && kg > 0 ? kg : 70;
				return Results.Json (new JsonArray (ActivityTypes.Select (t => (JsonNode)new JsonObject {
					["name"] = t.name, ["type"] = t.type, ["calorieRate"] = Math.Round (t.met * weightKg / 60, 2),
				}).ToArray ()));
			});

			app.MapGet ("activities/daily-target/get", (HttpRequest request) => {
				var user = caller (request);
				return user == null ? Unauthorized () : Results.Json (new JsonObject { ["success"] = true, ["goals"] = TargetsJson (store.DailyTargets (user.Id)) });
			});

			app.MapPost ("activities/daily-target/set", async (HttpRequest request) => {
				var body = await ReadJson (request) as JsonObject;
				var user = store.UserOfAccessToken (body?["access_token"]?.ToString ());
				if (user == null)
					return Unauthorized ();
				if (body ["goals"] is not JsonObject goals)
					return Error (400, "goals are required.");
				int Goal (string name) => goals [name] is JsonValue v && v.TryGetValue (out int n) ? n : 0;
				store.SaveDailyTargets (new DailyTargetRow {
					UserId = user.Id, Steps = Goal ("steps"), Meters = Goal ("meters"), CaloriesBurned = Goal ("caloriesBurned"),
					CaloriesConsumed = Goal ("caloriesConsumed"), NetCalories = Goal ("netCalories"), Sleep = Goal ("sleep"),
				});
				return Results.Json (new JsonObject { ["success"] = true, ["goals"] = TargetsJson (store.DailyTargets (user.Id)) });
			});
		}

		/// <summary>A food log's time in unix ms: the app sends it as "yyyy-MM-dd HH:mm:ss +0000" (UTC).</summary>
		static long FoodLogTime (FoodLogRow log) =>
			DateTime.TryParseExact ((log.Timestamp ?? "").Split (" +") [0], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
			                        DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var at)
				? new DateTimeOffset (at).ToUnixTimeMilliseconds () : -1;

		static JsonObject TargetsJson (DailyTargetRow t) => new JsonObject {
			["steps"] = t.Steps, ["meters"] = t.Meters, ["caloriesBurned"] = t.CaloriesBurned,
			["caloriesConsumed"] = t.CaloriesConsumed, ["netCalories"] = t.NetCalories, ["sleep"] = t.Sleep,
		};

		/// <summary>A workout as ActivityLogsResponse reads it, its summary worked out from its stats.</summary>
		static JsonObject ActivityLogJson (ActivityLogRow log)
		{
			var stats = JsonNode.Parse (log.Stats).AsObject ();
			double[] Values (string series) => (stats [series] as JsonArray ?? new JsonArray ())
				.Select (p => p?["value"] is JsonValue v && v.TryGetValue (out double d) ? d : 0).ToArray ();
			double Total (string series) => Values (series).DefaultIfEmpty ().Max ();
			var bpm = Values ("bpm").Where (b => b > 0).ToArray ();
			return new JsonObject {
				["id"] = log.Id, ["user_id"] = log.UserId, ["type"] = log.Type, ["start"] = log.Start, ["end"] = log.End,
				["duration"] = log.Duration, ["workout_id"] = log.WorkoutId, ["stats"] = stats,
				["summary"] = new JsonObject {
					["total_calories"] = Total ("calories"), ["total_meters"] = Total ("meters"), ["total_steps"] = (int)Total ("steps"),
					["total_elevation_gain"] = Total ("elevation"), ["average_bpm"] = bpm.Length > 0 ? Math.Round (bpm.Average ()) : 0,
					["max_bpm"] = bpm.DefaultIfEmpty ().Max (),
				},
			};
		}
	}
}
