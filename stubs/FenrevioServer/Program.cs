/*
 * Stands in for the app's web service, the host behind BaseRestRequest.DefaultFenrevioUrl (point the
 * app at it with the shared preference api:baseUrl). It keeps what the app sends in its own SQLite
 * file (Store) and answers from that, in the shapes the app's request and response classes read:
 *   POST oauth/token            password grant (JSON body, username or email), refresh_token grant
 *                               (form) and external grant with provider facebook (the Facebook token);
 *                               a wrong login answers 400 with an error, which the app reads as a failed
 *                               sign-in; a Facebook person linked to no account answers without a token
 *                               or an error, which the app reads as "no account yet"
 *   GET  v1/me                  the token's account (NewMeResponse)
 *   POST user/register          form login[fenrevio][username|email|password|firstname|lastname]
 *   POST v1/users               JSON {email, username, first_name, last_name, password, gender, birthday,
 *                               facebook_token}; the account is linked to the token's Facebook person
 *   GET  user/facebook/connect  ?access_token&token: links the token's Facebook person to the user;
 *                               user/facebook/disconnect ?access_token unlinks the user's
 *   GET  user/{userId}/detail   the stored user (UserDetailsResponse), no token
 *   POST user/update            ?access_token, body the user; keeps its personal, privacy, ... parts
 *   POST v1/user_logs           {time, type, value};  GET v1/user_logs ?before&after&type, newest first
 *   GET  user/equipment/get-create ?userId&softwareNumber&id
 *   GET  notifications/unviewed ?access_token
 * The user's followRequests, followers, pendingFollowing and following come from the follows kept
 * (SocialEndpoints); messages and comments are in MessageEndpoints, the news feed in FeedEndpoints.
 * Authorised endpoints take the token as the app sends it (Bearer header, else access_token in the
 * query); a token unknown or expired answers 401 with the body "Unauthorized", the word on which
 * BaseRestRequest renews the user's token and runs the request again.
 * Run: dotnet run --project stubs/FenrevioServer -- --urls http://127.0.0.1:5080 [--db FILE]
 * [--tokenLifetime SECONDS]; the database defaults to fenrevio.db in the working
 * folder (the project's own under dotnet run).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace FenrevioServer
{
	public static class Program
	{
		public static void Main (string[] args)
		{
			Server.Build (args).Run ();
		}
	}

	public static partial class Server
	{
		/// <summary>The user's parts that user/update keeps, as the app sends them.</summary>
		static readonly string[] ProfileParts = { "personal", "health", "privacy", "calendar", "account", "sharing", "fitnessBand" };

		/// <summary>The answers every endpoint file gives: an unknown or expired token, and a refusal with its reason.</summary>
		static IResult Unauthorized () => Results.Text ("Unauthorized", "text/plain", statusCode: 401);
		static IResult Error (int status, string error) => Results.Json (new { success = false, error }, statusCode: status);

		public static WebApplication Build (string[] args)
		{
			var builder = WebApplication.CreateBuilder (args);
			builder.Logging.SetMinimumLevel (LogLevel.Warning);
			var store = new Store (builder.Configuration ["db"] ?? Path.Combine (Directory.GetCurrentDirectory (), "fenrevio.db"));
			long tokenLifetime = long.TryParse (builder.Configuration ["tokenLifetime"], out var seconds) ? seconds : 3600;
			var app = builder.Build ();
			UserRow Caller (HttpRequest request)
			{
				string header = request.Headers.Authorization.ToString ();
				string token = header.StartsWith ("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring (7).Trim () : request.Query ["access_token"].ToString ();
				return store.UserOfAccessToken (token);
			}

			app.MapPost ("oauth/token", async (HttpRequest request) => {
				var fields = await ReadFields (request);
				string grant = fields.GetValueOrDefault ("grant_type");
				bool facebook = grant == "external" && fields.GetValueOrDefault ("provider") == "facebook";
				string person = facebook ? FacebookPerson (fields.GetValueOrDefault ("access_token")) : null;
				UserRow user = grant == "password" ? store.CheckPassword (fields.GetValueOrDefault ("username"), fields.GetValueOrDefault ("password"))
					: grant == "refresh_token" ? store.UseRefreshToken (fields.GetValueOrDefault ("refresh_token"))
					: person != null ? store.UserOfFacebook (person)
					: null;
				if (user == null && person != null)
					return Results.Json (new { success = false, code = "no_account", message = "No account is linked to this Facebook person yet." }, statusCode: 404);
				if (user == null) {
					string code = grant == "password" || grant == "refresh_token" || facebook ? "invalid_grant" : "unsupported_grant_type";
					string message = grant == "password" ? "Wrong username or password." : grant == "refresh_token" ? "The refresh token is not valid."
						: facebook ? "The Facebook token is not valid." : "This grant type is not supported.";
					return Results.Json (new { success = false, error = code, code, message }, statusCode: 400);
				}
				var token = store.IssueToken (user.Id, tokenLifetime);
				return Results.Json (new { success = true, access_token = token.AccessToken, refresh_token = token.RefreshToken, token_type = "Bearer", expires_in = tokenLifetime });
			});

			app.MapGet ("v1/me", (HttpRequest request) => {
				var user = Caller (request);
				return user == null ? Unauthorized () : Results.Json (UserInfo (user));
			});

			app.MapPost ("user/register", async (HttpRequest request) => {
				var fields = await ReadFields (request);
				string Field (string name) => fields.GetValueOrDefault ("login[fenrevio][" + name + "]");
				var personal = new JsonObject { ["firstname"] = Field ("firstname"), ["lastname"] = Field ("lastname") };
				var (user, status, error) = store.CreateUser (Field ("username"), Field ("email"), Field ("password"), personal);
				return user == null ? Error (status, error) : Results.Json (new JsonObject { ["success"] = true, ["user"] = UserJson (store, user) });
			});

			app.MapPost ("v1/users", async (HttpRequest request) => {
				var fields = await ReadFields (request);
				var personal = new JsonObject {
					["firstname"] = fields.GetValueOrDefault ("first_name"), ["lastname"] = fields.GetValueOrDefault ("last_name"),
					["gender"] = fields.GetValueOrDefault ("gender"), ["birthday"] = fields.GetValueOrDefault ("birthday"),
				};
				string facebook = fields.GetValueOrDefault ("facebook_token"), person = FacebookPerson (facebook);
				if (facebook != null && person == null)
					return Error (400, "The Facebook token is not valid.");
				var (user, status, error) = store.CreateUser (fields.GetValueOrDefault ("username"), fields.GetValueOrDefault ("email"), fields.GetValueOrDefault ("password"), personal);
				if (user != null && person != null)
					store.LinkFacebook (person, user.Id);
				return user == null ? Error (status, error) : Results.Json (UserInfo (user), statusCode: 201);
			});

			app.MapGet ("user/facebook/connect", (HttpRequest request) => {
				var user = Caller (request);
				if (user == null)
					return Unauthorized ();
				string person = FacebookPerson (request.Query ["token"]);
				if (person == null)
					return Error (400, "The Facebook token is not valid.");
				store.LinkFacebook (person, user.Id);
				return Results.Json (new { success = true });
			});

			app.MapGet ("user/facebook/disconnect", (HttpRequest request) => {
				var user = Caller (request);
				if (user == null)
					return Unauthorized ();
				store.UnlinkFacebook (user.Id);
				return Results.Json (new { success = true });
			});

			app.MapGet ("user/{userId}/detail", (string userId) => {
				var user = store.FindUser (userId);
				return user == null ? Error (404, "User not found.") : Results.Json (new JsonObject { ["success"] = true, ["user"] = UserJson (store, user) });
			});

			app.MapPost ("user/update", async (HttpRequest request) => {
				var user = Caller (request);
				if (user == null)
					return Unauthorized ();
				if (await ReadJson (request) is not JsonObject sent)
					return Error (400, "The body must be the user as JSON.");
				var profile = JsonNode.Parse (user.Profile).AsObject ();
				foreach (var part in ProfileParts)
					if (sent [part] is JsonObject value)
						profile [part] = value.DeepClone ();
				store.SaveProfile (user, profile);
				return Results.Json (new JsonObject { ["success"] = true, ["user"] = UserJson (store, user) });
			});

			app.MapPost ("v1/user_logs", async (HttpRequest request) => {
				var user = Caller (request);
				if (user == null)
					return Unauthorized ();
				var fields = await ReadFields (request);
				if (!long.TryParse (fields.GetValueOrDefault ("time"), NumberStyles.Integer, CultureInfo.InvariantCulture, out long time)
				    || !double.TryParse (fields.GetValueOrDefault ("value"), NumberStyles.Float, CultureInfo.InvariantCulture, out double value)
				    || string.IsNullOrEmpty (fields.GetValueOrDefault ("type")))
					return Error (400, "time, type and value are required.");
				var log = store.AddUserLog (user.Id, time, fields ["type"], value);
				var answer = LogJson (log);
				answer ["success"] = true;
				return Results.Json (answer, statusCode: 201);
			});

			app.MapGet ("v1/user_logs", (HttpRequest request) => {
				var user = Caller (request);
				if (user == null)
					return Unauthorized ();
				long? Bound (string name) => long.TryParse (request.Query [name], out long v) ? v : null;
				var logs = store.UserLogs (user.Id, Bound ("before"), Bound ("after"), request.Query ["type"].ToString ());
				return Results.Json (new JsonArray (logs.Select (l => (JsonNode)LogJson (l)).ToArray ()));
			});

			app.MapGet ("user/equipment/get-create", (HttpRequest request) => {
				string userId = request.Query ["userId"], identifier = request.Query ["id"], softwareNumber = request.Query ["softwareNumber"];
				if (string.IsNullOrEmpty (userId) || string.IsNullOrEmpty (identifier) || string.IsNullOrEmpty (softwareNumber))
					return Error (400, "userId, softwareNumber and id are required.");
				if (store.FindUser (userId) == null)
					return Error (404, "User not found.");
				var row = store.GetOrCreateEquipment (userId, identifier, softwareNumber);
				return Results.Json (new { success = true, equipment = new { _id = row.Id, userId = row.UserId, id = row.Identifier, softwareNumber = row.SoftwareNumber, created = row.Created } });
			});

			app.MapGet ("notifications/unviewed", (HttpRequest request) => {
				var user = Caller (request);
				if (user == null)
					return Unauthorized ();
				var docs = store.UnviewedNotifications (user.Id).Select (n => (JsonNode)new JsonObject {
					["_id"] = n.Id, ["userId"] = n.UserId, ["type"] = n.Type, ["description"] = n.Description, ["targetUrl"] = n.TargetUrl,
					["meta"] = n.Meta == null ? new JsonObject () : JsonNode.Parse (n.Meta), ["created"] = n.Created,
					["viewed"] = n.Viewed, ["discarded"] = n.Discarded,
				});
				return Results.Json (new JsonObject { ["success"] = true, ["docs"] = new JsonArray (docs.ToArray ()) });
			});

			MapFood (app, store, Caller);
			MapSocial (app, store, Caller);
			MapActivity (app, store, Caller);
			MapSettings (app, store, Caller);
			MapFirmware (app, builder.Configuration ["firmware"] ?? Path.Combine (AppContext.BaseDirectory, "firmware"));
			MapMessages (app, store, Caller);
			MapFeed (app, store, Caller);
			return app;
		}

		/// <summary>The Facebook person a token of Facebook's login page stands for (fb.ID.FIRST.LAST, as the Facebook stand-in makes them), else null.</summary>
		static string FacebookPerson (string token)
		{
			var parts = (token ?? "").Split ('.');
			return parts.Length == 4 && parts [0] == "fb" && parts [1].Length > 0 && parts [1].All (char.IsAsciiDigit) ? parts [1] : null;
		}

		/// <summary>The account as v1/me and v1/users answer it (NewMeResponse, NewUserInfoGetResponse).</summary>
		static JsonObject UserInfo (UserRow user)
		{
			var personal = JsonNode.Parse (user.Profile) ["personal"] as JsonObject ?? new JsonObject ();
			return new JsonObject {
				["success"] = true, ["id"] = user.Id, ["username"] = user.Username, ["email"] = user.Email,
				["firstname"] = personal ["firstname"]?.DeepClone (), ["lastname"] = personal ["lastname"]?.DeepClone (),
				["gender"] = personal ["gender"]?.DeepClone (), ["birthday"] = personal ["birthday"]?.DeepClone (),
				["height"] = personal ["height"]?.DeepClone (), ["weight"] = personal ["weightKg"]?.DeepClone (),
				["timezone"] = personal ["timezone"]?.DeepClone (), ["premium"] = user.Premium,
			};
		}

		/// <summary>The user as user/{id}/detail, user/update and user/register answer it (UserDetailsResponse.User).</summary>
		static JsonObject UserJson (Store store, UserRow user)
		{
			var json = JsonNode.Parse (user.Profile).AsObject ();
			var personal = json ["personal"] as JsonObject;
			json ["_id"] = user.Id;
			json ["es_username"] = user.Username;
			json ["es_lusername"] = user.Username.ToLowerInvariant ();
			json ["es_firstname"] = personal?["firstname"]?.DeepClone ();
			json ["es_lastname"] = personal?["lastname"]?.DeepClone ();
			json ["created"] = user.Created;
			json ["login"] = new JsonObject { ["type"] = "fenrevio", ["fenrevio"] = new JsonObject { ["email"] = user.Email, ["username"] = user.Username } };
			json ["equipment"] = new JsonArray (store.Equipment (user.Id).Select (e => (JsonNode)JsonValue.Create (e.Id)).ToArray ());
			json ["linkedUsers"] = new JsonArray ();
			var follows = store.Follows (user.Id);
			JsonArray Ids (IEnumerable<string> ids) => new JsonArray (ids.Select (id => (JsonNode)id).ToArray ());
			json ["followRequests"] = Ids (follows.Where (f => f.FolloweeId == user.Id && f.Pending).Select (f => f.FollowerId));
			json ["followers"] = Ids (follows.Where (f => f.FolloweeId == user.Id && !f.Pending).Select (f => f.FollowerId));
			json ["pendingFollowing"] = Ids (follows.Where (f => f.FollowerId == user.Id && f.Pending).Select (f => f.FolloweeId));
			json ["following"] = Ids (follows.Where (f => f.FollowerId == user.Id && !f.Pending).Select (f => f.FolloweeId));
			return json;
		}

		static JsonObject LogJson (UserLogRow log) => new JsonObject {
			["id"] = log.Id, ["user_id"] = log.UserId, ["time"] = log.Time, ["type"] = log.Type, ["value"] = log.Value,
		};

		static async Task<JsonNode> ReadJson (HttpRequest request)
		{
			try {
				return await JsonNode.ParseAsync (request.Body);
			} catch (JsonException) {
				return null;
			}
		}

		/// <summary>A form body's fields, or a JSON object body's top-level values as text.</summary>
		static async Task<Dictionary<string, string>> ReadFields (HttpRequest request)
		{
			if (request.HasFormContentType)
				return (await request.ReadFormAsync ()).ToDictionary (f => f.Key, f => f.Value.ToString ());
			var fields = new Dictionary<string, string> ();
			if (await ReadJson (request) is JsonObject body)
				foreach (var (name, value) in body)
					if (value is JsonValue plain)
						fields [name] = plain.TryGetValue (out string text) ? text : plain.ToJsonString ();
			return fields;
		}
	}
}
