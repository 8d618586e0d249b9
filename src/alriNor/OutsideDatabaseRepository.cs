/*
 * Opens one SQLite file in the user's personal folder, creates the tables on construction and
 * implements the repository calls on top of it. Save methods follow one pattern. They look up an
 * existing row by a natural key, either the string Id or the owner's UserId. If a row is found,
 * its _pk is copied onto the incoming object so the library updates that row; otherwise the object
 * is inserted. Apart from table creation, each database call goes through a Safe* wrapper that
 * takes a static lock and turns an SQLiteException into a failure value. Per-user data hangs off
 * the row whose IsLoggedIn is true, which CurrentUser finds.
 */
using System;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using SQLiteNetExtensions.Extensions;

namespace alriNor
{
	public class OutsideDatabaseRepository : SQLiteConnection, IOutsideRepository
	{

		/// <summary>
		/// The false goes to sqlite-net's storeDateTimeAsTicks parameter, so DateTime properties
		/// such as Activity.Date are stored as text rather than ticks.
		/// </summary>
		public OutsideDatabaseRepository () : base (DatabaseFilePath, false)
		{
			Initialize ();
		}

		/// <summary>
		/// In sqlite-net, CreateTable adds missing tables and missing columns, so running it on
		/// every construction keeps existing data.
		/// </summary>
		void Initialize ()
		{
			lock (locker) {
				CreateTable<AccessToken> ();
				CreateTable<Activity> ();
				CreateTable<ActivityLog> ();
				CreateTable<Calendar> ();
				CreateTable<Event> ();
				CreateTable<Goal> ();
				CreateTable<HealthScore> ();
				CreateTable<OutsideSettings> ();
				CreateTable<Personal> ();
				CreateTable<Point> ();
				CreateTable<Stats> ();
				CreateTable<StatsCollection> ();
				CreateTable<StatsCollectionSummary> ();
				CreateTable<StatValue> ();
				CreateTable<User> ();
				CreateTable<UserStats> ();
				CreateTable<Workout> ();
			}
		}

		/// <summary>
		/// Static, so every repository instance in the process serializes its database calls
		/// through the same lock.
		/// </summary>
		static object locker = new object ();

		static string DatabaseFilePath {
			get {
				string libraryPath = Environment.GetFolderPath (Environment.SpecialFolder.Personal);
				var path = System.IO.Path.Combine (libraryPath, "OutsideSqlite.db3");
				return path;
			}
		}

		/// <summary>
		/// Matches on the string Id, not _pk. For example, if user Id "u1" is stored at _pk 5, the
		/// incoming object gets _pk 5 and UpdateWithChildren overwrites that row. Otherwise the
		/// user and its cascaded children are inserted recursively.
		/// </summary>
		public bool SaveUser (User user)
		{
			var outsideUser = SafeQuery<User> ("SELECT * FROM User WHERE Id = ?", user.Id).FirstOrDefault ();

			//If the user doesn't exist, insert it
			if (outsideUser == null) {
				return SafeInsertOrReplaceWithChildren (user, true);
			} else {
				user._pk = outsideUser._pk;
				return SafeUpdateWithChildren (user);
			}
		}

		/// <summary>
		/// Works in two steps: it finds the row by Id, then reloads it by _pk with children,
		/// recursively, so related objects are filled in.
		/// </summary>
		public User GetUser (string userId)
		{
			var outsideUser = SafeQuery<User> ("SELECT * FROM User WHERE Id = ?", userId).FirstOrDefault ();

			//If the user doesn't exist just return null
			if (outsideUser == null)
				return outsideUser;	

			var updatedUser = this.SafeGetWithChildren<User> (outsideUser._pk, true);

			return updatedUser;
		}

		/// <summary>
		/// Returns the first row flagged IsLoggedIn, without children. If several rows carry the
		/// flag, SQLite decides which one comes first.
		/// </summary>
		User CurrentUser ()
		{
			var outsideUser = SafeQuery<User> ("SELECT * FROM User WHERE IsLoggedIn = ?", true).FirstOrDefault ();
			return outsideUser;
		}

		public User GetCurrentUser ()
		{
			var outsideUser = CurrentUser ();

			if (outsideUser != null) {

				var updatedUser = this.SafeGetWithChildren<User> (outsideUser._pk, true);
				return updatedUser;

			} else {
				return null;
			}
			
		}

		/// <summary>
		/// Translates the string user Id into the User's _pk, because AccessToken.UserId stores the
		/// _pk.
		/// </summary>
		public AccessToken GetAccessToken (string userId)
		{
			var user = SafeQuery<User> ("SELECT * FROM User WHERE Id = ?", userId).FirstOrDefault ();

			if (user != null) {
				var outsideUser = SafeQuery<AccessToken> ("Select * FROM AccessToken Where UserId = ?", user._pk).FirstOrDefault ();
				return outsideUser;	
			} else {
				return null;
			}
		}

		/// <summary>
		/// Needs a logged-in user. It stamps activity.UserId with that user's string Id, unlike
		/// Personal and AccessToken, which store the _pk. It then updates the row with the same Id
		/// or inserts a new one.
		/// </summary>
		public bool SaveActivity(ActivityLog activity){
			var user = CurrentUser ();
			if (user == null)
				return false;
			var outsideActivity = SafeQuery<ActivityLog> ("SELECT * FROM ActivityLog WHERE Id = ?", activity.Id).FirstOrDefault ();

			activity.UserId = user.Id;
			if (outsideActivity == null) {
				return SafeInsertOrReplaceWithChildren (activity, true);
			} else {
				activity._pk = outsideActivity._pk;
				return SafeUpdateWithChildren (activity);
			}
		}

		public ActivityLog GetActivity(int id){
			var activity = this.SafeGetWithChildren<ActivityLog> (id, true);
			return activity;
		}

		/// <summary>
		/// Finds the current user's first ActivityLog with Finished false and the given type, then
		/// reloads it through GetActivity so its children are included.
		/// </summary>
		public ActivityLog GetUnfinishedActivity(string activityType){
			var user = CurrentUser ();
			if (user == null)
				return null;
			var param = new object[] { false, activityType, user.Id };
			var outsideActivity = SafeQuery<ActivityLog> ("SELECT * FROM ActivityLog WHERE Finished = ? AND TYPE = ? AND UserId = ?", param).FirstOrDefault ();

			if(outsideActivity != null)
				return GetActivity (outsideActivity._pk);
			else
				return null;
		}

		public ActivityLog FindWearableActivity (double wearTime)
		{
			var outsideActivity = SafeQuery<ActivityLog> ("SELECT * FROM ActivityLog WHERE WearTime = ?", wearTime).FirstOrDefault ();
			return outsideActivity;
		}

		/// <summary>
		/// Keyed by owner: when a Personal row with the current user's _pk exists, its _pk replaces
		/// the incoming object's own _pk before the update.
		/// </summary>
		public bool SavePersonal (Personal personal)
		{
			var user = CurrentUser ();
			if (user == null)
				return false;
			var outsidePersonal = SafeQuery<Personal> ("SELECT * FROM Personal WHERE UserId = ?", user._pk).FirstOrDefault ();

			personal.UserId = user._pk;
			if (outsidePersonal == null) {
				return SafeInsertOrReplaceWithChildren (personal, true);
			} else {
				personal._pk = outsidePersonal._pk;
				return SafeUpdateWithChildren (personal);
			}
		}

		public bool SaveAccessToken (AccessToken token)
		{
			var user = CurrentUser ();
			if (user == null)
				return false;
			var outsideToken = SafeQuery<AccessToken> ("SELECT * FROM AccessToken WHERE UserID = ?", user._pk).FirstOrDefault ();

			token.UserId = user._pk;
			if (outsideToken == null) {
				return SafeInsertOrReplaceWithChildren (token, true);
			} else {
				token._pk = outsideToken._pk;
				return SafeUpdateWithChildren (token);
			}
		}

		/// <summary>
		/// id is the Personal row's _pk, not a user id.
		/// </summary>
		public Personal GetPersonal (int id)
		{
			var personal = this.SafeGetWithChildren<Personal> (id, true);

			return personal;
		}


		public HealthScore GetHealthScore ()
		{
			var user = CurrentUser ();
			if (user != null) {
				var outsideHealth = SafeQuery<HealthScore> ("SELECT * FROM HealthScore WHERE UserId = ?", user._pk).FirstOrDefault ();
				return outsideHealth;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Finds the existing row through GetHealthScore. UserId is set in both branches, so the
		/// saved row always points at the current user.
		/// </summary>
		public bool SaveHealthScore (HealthScore score)
		{
			var user = CurrentUser ();
			if (user != null) {
				var outsideScore = GetHealthScore ();
				if (outsideScore == null) {
					score.UserId = user._pk;
					return SafeInsertOrReplaceWithChildren (score, true);
				} else {
					score._pk = outsideScore._pk;
					score.UserId = user._pk;
					return SafeUpdateWithChildren (score);
				}
			} 
			return false;
		}

		public UserStats GetUserStats ()
		{
			var user = CurrentUser ();
			if (user != null) {
				var stats = SafeQuery<UserStats> ("SELECT * FROM UserStats WHERE UserId = ?", user._pk).FirstOrDefault ();
				return stats;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Same lookup-then-update-or-insert pattern as SaveHealthScore, on the UserStats table.
		/// </summary>
		public bool SaveUserStats (UserStats stats)
		{
			var user = CurrentUser ();
			if (user != null) {
				var outsideStats = GetUserStats ();
				if (outsideStats == null) {
					stats.UserId = user._pk;
					return SafeInsertOrReplaceWithChildren (stats, true);
				} else {
					stats._pk = outsideStats._pk;
					stats.UserId = user._pk;
					return SafeUpdateWithChildren (stats);
				}
			} 
			return false;
		}

		public OutsideSettings GetUserSettings ()
		{
			var user = CurrentUser ();
			if (user != null) {
				var set = SafeQuery<OutsideSettings> ("SELECT * FROM OutsideSettings WHERE UserId = ?", user._pk).FirstOrDefault ();
				return set;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Same pattern again, on the OutsideSettings table.
		/// </summary>
		public bool SaveUserSettings (OutsideSettings settings)
		{
			var user = CurrentUser ();
			if (user != null) {
				var outsideSet = GetUserSettings ();
				if (outsideSet == null) {
					settings.UserId = user._pk;
					return SafeInsertOrReplaceWithChildren (settings, true);
				} else {
					settings._pk = outsideSet._pk;
					settings.UserId = user._pk;
					return SafeUpdateWithChildren (settings);
				}
			} 
			return false;
		}

		#region IOutsideRepository implementation

		/// <summary>
		/// Only an SQLiteException yields false, so true does not prove that a row with that _pk
		/// existed.
		/// </summary>
		public bool SafeUpdateWithChildren (object element)
		{
			lock (locker) {
				try {
					this.UpdateWithChildren (element);
					return true;
				} catch (SQLiteException ex) {
					return false;
				}
			}
		}

		/// <summary>
		/// In sqlite-net, Insert fills the object's auto-increment _pk and returns the number of
		/// rows added; null stands for an SQLite error.
		/// </summary>
		public int? SafeInsert (object element)
		{
			lock (locker) {
				try {
					return Insert (element);
				} catch (SQLiteException ex) {
					return null;
				}
			}
		}

		/// <summary>
		/// With recursive true, objects reachable through cascaded relationships are inserted or
		/// replaced as well.
		/// </summary>
		public bool SafeInsertOrReplaceWithChildren (object element, bool recursive)
		{
			lock (locker) {
				try {
					this.InsertOrReplaceWithChildren (element, recursive);
					return true;
				} catch (SQLiteException ex) {
					return false;
				}
			}
		}

		/// <summary>
		/// On an SQLiteException this returns default(T), which is null for the row classes used
		/// here.
		/// </summary>
		public T SafeGetWithChildren<T> (object pk, bool recursive) where T : new()
		{
			lock (locker) {
				try {
					return this.GetWithChildren<T> (pk, recursive);
				} catch (SQLiteException ex) {
					return default (T);
				}
			}
		}

		/// <summary>
		/// args bind to the ? placeholders in order. An error returns an empty list, so a caller's
		/// FirstOrDefault gives null, the same as when nothing matches.
		/// </summary>
		public List<T> SafeQuery<T> (string query, params object[] args) where T : new()
		{
			lock (locker) {
				try {
					return Query<T> (query, args);
				} catch (SQLiteException ex) {
					return new List<T> ();
				}
			} 
		}

		/// <summary>
		/// Returns the affected-row count, or 0 on an SQLite error, so a 0 does not distinguish
		/// failure from no match.
		/// </summary>
		public int SafeUpdate (object obj)
		{
			lock (locker) {
				try {
					return Update (obj);
				} catch (SQLiteException ex) {
					var type = obj.GetType ().ToString ();
					return 0;
				}
			}
		}

		/// <summary>
		/// Returns the inserted count, or 0 on an SQLite error.
		/// </summary>
		public int SafeInsertAll<T> (List<T> objs)
		{
			lock (locker) {
				try {
					return InsertAll (objs);
				} catch (SQLiteException ex) {
					var type = objs.GetType ().ToString ();
					return 0;
				}
			}
		}

		/// <summary>
		/// Returns the deleted count, or 0 on an SQLite error.
		/// </summary>
		public int SafeDelete (object obj)
		{
			lock (locker) {
				try {
					return Delete (obj);
				} catch (SQLiteException ex) {
					var type = obj.GetType ().ToString ();
					return 0;
				}
			}
		}

		/// <summary>
		/// The extension's recursive Delete also removes children reached through cascaded
		/// relationships. Nothing is returned, so callers cannot tell whether it succeeded.
		/// </summary>
		public void SafeDeleteWithChildren (object obj)
		{
			lock (locker) {
				try {
					this.Delete (obj, true);
				} catch (SQLiteException ex) {
					var type = obj.GetType ().ToString ();
				}
			}
		}

		#endregion
	}
}
