/*
 * The web-service stand-in's SQLite file (sqlite-net-pcl, as the app uses): accounts with their
 * profile as the app last sent it, the tokens handed out, the Facebook persons linked to accounts,
 * the user's equipment, user logs and notifications. One connection, used under a lock; every
 * query takes its values as parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using SQLite;

namespace FenrevioServer
{
	[Table ("users")]
	public class UserRow
	{
		[PrimaryKey] public string Id { get; set; }
		[Unique, Collation ("NOCASE"), NotNull] public string Username { get; set; }
		[Unique, Collation ("NOCASE"), NotNull] public string Email { get; set; }
		public string PasswordHash { get; set; }
		public string PasswordSalt { get; set; }
		public string Created { get; set; }
		public bool Premium { get; set; }
		/// <summary>The user's personal, privacy, fitnessBand, ... objects as JSON.</summary>
		public string Profile { get; set; }
	}

	[Table ("tokens")]
	public class TokenRow
	{
		[PrimaryKey] public string AccessToken { get; set; }
		[Unique] public string RefreshToken { get; set; }
		[Indexed] public string UserId { get; set; }
		/// <summary>Unix seconds after which the access token is refused.</summary>
		public long ExpiresAt { get; set; }
	}

	/// <summary>A Facebook person (the id in the tokens of its login page) linked to an account.</summary>
	[Table ("facebook_links")]
	public class FacebookLinkRow
	{
		[PrimaryKey] public string PersonId { get; set; }
		[Indexed] public string UserId { get; set; }
	}

	[Table ("equipment")]
	public class EquipmentRow
	{
		[PrimaryKey] public string Id { get; set; }
		[Indexed] public string UserId { get; set; }
		public string Identifier { get; set; }
		public string SoftwareNumber { get; set; }
		public string Created { get; set; }
	}

	[Table ("user_logs")]
	public class UserLogRow
	{
		[PrimaryKey] public string Id { get; set; }
		[Indexed] public string UserId { get; set; }
		/// <summary>Unix milliseconds.</summary>
		public long Time { get; set; }
		public string Type { get; set; }
		public double Value { get; set; }
	}

	[Table ("notifications")]
	public class NotificationRow
	{
		[PrimaryKey] public string Id { get; set; }
		[Indexed] public string UserId { get; set; }
		public string Type { get; set; }
		public string Description { get; set; }
		public string TargetUrl { get; set; }
		public string Meta { get; set; }
		public string Created { get; set; }
		public bool Viewed { get; set; }
		public bool Discarded { get; set; }
	}

	public partial class Store
	{
		readonly SQLiteConnection db;
		readonly object gate = new object ();

		public Store (string path)
		{
			db = new SQLiteConnection (path);
			db.CreateTable<UserRow> ();
			db.CreateTable<TokenRow> ();
			db.CreateTable<FacebookLinkRow> ();
			db.CreateTable<EquipmentRow> ();
			db.CreateTable<UserLogRow> ();
			db.CreateTable<NotificationRow> ();
		}

		public static string NewId (int bytes = 12) => Convert.ToHexString (RandomNumberGenerator.GetBytes (bytes)).ToLowerInvariant ();

		public static string Now () => DateTime.UtcNow.ToString ("yyyy-MM-ddTHH:mm:ss.fffZ");

		// -- accounts --

		/// <summary>Makes an account, or says why not: 400 a field missing, 409 the username or email taken.</summary>
		public (UserRow user, int status, string error) CreateUser (string username, string email, string password, JsonObject personal)
		{
			if (string.IsNullOrWhiteSpace (username) || string.IsNullOrWhiteSpace (email) || string.IsNullOrEmpty (password))
				return (null, 400, "Username, email and password are required.");
			lock (gate) {
				if (db.FindWithQuery<UserRow> ("SELECT * FROM users WHERE Username = ?", username.Trim ()) != null)
					return (null, 409, "That username is already taken.");
				if (db.FindWithQuery<UserRow> ("SELECT * FROM users WHERE Email = ?", email.Trim ()) != null)
					return (null, 409, "An account with that email already exists.");
				var salt = RandomNumberGenerator.GetBytes (16);
				var profile = new JsonObject {
					["personal"] = personal,
					["privacy"] = new JsonObject { ["privateProfile"] = false, ["approveFollowers"] = false },
					["sharing"] = new JsonObject { ["shareAutomatically"] = false },
					["fitnessBand"] = new JsonObject {
						["calculateStepsForCycle"] = false, ["wearWhileUsingEquipment"] = false, ["wearWhileUsingOutsideApp"] = false,
						["remindToSync"] = false, ["sendTrainingNotifications"] = false,
					},
				};
				var user = new UserRow {
					Id = NewId (), Username = username.Trim (), Email = email.Trim (),
					PasswordSalt = Convert.ToBase64String (salt), PasswordHash = Hash (password, salt),
					Created = Now (), Profile = profile.ToJsonString (),
				};
				db.Insert (user);
				return (user, 201, null);
			}
		}

		static string Hash (string password, byte[] salt) =>
			Convert.ToBase64String (Rfc2898DeriveBytes.Pbkdf2 (password, salt, 100000, HashAlgorithmName.SHA256, 32));

		/// <summary>The account whose username or email this is, if the password is its own.</summary>
		public UserRow CheckPassword (string usernameOrEmail, string password)
		{
			if (string.IsNullOrEmpty (usernameOrEmail) || string.IsNullOrEmpty (password))
				return null;
			UserRow user;
			lock (gate)
				user = db.FindWithQuery<UserRow> ("SELECT * FROM users WHERE Username = ? OR Email = ?", usernameOrEmail.Trim (), usernameOrEmail.Trim ());
			if (user == null)
				return null;
			var expected = Convert.FromBase64String (user.PasswordHash);
			var given = Convert.FromBase64String (Hash (password, Convert.FromBase64String (user.PasswordSalt)));
			return CryptographicOperations.FixedTimeEquals (expected, given) ? user : null;
		}

		public UserRow FindUser (string id)
		{
			lock (gate)
				return db.Find<UserRow> (id);
		}

		public void SaveProfile (UserRow user, JsonObject profile)
		{
			user.Profile = profile.ToJsonString ();
			lock (gate)
				db.Execute ("UPDATE users SET Profile = ? WHERE Id = ?", user.Profile, user.Id);
		}

		// -- tokens --

		public TokenRow IssueToken (string userId, long lifetimeSeconds)
		{
			var token = new TokenRow {
				AccessToken = NewId (32), RefreshToken = NewId (32), UserId = userId,
				ExpiresAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds () + lifetimeSeconds,
			};
			lock (gate)
				db.Insert (token);
			return token;
		}

		/// <summary>The user of an access token that has not expired.</summary>
		public UserRow UserOfAccessToken (string accessToken)
		{
			if (string.IsNullOrEmpty (accessToken))
				return null;
			lock (gate) {
				var token = db.FindWithQuery<TokenRow> ("SELECT * FROM tokens WHERE AccessToken = ? AND ExpiresAt > ?",
				                                        accessToken, DateTimeOffset.UtcNow.ToUnixTimeSeconds ());
				return token == null ? null : db.Find<UserRow> (token.UserId);
			}
		}

		/// <summary>The user of a refresh token. It stays good, as does its access token until it expires: the app may
		/// renew twice at once (at each start and on a 401) and still uses the old token in requests under way.</summary>
		public UserRow UseRefreshToken (string refreshToken)
		{
			if (string.IsNullOrEmpty (refreshToken))
				return null;
			lock (gate) {
				var token = db.FindWithQuery<TokenRow> ("SELECT * FROM tokens WHERE RefreshToken = ?", refreshToken);
				return token == null ? null : db.Find<UserRow> (token.UserId);
			}
		}

		// -- Facebook links --

		public UserRow UserOfFacebook (string personId)
		{
			lock (gate) {
				var link = db.Find<FacebookLinkRow> (personId);
				return link == null ? null : db.Find<UserRow> (link.UserId);
			}
		}

		public void LinkFacebook (string personId, string userId)
		{
			lock (gate)
				db.InsertOrReplace (new FacebookLinkRow { PersonId = personId, UserId = userId });
		}

		public void UnlinkFacebook (string userId)
		{
			lock (gate)
				db.Execute ("DELETE FROM facebook_links WHERE UserId = ?", userId);
		}

		// -- equipment --

		public EquipmentRow GetOrCreateEquipment (string userId, string identifier, string softwareNumber)
		{
			lock (gate) {
				var row = db.FindWithQuery<EquipmentRow> ("SELECT * FROM equipment WHERE UserId = ? AND Identifier = ?", userId, identifier);
				if (row == null) {
					row = new EquipmentRow { Id = NewId (), UserId = userId, Identifier = identifier, SoftwareNumber = softwareNumber, Created = Now () };
					db.Insert (row);
				}
				return row;
			}
		}

		public List<EquipmentRow> Equipment (string userId)
		{
			lock (gate)
				return db.Query<EquipmentRow> ("SELECT * FROM equipment WHERE UserId = ? ORDER BY Created", userId);
		}

		// -- user logs --

		public UserLogRow AddUserLog (string userId, long time, string type, double value)
		{
			var row = new UserLogRow { Id = NewId (), UserId = userId, Time = time, Type = type, Value = value };
			lock (gate)
				db.Insert (row);
			return row;
		}

		/// <summary>The user's logs, newest first, of one type (or all) with a time between after and before.</summary>
		public List<UserLogRow> UserLogs (string userId, long? before, long? after, string type)
		{
			var sql = "SELECT * FROM user_logs WHERE UserId = ?";
			var args = new List<object> { userId };
			if (before != null) { sql += " AND Time < ?"; args.Add (before.Value); }
			if (after != null) { sql += " AND Time > ?"; args.Add (after.Value); }
			if (!string.IsNullOrEmpty (type)) { sql += " AND Type = ?"; args.Add (type); }
			lock (gate)
				return db.Query<UserLogRow> (sql + " ORDER BY Time DESC", args.ToArray ());
		}

		// -- notifications --

		public List<NotificationRow> UnviewedNotifications (string userId)
		{
			lock (gate)
				return db.Query<NotificationRow> ("SELECT * FROM notifications WHERE UserId = ? AND Viewed = 0 ORDER BY Created DESC", userId);
		}
	}
}
