/*
 * The web-service stand-in's social side, as the friends and leaderboard screens call it:
 *   GET  user/lookup     ?query&access_token: users whose username, email or name holds the query
 *                        (UserLookupResponse: users [{id, username, name}])
 *   GET  user/follow     ?userId&action (follow|unfollow|approve|ignore|remove)&access_token
 *   GET  user/following  ?access_token: the users the caller follows (UserFollowingResponse)
 *   POST activities/daily/report, activities/daily/update: a DailyActivitiesLogBody; keeps its steps,
 *                        distance (meters), calories burned and consumed, sleep, heart rate and active
 *                        time (activities/daily/get, ActivityEndpoints, gives them back)
 *   GET  user/profile/{size}/{userId}: redirects to the user's picture; no pictures are uploaded
 *                        here, so every user has the default one (a grey dot, PNG)
 *   GET  activities/leaderboard ?access_token&options[daily]&options[allTime]&options[categories][]:
 *                        the caller and the users they follow, ranked by their reported totals of
 *                        today (UTC) and of all time (LeaderboardResponse)
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace FenrevioServer
{
	public static partial class Server
	{
		/// <summary>The picture of a user who has none: one grey pixel, PNG.</summary>
		static readonly byte[] DefaultPicture = Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGM4AAAAwgDBUl5XUQAAAABJRU5ErkJggg==");
		static readonly string[] LeaderboardCategories = { "steps", "meters", "caloriesBurned", "caloriesConsumed" };

		static void MapSocial (WebApplication app, Store store, Func<HttpRequest, UserRow> caller)
		{
			app.MapGet ("user/lookup", (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				string query = request.Query ["query"];
				if (string.IsNullOrWhiteSpace (query))
					return Error (400, "query is required.");
				var users = store.LookupUsers (query, user.Id).Select (u => (JsonNode)FollowUser (u));
				return Results.Json (new JsonObject { ["success"] = true, ["users"] = new JsonArray (users.ToArray ()) });
			});

			app.MapGet ("user/follow", (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				var other = store.FindUser (request.Query ["userId"]);
				if (other == null || other.Id == user.Id)
					return Error (404, "User not found.");
				return store.Follow (user, other, request.Query ["action"]) ? Results.Json (new { success = true }) : Error (400, "Unknown action.");
			});

			app.MapGet ("user/following", (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				var following = store.Following (user.Id).Select (u => (JsonNode)FollowUser (u));
				return Results.Json (new JsonObject { ["success"] = true, ["following"] = new JsonArray (following.ToArray ()) });
			});

			app.MapGet ("user/profile/{size}/{userId}", (string size, string userId, HttpRequest request) =>
				caller (request) == null ? Unauthorized () : Results.Redirect ("/user/picture/default.png"));
			app.MapGet ("user/picture/default.png", () => Results.Bytes (DefaultPicture, "image/png"));

			foreach (var path in new[] { "activities/daily/report", "activities/daily/update" })
				app.MapPost (path, async (HttpRequest request) => {
					var body = await ReadJson (request) as JsonObject;
					var user = store.UserOfAccessToken (body?["access_token"]?.GetValue<string> ());
					if (user == null)
						return Unauthorized ();
					// a sleep has no amount, only its type; calories burned have their activity
					void Keep (string list, string category, string amount, string time, string details = null)
					{
						foreach (var entry in body [list] as JsonArray ?? new JsonArray ())
							if ((amount == null || entry?[amount] != null) && entry?[time] != null)
								store.ReportActivity (user.Id, category, amount == null ? 0 : entry [amount].GetValue<double> (), entry [time].GetValue<long> (),
								                      entry ["endTime"]?.GetValue<long> () ?? entry [time].GetValue<long> (), details == null ? "" : entry [details]?.ToString () ?? "");
					}
					Keep ("steps", "steps", "steps", "startTime");
					Keep ("distance", "meters", "amount", "startTime");
					Keep ("caloriesBurned", "caloriesBurned", "amount", "startTime", "activity");
					Keep ("caloriesConsumed", "caloriesConsumed", "amount", "timeStamp");
					Keep ("sleep", "sleep", null, "startTime", "type");
					Keep ("heartRate", "heartRate", "heartRate", "startTime");
					Keep ("active", "active", "activeTime", "startTime");
					return Results.Json (new { success = true });
				});

			app.MapGet ("activities/leaderboard", (HttpRequest request) => {
				var user = caller (request);
				if (user == null)
					return Unauthorized ();
				var people = new List<UserRow> { user };
				people.AddRange (store.Following (user.Id));
				var categories = request.Query ["options[categories][]"].Where (c => LeaderboardCategories.Contains (c)).ToList ();
				JsonObject Board (long since)
				{
					var board = new JsonObject ();
					foreach (var category in categories)
						board [category] = new JsonArray (people
							.Select (p => (person: p, total: store.ActivityTotal (p.Id, category, since)))
							.Where (r => r.total != null)
							.OrderByDescending (r => r.total.Value.total)
							.Select (r => (JsonNode)new JsonObject {
								["_id"] = r.person.Id, ["name"] = FollowUser (r.person) ["name"]?.DeepClone (),
								["total"] = r.total.Value.total.ToString (System.Globalization.CultureInfo.InvariantCulture),
								["lastUpdated"] = r.total.Value.last.ToString (),
							}).ToArray ());
					return board;
				}
				var answer = new JsonObject { ["success"] = true };
				if (bool.TryParse (request.Query ["options[daily]"], out bool daily) && daily)
					answer ["daily"] = Board (new DateTimeOffset (DateTime.UtcNow.Date).ToUnixTimeMilliseconds ());
				if (bool.TryParse (request.Query ["options[allTime]"], out bool allTime) && allTime)
					answer ["allTime"] = Board (0);
				return Results.Json (answer);
			});
		}

		/// <summary>A user as the lookup and following lists give them: id, username and "first last".</summary>
		static JsonObject FollowUser (UserRow user)
		{
			var personal = JsonNode.Parse (user.Profile) ["personal"];
			string name = (personal?["firstname"]?.ToString () + " " + personal?["lastname"]?.ToString ()).Trim ();
			return new JsonObject { ["id"] = user.Id, ["username"] = user.Username, ["name"] = name.Length > 0 ? name : user.Username };
		}
	}
}
