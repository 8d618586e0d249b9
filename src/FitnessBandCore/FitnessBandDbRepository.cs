/*
 * Stores and reads the app's fitness, social, messaging and log records in one SQLite file through
 * sqlite-net, with SQLiteNetExtensions for records that carry child objects. Building an instance
 * opens the file and creates its tables. Public Get and Save methods then build parameterised SQL
 * and send it through the Safe* helpers at the bottom, which share one static lock across all
 * instances and turn a SQLiteException into an empty list, 0, false or a new object. Many Save
 * methods look up an existing row by a natural key, then update it under the stored Id or insert a
 * new row. Transactions run through SafeBeginTransaction followed by one SafeCommit or
 * SafeRollback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Extensions;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// Inherits the connection rather than wrapping one, so callers can also reach sqlite-net
	/// members such as Execute and BeginTransaction directly; those calls take the shared lock only
	/// where this class wraps them in its own lock blocks.
	/// </summary>
	public class FitnessBandDbRepository : SQLiteConnection
	{
		/// <summary>
		/// Static, so every instance shares one monitor, whichever file it opened; Initialize, each
		/// Safe* helper and the bulk deletes take it. Monitor locks are re-entrant, so a method
		/// that already holds it, such as UpdateComment, can call SafeUpdate on the same thread
		/// without blocking itself.
		/// </summary>
		private static object locker = new object();
		/// <summary>
		/// Static semaphore with one slot, so only one transaction runs at a time across all
		/// instances. SafeBeginTransaction takes the slot and only SafeCommit or SafeRollback give
		/// it back, so a begin without one of them blocks every later begin.
		/// </summary>
		private static System.Threading.SemaphoreSlim semaphore = new System.Threading.SemaphoreSlim(1);

		/// <summary>
		/// Opens the file at DatabaseFilePath with read-write, create and full-mutex flags, so a
		/// missing file is created. The final true tells sqlite-net to store DateTime values as
		/// ticks. Initialize runs before the constructor returns, so every table exists before the
		/// first query.
		/// </summary>
		public FitnessBandDbRepository() : base(DatabaseFilePath, SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true)
		{
			Initialize();
		}

		/// <summary>
		/// Same as the default constructor, but for a file the caller chooses. The tables are still
		/// created in that file, and the static lock and semaphore are still shared with every
		/// other instance.
		/// </summary>
		public FitnessBandDbRepository(string dbFilePath) : base(dbFilePath, SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true)
		{
			Initialize();
		}

		/// <summary>
		/// sqlite-net's CreateTable creates the table for a mapped type when it is missing and
		/// keeps existing rows, so running this on every construction does no harm. A type added to
		/// the repository needs a line here. Without it, its queries raise a missing-table
		/// SQLiteException, which SafeQuery turns into an empty list.
		/// </summary>
		private void Initialize()
		{
			lock (locker)
			{
				CreateTable<UserDetailsResponse.User>();
				CreateTable<DailyData>();
				CreateTable<SleepItem>();
				CreateTable<ActiveTimeItem>();
				CreateTable<CalorieBurnedItem>();
				CreateTable<CalorieConsumedItem>();
				CreateTable<FoodItem>();
				CreateTable<DistanceItem>();
				CreateTable<StepItem>();
				CreateTable<HeartRateItem>();
				CreateTable<DeviceGoals>();
				CreateTable<WorkoutItem>();
				CreateTable<WorkoutBreakDownItem>();
				CreateTable<Comment>();
				CreateTable<CalibrationInput>();
				CreateTable<NotificationListItemModel>();
				CreateTable<MessagesItem>();
				CreateTable<LeaderBoardItem>();
				CreateTable<FriendsItem>();
				CreateTable<SimpleMessageItem>();
				CreateTable<FollowersItem>();
				CreateTable<alriNor.ActivityLog>();
				CreateTable<alriNor.Stats>();
				CreateTable<alriNor.StatsCollection>();
				CreateTable<alriNor.StatsCollectionSummary>();
				CreateTable<alriNor.StatValue>();
				CreateTable<alriNor.Event>();
				CreateTable<alriNor.Goal>();
				CreateTable<alriNor.Workout>();
				CreateTable<alriNor.Point>();
				CreateTable<UserConfig>();
				CreateTable<CoreNotificationItem>();
				CreateTable<FilterData>();
				CreateTable<DeviceConnectionLog>();
				CreateTable<DeviceSyncLog>();
				CreateTable<IssueLog>();
				CreateTable<FitnessBandSetting>();
				CreateTable<LaunchLog>();
				CreateTable<WebSyncLog>();
				CreateTable<DeviceValuesSetLog>();

				CreateTable<CoreMessageItem>();
				CreateTable<CoreMessagePerson>();
				CreateTable<CoreConversationItem>();
				CreateTable<CoreMessageParticipants>();
				CreateTable<GoalData>();
				CreateTable<FitnessPlan>();
				CreateTable<CalendarItem>();
				CreateTable<Achievement>();

			}
		}

		/// <summary>
		/// Recomputed on every read from FilePathHelper.DbDirectoryPath. The default constructor
		/// therefore opens FitnessBandDb.db3 in whatever directory that helper reports at the
		/// moment of construction.
		/// </summary>
		public static string DatabaseFilePath
		{
			get
			{
				const string sqliteFilename = "FitnessBandDb.db3";

				string dbPath = Path.Combine(FilePathHelper.DbDirectoryPath, sqliteFilename);

				return dbPath;
			}
		}

		/// <summary>
		/// Newest SyncTime first, with no user filter. An empty list means no rows or a failed
		/// query; SafeQuery returns the same thing for both.
		/// </summary>
		public IEnumerable<DeviceValuesSetLog> GetDeviceValuesSetLogs()
		{
			const string sql = "SELECT * FROM DeviceValuesSetLog ORDER BY SyncTime DESC";

			var list = SafeQuery<DeviceValuesSetLog>(sql);

			return list;
		}

		/// <summary>
		/// A positive Id means the row was stored before, so it is updated in place; an Id of 0 or
		/// below inserts a new row. The return value is sqlite-net's affected-row count, or 0 when
		/// the write raised SQLiteException. The other Id-based Save methods below follow the same
		/// rule.
		/// </summary>
		public int SaveDeviceValuesSetLog(DeviceValuesSetLog log)
		{
			int retVal = 0;

			if (log.Id > 0) retVal = SafeUpdate(log);
			else retVal = SafeInsert(log);

			return retVal;
		}
		//
		// WebSyncLog
		//

		public WebSyncLog GetLatestWebSyncLog(string userId)
		{
			// Sorting by SyncTime descending and taking the first row gives this user's most
			// recent log, or null when the user has none or the query failed.
			const string sql = "SELECT * FROM WebSyncLog WHERE UserId = ? ORDER BY SyncTime DESC";

			var list = SafeQuery<WebSyncLog>(sql, userId);

			var retVal = list.FirstOrDefault();

			return retVal;
		}

		/// <summary>
		/// Same positive-Id rule as SaveDeviceValuesSetLog: a positive Id updates, anything else
		/// inserts.
		/// </summary>
		public int SaveWebSyncLog(WebSyncLog log)
		{
			int retVal = 0;

			if (log.Id > 0) retVal = SafeUpdate(log);
			else retVal = SafeInsert(log);

			return retVal;
		}

		/// <summary>
		/// Gets the custom calibration values if they exist
		/// </summary>
		/// <returns>The calibration input.</returns>
		public CalibrationInput GetCalibrationInput(string userId)
		{
			// Never returns null. When no row matches, it returns a new CalibrationInput tagged
			// with userId but not yet stored. Callers can edit it and pass it to
			// SaveCalibrationInput, which inserts it while its Id is not positive.
			const string sql = "SELECT * FROM CalibrationInput WHERE UserID = ?";

			var list = SafeQuery<CalibrationInput>(sql, userId);

			var retVal = list.FirstOrDefault();
			if (retVal == null)
			{
				retVal = new CalibrationInput();
				retVal.UserId = userId;
			}

			return retVal;
		}

		public int SaveCalibrationInput(CalibrationInput input)
		{
			int retVal = 0;

			if (input.Id > 0) retVal = SafeUpdate(input);
			else retVal = SafeInsert(input);

			return retVal;
		}

		//
		// FitnessBandSettings
		//

		public FitnessBandSetting GetFitnessBandSetting(string userId)
		{
			// The column is written UserID here and UserId elsewhere; SQLite column names are
			// case-insensitive, so both reach the same column. Rows written by SaveSettingsLog
			// have a NULL UserId and never compare equal, so they are not returned here.
			const string sql = "SELECT * FROM FitnessBandSetting WHERE UserID = ?";

			var list = SafeQuery<FitnessBandSetting>(sql, userId);

			return list.FirstOrDefault();
		}

		public int SaveFitnessBandSetting(FitnessBandSetting setting)
		{
			int retVal = 0;

			// Picks update or insert by the positive-Id rule; the two branches pass different text
			// to Logger.L before writing.
			if (setting.Id > 0)
			{
				Logger.L("Database", "updated FitnessBandSetting");
				retVal = SafeUpdate(setting);
			}
			else
			{
				Logger.L("Database", "saved FitnessBandSetting");
				retVal = SafeInsert(setting);
			}

			return retVal;
		}

		//
		// DeviceConnectionLogs
		//

		public IEnumerable<DeviceConnectionLog> GetDeviceConnectionLogs()
		{
			// Newest ConnectionTime first, with no user filter.
			const string sql = "SELECT * FROM DeviceConnectionLog ORDER BY ConnectionTime DESC";

			var list = SafeQuery<DeviceConnectionLog>(sql);

			return list;
		}

		public int SaveDeviceConnectionLog(DeviceConnectionLog log)
		{
			int retVal = 0;

			if (log.Id > 0) retVal = SafeUpdate(log);
			else retVal = SafeInsert(log);

			return retVal;
		}

		public IEnumerable<DeviceSyncLog> GetDeviceSyncLogs()
		{
			const string sql = "SELECT * FROM DeviceSyncLog ORDER BY SyncTime DESC";

			var list = SafeQuery<DeviceSyncLog>(sql);

			return list;
		}

		public int SaveDeviceSyncLog(DeviceSyncLog log)
		{
			int retVal = 0;

			if (log.Id > 0) retVal = SafeUpdate(log);
			else retVal = SafeInsert(log);

			return retVal;
		}

		public int SaveIssueLog(IssueLog log)
		{
			int retVal = 0;

			if (log.Id > 0) retVal = SafeUpdate(log);
			else retVal = SafeInsert(log);

			return retVal;
		}

		/// <summary>
		/// The SQL binds DeviceName, DeviceId, Issue in that order, so the arguments are passed as
		/// deviceName, deviceId, issue, which differs from the method's own parameter order.
		/// Reordering only one side would silently match nothing.
		/// </summary>
		public List<IssueLog> GetIssueLogs(string issue, string deviceName, string deviceId)
		{
			const string sql = "SELECT * FROM IssueLog WHERE DeviceName = ? AND DeviceId = ? AND Issue = ?";

			var list = SafeQuery<IssueLog>(sql, deviceName, deviceId, issue);

			return list;
		}

		public IEnumerable<FitnessBandSetting> GetSettingsLogs()
		{
			// Settings history rows are FitnessBandSetting rows that SaveSettingsLog wrote with a
			// NULL UserId, which keeps them apart from the per-user rows that
			// GetFitnessBandSetting reads. Newest TimeSaved comes first.
			const string sql = "SELECT * FROM FitnessBandSetting WHERE UserId IS NULL ORDER BY TimeSaved DESC";

			var list = SafeQuery<FitnessBandSetting>(sql);

			return list;
		}

		/// <summary>
		/// Stores a snapshot of the setting as a new history row without changing the caller's
		/// object. Id is zeroed so the insert is not made under the stored row's key. UserId is
		/// nulled so the row appears in GetSettingsLogs and not in GetFitnessBandSetting. Both
		/// fields are restored after the insert, so a setting with Id 4 and UserId "u" comes back
		/// still holding 4 and "u".
		/// </summary>
		public int SaveSettingsLog(FitnessBandSetting log)
		{
			int retVal = 0;

			var tmpId = log.Id;
			log.Id = 0;
			var tmpUserId = log.UserId;
			log.UserId = null;

			retVal = SafeInsert(log);
			log.Id = tmpId;
			log.UserId = tmpUserId;

			return retVal;
		}

		public IEnumerable<LaunchLog> GetLaunchLogs()
		{
			// Unordered and unfiltered: every launch log row.
			const string sql = "SELECT * FROM LaunchLog";

			var list = SafeQuery<LaunchLog>(sql);

			return list;
		}

		public int SaveLaunchLog(LaunchLog log)
		{
			int retVal = 0;

			if (log.Id > 0) retVal = SafeUpdate(log);
			else retVal = SafeInsert(log);

			return retVal;
		}

		public int DeleteLeaderBoardItem(LeaderBoardItem item)
		{
			return SafeDelete(item);
		}

		//
		// LeaderBoard
		//

		public LeaderBoardItem GetLeaderBoardItem(string userId, string recordType, string recordCategory)
		{
			// Arguments follow the SQL order (type, category, user), not the method's parameter
			// order. Only the first match is returned.
			const string sql = "SELECT * FROM LeaderBoardItem WHERE RecordType = ? AND RecordCategory = ? AND UserId = ?";

			var list = SafeQuery<LeaderBoardItem>(sql, recordType, recordCategory, userId);

			return list.FirstOrDefault();
		}

		/// <summary>
		/// The filters only narrow the result when both are given. If either is null, the other is
		/// ignored and every row with a non-null type and category is returned. For example,
		/// GetLeaderBoardItems("steps", null) returns all typed rows, not just the steps rows.
		/// </summary>
		public IList<LeaderBoardItem> GetLeaderBoardItems(string recordType = null, string recordCategory = null)
		{
			if (recordType != null && recordCategory != null)
			{
				const string sql1 = "SELECT * FROM LeaderBoardItem WHERE RecordType = ? AND RecordCategory = ?";

				var list1 = SafeQuery<LeaderBoardItem>(sql1, recordType, recordCategory);

				return list1;
			}

			const string sql = "SELECT * FROM LeaderBoardItem WHERE RecordType IS NOT NULL AND RecordCategory IS NOT NULL";

			var list2 = SafeQuery<LeaderBoardItem>(sql);

			return list2;
		}

		/// <summary>
		/// Upserts on the natural key of user, record type and record category. When a row exists,
		/// its Id is copied onto the incoming item so the update targets that row and not the
		/// item's own Id. Returns the affected-row count, or 0 after a SQLiteException.
		/// </summary>
		public int SaveLeaderBoardItem(LeaderBoardItem item)
		{
			LeaderBoardItem boardItem = GetLeaderBoardItem(item.UserId, item.RecordType, item.RecordCategory);
			if (boardItem == null)
			{
				return SafeInsert(item);
			}

			// Set the ID
			item.Id = boardItem.Id;
			var updateResult = SafeUpdate(item);

			return updateResult;
		}

		/// <summary>
		/// No lookup happens here, so unlike SaveLeaderBoardItem this does not detect a row that
		/// already holds the same triple.
		/// </summary>
		public int InsertLeaderBoardItem(LeaderBoardItem item)
		{
			return SafeInsert(item);
		}

		public int UpdateLeaderBoardItem(LeaderBoardItem item)
		{
			return SafeUpdate(item);
		}

		/// <summary>
		/// Returns the first plan row for the user, or null. This is a plain query, so children
		/// linked through SQLiteNetExtensions relationships are not loaded.
		/// </summary>
		public FitnessPlan GetFitnessPlan(string userId)
		{
			const string sql = "SELECT * FROM FitnessPlan WHERE UserId = ?";

			var list = SafeQuery<FitnessPlan>(sql, userId);

			return list.FirstOrDefault();
		}

		/// <summary>
		/// Inserts or replaces the plan together with its children, recursively. Returns false only
		/// when a SQLiteException was raised.
		/// </summary>
		public bool SaveFitnessPlan(FitnessPlan fitnessPlan)
		{
			return SafeInsertOrReplaceWithChildren(fitnessPlan, true);
		}

		/// <summary>
		/// Both bounds are converted to unix time, and the range is closed, so an item whose Time
		/// equals end is included.
		/// </summary>
		public List<CalendarItem> GetCalendarItems(string userId, DateTime start, DateTime end)
		{
			long unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			long unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			const string sql = "SELECT * FROM CalendarItem WHERE UserId = ? AND Time >= ? AND Time <= ?";
			var list = SafeQuery<CalendarItem>(sql, userId, unixTimeStart, unixTimeEnd);
			return list;
		}

		/// <summary>
		/// Whether a row exists is decided by UserId plus FeedId, but the update path writes the
		/// item as given, so it is addressed by the item's own primary key.
		/// </summary>
		public int SaveCalendarItem(CalendarItem item)
		{
			const string sql = "SELECT * FROM CalendarItem WHERE UserId = ? AND FeedId = ?";
			var list = SafeQuery<CalendarItem>(sql, item.UserId, item.FeedId);
			if (list == null || list.Count == 0)
			{
				return SafeInsert(item);
			}
			else
			{
				return SafeUpdate(item);
			}
		}

		//
		// Friends
		//

		public int DeleteFriend(FriendsItem item)
		{
			return SafeDelete(item);
		}

		/// <summary>
		/// Friends are looked up by UserId alone; returns the first match or null.
		/// </summary>
		public FriendsItem GetFriend(string userId)
		{
			const string sql = "SELECT * FROM FriendsItem WHERE UserId = ?";

			var list = SafeQuery<FriendsItem>(sql, userId);

			return list.FirstOrDefault();
		}

		public IList<FriendsItem> GetFriends()
		{
			const string sql = "SELECT * FROM FriendsItem";

			var list2 = SafeQuery<FriendsItem>(sql);

			return list2;
		}

		/// <summary>
		/// Upsert keyed on UserId. An existing row's Id is copied onto the item so the update lands
		/// on that row.
		/// </summary>
		public int SaveFriend(FriendsItem item)
		{
			FriendsItem searchForIt = GetFriend(item.UserId);
			if (searchForIt == null)
			{
				return SafeInsert(item);
			}

			// Set the ID
			item.Id = searchForIt.Id;
			var updateResult = SafeUpdate(item);

			return updateResult;
		}

		public int InsertFriend(FriendsItem item)
		{
			return SafeInsert(item);
		}

		public int UpdateFriend(FriendsItem item)
		{
			return SafeUpdate(item);
		}

		//
		// Followers
		//

		public int DeleteFollower(FollowersItem item)
		{
			return SafeDelete(item);
		}

		public FollowersItem GetFollower(string userId)
		{
			const string sql = "SELECT * FROM FollowersItem WHERE UserId = ?";

			var list = SafeQuery<FollowersItem>(sql, userId);

			return list.FirstOrDefault();
		}

		public IList<FollowersItem> GetFollowers()
		{
			const string sql = "SELECT * FROM FollowersItem";

			var list2 = SafeQuery<FollowersItem>(sql);

			return list2;
		}

		/// <summary>
		/// Same upsert as SaveFriend, applied to followers and keyed on UserId.
		/// </summary>
		public int SaveFollower(FollowersItem item)
		{
			FollowersItem searchForIt = GetFollower(item.UserId);
			if (searchForIt == null)
			{
				return SafeInsert(item);
			}

			// Set the ID
			item.Id = searchForIt.Id;
			var updateResult = SafeUpdate(item);

			return updateResult;
		}

		public int InsertFollower(FollowersItem item)
		{
			return SafeInsert(item);
		}

		public int UpdateFollower(FollowersItem item)
		{
			return SafeUpdate(item);
		}

		/// <summary>
		/// All goal rows in ascending Id order, with no user filter.
		/// </summary>
		public List<GoalData> GetStatGoals()
		{
			const string sql = "SELECT * FROM GoalData ORDER BY Id";

			var list = SafeQuery<GoalData>(sql);

			return list;
		}

		/// <summary>
		/// Each goal is inserted or replaced without recursing into its children, and the loop goes
		/// on after a failure. The local flag is set when a save fails, so the negated return is
		/// true only if every goal was saved. An empty list returns true.
		/// </summary>
		public bool SaveStatGoals(List<GoalData> goals)
		{
			bool success = false;

			for (int i = 0; i < goals.Count; ++i)
			{
				if (!SafeInsertOrReplaceWithChildren(goals[i], false))
				{
					success = true;
				}
			}

			return !success;
		}

		/// <summary>
		/// Plain query, so child objects are not loaded.
		/// </summary>
		public UserConfig GetUserConfigData(string userId)
		{
			const string sql = "SELECT * FROM UserConfig WHERE UserId = ?";

			var list = SafeQuery<UserConfig>(sql, userId);

			return list.FirstOrDefault();
		}

		/// <summary>
		/// Upsert keyed on UserId. A new config is inserted or replaced recursively with its
		/// children. An existing one takes the stored Id and is updated with its children through
		/// SQLiteNetExtensions. Either path returns false only on a SQLiteException.
		/// </summary>
		public bool SaveUserConfigData(UserConfig data)
		{
			const string sql = "SELECT * FROM UserConfig WHERE UserId = ?";

			var list = SafeQuery<UserConfig>(sql, data.UserId);

			var existingData = list.FirstOrDefault();

			if (existingData == null)
			{
				return SafeInsertOrReplaceWithChildren(data, true);
			}
			else
			{
				data.Id = existingData.Id;
				return SafeUpdateWithChildren(data);
			}
		}


		public FilterData GetFilterData(string userId, string filterName)
		{
			const string sql = "SELECT * FROM FilterData WHERE UserId = ? AND FilterName = ?";

			var list = SafeQuery<FilterData>(sql, userId, filterName);

			return list.FirstOrDefault();
		}

		/// <summary>
		/// Same upsert as SaveUserConfigData, keyed on UserId plus FilterName, so each user keeps
		/// one record per filter name.
		/// </summary>
		public bool SaveFilterData(FilterData data)
		{
			const string sql = "SELECT * FROM FilterData WHERE UserId = ? AND FilterName = ?";

			var list = SafeQuery<FilterData>(sql, data.UserId, data.FilterName);

			var existingData = list.FirstOrDefault();

			if (existingData == null)
			{
				return SafeInsertOrReplaceWithChildren(data, true);
			}
			else
			{
				data.Id = existingData.Id;
				return SafeUpdateWithChildren(data);
			}
		}

		/// <summary>
		/// Takes the LogActivityResponse list and saves it
		/// </summary>
		/// <param name="activities"></param>
		public void SaveActivities(List<LogActivityResponse> activities)
		{
			// Converts each web response into an activity log and saves them one at a time.
			// SaveActivity's result is discarded, so a failed item neither stops the rest nor
			// reaches the caller. A null list throws before anything is saved.
			foreach (var response in activities)
			{
				var activity = ActivityLogConverter.ActivityLogFromResponse(response);
				SaveActivity(activity);
			}
		}

		/// <summary>
		/// Finds an existing activity by ActivityId only. Before writing, it stamps the activity
		/// with the current session's UserId from SyncingLayer, replacing whatever UserId it
		/// arrived with. A match lends its _pk so UpdateWithChildren overwrites that row; otherwise
		/// the activity and its children are inserted or replaced recursively.
		/// </summary>
		public bool SaveActivity(alriNor.ActivityLog activity)
		{
			const string sql = "SELECT * FROM ActivityLog WHERE ActivityId = ?";

			var list = SafeQuery<alriNor.ActivityLog>(sql, activity.ActivityId);

			var existingData = list.FirstOrDefault();

			activity.UserId = SyncingLayer.Instance.UserSession.UserId;

			if (existingData == null)
			{
				return SafeInsertOrReplaceWithChildren(activity, true);
			}
			else
			{
				activity._pk = existingData._pk;
				return SafeUpdateWithChildren(activity);
			}
		}

		/// <summary>
		/// First loads the user's rows without children, then replaces each entry with a recursive
		/// GetWithChildren by _pk so the related children are filled in. If a reload raises
		/// SQLiteException, that slot holds a new empty ActivityLog, so the list always keeps the
		/// length of the first query.
		/// </summary>
		public List<alriNor.ActivityLog> GetActivityLogs(string userID)
		{
			const string sql = "SELECT * FROM ActivityLog WHERE UserId = ?";

			var logs = SafeQuery<alriNor.ActivityLog>(sql, userID);
			for (int x = 0; x < logs.Count; x++)
			{
				logs[x] = SafeGetWithChildren<alriNor.ActivityLog>(logs[x]._pk, true);
			}

			return logs;
		}

		//
		// Simple Messages
		//
		public IList<SimpleMessageItem> GetSimpleMessageItems(string conversationId)
		{
			const string sql = "SELECT * FROM SimpleMessageItem WHERE ConversationId = ?";

			var list = SafeQuery<SimpleMessageItem>(sql, conversationId);

			return list;
		}

		public int SaveSimpleMessageItem(SimpleMessageItem item)
		{
			// check if there is already a message with this conversation id and message user id and time stamp
			const string sql1 = "SELECT * FROM SimpleMessageItem WHERE ConversationId = ? AND MessageUserId = ? AND TimeStamp = ?";

			var list1 = SafeQuery<SimpleMessageItem>(sql1, item.ConversationId, item.MessageUserId, item.TimeStamp);

			// A stored message with the same conversation, sender and timestamp is left as it is
			// and 0 is returned. Saving the same message twice therefore does nothing, and so does
			// saving an edited copy that shares those three values.
			if (list1 == null || list1.Count == 0)
			{
				return SafeInsert(item);
			}

			return 0;
		}

		//
		// Comments
		//

		private Comment GetComment(string userId, string eventId, DateTime time)
		{
			// Converts the time back to unix seconds to compare with the stored Time column.
			// SaveComment builds this DateTime from that same column, so the value goes through
			// DateTimeUtils and back.
			int unixTime = DateTimeUtils.DateTimeToUnixTime(time);
			const string sql = "SELECT * FROM Comment WHERE UserId = ? AND EventId = ? AND Time = ?";

			var list = SafeQuery<Comment>(sql, userId, eventId, unixTime);

			return list.ElementAtOrDefault(0);
		}

		public IEnumerable<Comment> GetComments(string userId)
		{
			const string sql = "SELECT * FROM Comment WHERE UserId = ?";

			var list = SafeQuery<Comment>(sql, userId);

			return list;
		}

		/// <summary>
		/// The method takes eventId first, but the SQL binds userId and then eventId, and the
		/// arguments are passed in the SQL order. This overload differs from GetComments(userId)
		/// only by its number of parameters, so passing the two strings the wrong way round still
		/// compiles.
		/// </summary>
		public IEnumerable<Comment> GetComments(string eventId, string userId)
		{
			const string sql = "SELECT * FROM Comment WHERE UserId = ? AND EventId = ?";

			var list = SafeQuery<Comment>(sql, userId, eventId);

			return list;
		}

		/// <summary>
		/// A comment with no EventId is refused with 0 before any lookup. Otherwise the row is
		/// matched on user, event and exact Time. A match lends its Id so the update overwrites it;
		/// no match inserts a new row.
		/// </summary>
		public int SaveComment(Comment comment)
		{
			if (comment.EventId == null || comment.EventId.Length == 0)
			{
				return 0;
			}

			Comment searchForIt = GetComment(comment.UserId, comment.EventId, DateTimeUtils.UnixTimeToDateTime(comment.Time));
			if (searchForIt == null)
			{
				return SafeInsert(comment);
			}

			// Set the ID
			comment.Id = searchForIt.Id;
			return SafeUpdate(comment);
		}

		public int InsertComment(Comment comment)
		{
			return SafeInsert(comment);
		}

		/// <summary>
		/// Takes the shared lock before SafeUpdate takes it again; because the monitor is
		/// re-entrant, this only wraps the same call in one more lock level.
		/// </summary>
		public int UpdateComment(Comment comment)
		{
			lock (locker)
			{
				return SafeUpdate(comment);
			}
		}
		//
		// Core Database methods
		//
		public int SaveCoreConversationItem(CoreConversationItem item)
		{
			// Existence is checked by ConversationId. When a row exists, the item is updated
			// through its own primary key, which is not taken from the stored row.
			const string sql = "SELECT * FROM CoreConversationItem WHERE ConversationId = ?";
			var list = SafeQuery<CoreConversationItem>(sql, item.ConversationId);
			if (list == null || list.Count == 0)
			{
				return SafeInsert(item);
			}
			return SafeUpdate(item);
		}

		/// <summary>
		/// Messages are deduplicated on Date alone, across all conversations. If any stored message
		/// has the same Date, the new one is skipped and 0 is returned.
		/// </summary>
		public int SaveCoreMessagesItem(CoreMessageItem item)
		{
			const string sql = "SELECT * FROM CoreMessageItem WHERE Date = ?";
			var list = SafeQuery<CoreMessageItem>(sql, item.Date);
			if (list == null || list.Count == 0)
			{
				return SafeInsert(item);
			}
			return 0;
		}

		/// <summary>
		/// Checked by UserId; as in SaveCoreConversationItem, the update uses the item's own key.
		/// </summary>
		public int SaveCorePersonItem(CoreMessagePerson item)
		{
			const string sql = "SELECT * FROM CoreMessagePerson WHERE UserId = ?";
			var list = SafeQuery<CoreMessagePerson>(sql, item.UserId);
			if (list == null || list.Count == 0)
			{
				return SafeInsert(item);
			}
			return SafeUpdate(item);
		}

		/// <summary>
		/// Inserts the participant only when no stored row has the same ParticipantUniqueId;
		/// otherwise the stored row is left alone and 0 is returned.
		/// </summary>
		public int SaveCoreMessageParticipant(CoreMessageParticipants item)
		{
			const string sql = "SELECT * FROM CoreMessageParticipants WHERE ParticipantUniqueId = ?";
			var list = SafeQuery<CoreMessagePerson>(sql, item.ParticipantUniqueId);
			if (list == null || list.Count == 0)
			{
				return SafeInsert(item);
			}
			return 0;
		}

		//
		//	CalorieConsumedItem
		//
		public int ZeroOutCalorieConsumedItem(string userId, int time, string webId, int calories)
		{
			// Finds the consumed-calorie row to retire: first by the web id held in UniqueId,
			// then, failing that, by user, exact time and calorie count. The fallback takes the
			// first such row with no UniqueId, so it never picks a row that carries a web id.
			// Returns 0 when neither search finds a row.
			CalorieConsumedItem tmp = null;
			if (webId != null)
			{
				tmp = GetCalorieConsumedItem(webId);
			}

			if (tmp == null)
			{
				var fromTime = SafeQuery<CalorieConsumedItem>("SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND Time = ? AND Calories = ?", userId, time, calories);
				foreach (CalorieConsumedItem item in fromTime)
				{
					if (item.UniqueId == null || item.UniqueId.Length == 0)
					{
						tmp = item;
						break;
					}
				}
			}

			if (tmp == null)
			{
				return 0;
			}

			// The food item linked through CalorieConsumedID is deleted outright. The calorie row
			// itself is only flagged Deleted, so sync queries such as
			// GetCalorieConsumedItemsDeleted can still find it.
			FoodItem foodItem = GetFoodItem(tmp.Id);
			if (foodItem != null)
			{
				SafeDelete(foodItem);
			}

			tmp.Deleted = true;

			// For an entry from today, the daily total is reduced and the row keeps its calories;
			// for an older day, the row's calories are set to 0 instead. For example, retiring 250
			// kcal logged today lowers today's DailyData.CaloriesConsumed by 250, while the same
			// entry from an earlier day becomes a 0 kcal row.
			if (DateTimeUtils.IsTodayLocal(time))
			{
				DailyData dailyItem = GetDailyDataTodaysItem(userId);
				if (dailyItem != null)
				{
					dailyItem.CaloriesConsumed -= tmp.Calories;
					SaveDailyDataItem(dailyItem);
				}
			}
			else
			{
				tmp.Calories = 0; // set to 0 instead of delete
			}
			return SafeUpdate(tmp);
		}

		//
		//	Steps, Distance, and CalorieBurnedItem
		//
		public int ZeroOutStepsAndDistanceAndCalorieBurnedItems(string userId, int startTime, int endTime)
		{
			// Finds the step, distance and calorie-burned rows whose bounds equal these exactly,
			// whatever their RelatedId, and passes them to the shared zeroing step.
			var stepItems = SafeQuery<StepItem>("SELECT * FROM StepItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?", userId, startTime, endTime);
			var distanceItems = SafeQuery<DistanceItem>("SELECT * FROM DistanceItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?", userId, startTime, endTime);
			var calBurnedItems = SafeQuery<CalorieBurnedItem>("SELECT * FROM CalorieBurnedItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?", userId, startTime, endTime);
			return ZeroOutWorkoutItems(userId, endTime, stepItems, distanceItems, calBurnedItems);
		}

		/// <summary>
		/// Same as the method above, but only rows whose RelatedId equals relatedId are considered.
		/// </summary>
		public int ZeroOutStepsAndDistanceAndCalorieBurnedItemsWithId(string userId, int startTime, int endTime, string relatedId)
		{
			var stepItems = SafeQuery<StepItem>("SELECT * FROM StepItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND RelatedId = ?", userId, startTime, endTime, relatedId);
			var distanceItems = SafeQuery<DistanceItem>("SELECT * FROM DistanceItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND RelatedId = ?", userId, startTime, endTime, relatedId);
			var calBurnedItems = SafeQuery<CalorieBurnedItem>("SELECT * FROM CalorieBurnedItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND RelatedId = ?", userId, startTime, endTime, relatedId);
			return ZeroOutWorkoutItems(userId, endTime, stepItems, distanceItems, calBurnedItems);
		}

		/// <summary>
		/// Needs exactly one step row, one distance row and one calorie-burned row; any other
		/// count, including none, returns -1 with no changes. All three are flagged Deleted. If
		/// endTime is today, their values are subtracted from today's DailyData and stay on the
		/// rows; otherwise the values are set to 0. The sum of the three updates is 3 when all
		/// succeed, or 2 when one raised SQLiteException.
		/// </summary>
		private int ZeroOutWorkoutItems(string userId, int endTime, List<StepItem> stepItems, List<DistanceItem> distanceItems, List<CalorieBurnedItem> calBurnedItems)
		{
			// there should be only 1 item
			if (stepItems == null || stepItems.Count != 1 || distanceItems == null || distanceItems.Count != 1 || calBurnedItems == null || calBurnedItems.Count != 1)
			{
				return -1;
			}

			stepItems[0].Deleted = true;
			distanceItems[0].Deleted = true;
			calBurnedItems[0].Deleted = true;

			if (DateTimeUtils.IsTodayLocal(endTime))
			{
				DailyData dailyItem = GetDailyDataTodaysItem(userId);
				if (dailyItem != null)
				{
					dailyItem.Step -= stepItems[0].Steps;
					dailyItem.Distance -= distanceItems[0].Meters;
					dailyItem.CaloriesBurned -= calBurnedItems[0].Calories;
					SaveDailyDataItem(dailyItem);
				}
			}
			else
			{
				stepItems[0].Steps = 0;
				distanceItems[0].Meters = 0;
				calBurnedItems[0].Calories = 0;
			}

			return SafeUpdate(stepItems[0]) + SafeUpdate(distanceItems[0]) + SafeUpdate(calBurnedItems[0]); // should return 3
		}

		/// <summary>
		/// Deletes all of the calorie consumed items.
		/// </summary>
		/// <returns>int > 1 on success</returns>
		public int DeleteCalorieConsumedItems()
		{
			// Execute runs the raw statement directly, so it is wrapped in the shared lock here.
			// It removes rows for every user and returns the number deleted, which is 0 for an
			// empty table. A SQLiteException here is not caught.
			lock (locker)
			{
				int retVal = 0;

				retVal += Execute("DELETE FROM CalorieConsumedItem");

				return retVal;
			}
		}

		/// <summary>
		/// Deletes all of the steps table items.
		/// </summary>
		/// <returns>int > 1 on success</returns>
		public int DeleteStepsAndDistanceAndCalorieBurnedAndHeartRateItems()
		{
			// Clears four tables for all users and adds up the rows removed from each. For
			// example, 24 step, 24 distance, 24 calorie and 0 heart-rate rows give 72.
			lock (locker)
			{
				int retVal = 0;

				retVal += Execute("DELETE FROM StepItem");
				retVal += Execute("DELETE FROM DistanceItem");
				retVal += Execute("DELETE FROM CalorieBurnedItem");
				retVal += Execute("DELETE FROM HeartRateItem");

				return retVal;
			}
		}

		/// <summary>
		/// Removes only rows whose bounds equal startTime and endTime exactly, so a call with 0 and
		/// 7200 does not remove a row spanning 3600 to 7200.
		/// </summary>
		public int DeleteStepsAndDistanceAndCalorieBurnedAndHeartRateItems(string userId, int startTime, int endTime)
		{
			lock (locker)
			{
				int retVal = 0;

				retVal += Execute("DELETE FROM StepItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?", userId, startTime, endTime);
				retVal += Execute("DELETE FROM DistanceItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?", userId, startTime, endTime);
				retVal += Execute("DELETE FROM CalorieBurnedItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?", userId, startTime, endTime);
				retVal += Execute("DELETE FROM HeartRateItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?", userId, startTime, endTime);

				return retVal;
			}
		}

		/// <summary>
		/// Removes rows that lie wholly inside the range, with StartTime at or after startTime and
		/// EndTime at or before endTime. With a range of 0 to 7200, a 3600–7200 row goes but a
		/// 3600–10800 row stays. Heart-rate rows are not touched.
		/// </summary>
		public int DeleteStepsAndDistanceAndCalorieBurnedItemsInRange(string userId, int startTime, int endTime)
		{
			lock (locker)
			{
				int retVal = 0;

				retVal += Execute("DELETE FROM StepItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ?", userId, startTime, endTime);
				retVal += Execute("DELETE FROM DistanceItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ?", userId, startTime, endTime);
				retVal += Execute("DELETE FROM CalorieBurnedItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ?", userId, startTime, endTime);

				return retVal;
			}
		}

		/// <summary>
		/// Returns unsynced calorie consumed items for 3 weeks from today.
		/// </summary>
		/// <returns>The unsynced calorie consume items.</returns>
		public IEnumerable<CalorieConsumedItem> GetUnsyncedCalorieConsumeItems(string userId)
		{
			// The cut-off is 21 days before now, in unix seconds. Rows that were never synced and
			// rows flagged UpdateWeb both qualify, but only when their Time is at or after the
			// cut-off.
			int time = DateTimeUtils.DateTimeToUnixTime(DateTime.Now.AddDays(-21)); // 3 weeks
																					// Unsynced or need udating for the last 3 weeks only to start with
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND (SyncedToWeb = 0 OR UpdateWeb = 1) AND Time >= ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId, time);

			return list;
		}

		/// <summary>
		/// Uses the current moment, so the window is today.
		/// </summary>
		public IEnumerable<CalorieConsumedItem> GetCalorieConsumedItemsSyncedToDevice(string userId)
		{
			return GetCalorieConsumedItemsSyncedToDevice(userId, DateTime.Now);
		}

		/// <summary>
		/// The window runs from BeginningOfDayLocal to EndOfDayLocal for the given date, with both
		/// ends included.
		/// </summary>
		public IEnumerable<CalorieConsumedItem> GetCalorieConsumedItemsSyncedToDevice(string userId, DateTime date)
		{
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND SyncedToDevice = 1 AND Time >= ? AND Time <= ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId, date.BeginningOfDayLocal(), date.EndOfDayLocal());

			return list;
		}

		/// <summary>
		/// Today only: consumed items not yet sent to the device, both day bounds included.
		/// </summary>
		public IEnumerable<CalorieConsumedItem> GetCalorieConsumedItemsUnsyncedToDevice(string userId)
		{
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND SyncedToDevice = 0 AND Time >= ? AND Time <= ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId, DateTime.Now.BeginningOfDayLocal(), DateTime.Now.EndOfDayLocal());

			return list;
		}

		public IEnumerable<CalorieConsumedItem> GetCalorieConsumedItemsDeleted(string userId)
		{
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND Deleted = 1 AND Time >= ? AND Time <= ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId, DateTime.Now.BeginningOfDayLocal(), DateTime.Now.EndOfDayLocal());

			return list;
		}

		/// <summary>
		/// Both start and end must fall inside today, so a row that starts late yesterday and ends
		/// today is not returned.
		/// </summary>
		public IEnumerable<CalorieBurnedItem> GetCalorieBurnedItemsUnsyncedToDevice(string userId)
		{
			const string sql = "SELECT * FROM CalorieBurnedItem WHERE UserId = ? AND SyncedToDevice = 0 AND StartTime >= ? AND EndTime <= ?";

			var list = SafeQuery<CalorieBurnedItem>(sql, userId, DateTime.Now.BeginningOfDayLocal(), DateTime.Now.EndOfDayLocal());

			return list;
		}

		public IEnumerable<CalorieBurnedItem> GetCalorieBurnedItemsDeleted(string userId)
		{
			const string sql = "SELECT * FROM CalorieBurnedItem WHERE UserId = ? AND Deleted = 1 AND StartTime >= ? AND EndTime <= ?";

			var list = SafeQuery<CalorieBurnedItem>(sql, userId, DateTime.Now.BeginningOfDayLocal(), DateTime.Now.EndOfDayLocal());

			return list;
		}

		/// <summary>
		/// start and end are already unix seconds, and a row must fit wholly inside the window.
		/// </summary>
		public IEnumerable<CalorieBurnedItem> GetCalorieBurnedItemsSyncedFromWeb(string userId, int start, int end)
		{
			const string sql = "SELECT * FROM CalorieBurnedItem WHERE UserId = ? AND SyncedFromWeb = 1 AND StartTime >= ? AND EndTime <= ?";

			var list = SafeQuery<CalorieBurnedItem>(sql, userId, start, end);

			return list;
		}

		/// <summary>
		/// Consumed items have a single Time column, so one point inside the closed range is enough
		/// to match.
		/// </summary>
		public IEnumerable<CalorieConsumedItem> GetCalorieConsumedItemsSyncedFromWeb(string userId, int start, int end)
		{
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND SyncedFromWeb = 1 AND Time >= ? AND Time <= ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId, start, end);

			return list;
		}

		public IEnumerable<CalorieConsumedItem> GetCalorieConsumedItemsSyncedToWeb(string userId, int start, int end)
		{
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND SyncedToWeb = 1 AND Time >= ? AND Time <= ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId, start, end);

			return list;
		}

		/// <summary>
		/// Gets the distance items that were synced from web in the specified time frame here
		/// </summary>
		/// <param name="start">Start time</param>
		/// <param name="end">End time</param>
		/// <returns>List of DistanceItem</returns>
		public IEnumerable<DistanceItem> GetDistanceItemsSyncedFromWeb(string userId, int start, int end)
		{
			const string sql = "SELECT * FROM DistanceItem WHERE UserId = ? AND SyncedFromWeb = 1 AND StartTime >= ? AND EndTime <= ?";

			var list = SafeQuery<DistanceItem>(sql, userId, start, end);

			return list;
		}

		public IEnumerable<StepItem> GetStepItemsSyncedFromWeb(string userId, int start, int end)
		{
			const string sql = "SELECT * FROM StepItem WHERE UserId = ? AND SyncedFromWeb = 1 AND StartTime >= ? AND EndTime <= ?";

			var list = SafeQuery<StepItem>(sql, userId, start, end);

			return list;
		}

		/// <summary>
		/// Gets the unsynced distance items for todays local time.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<DistanceItem> GetDistanceItemsUnsyncedToDevice(string userId)
		{
			const string sql = "SELECT * FROM DistanceItem WHERE UserId = ? AND SyncedToDevice = 0 AND StartTime >= ? AND EndTime <= ?";

			var list = SafeQuery<DistanceItem>(sql, userId, DateTime.Now.BeginningOfDayLocal(), DateTime.Now.EndOfDayLocal());

			return list;
		}

		/// <summary>
		/// Gets the unsynced steps items for todays local time.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<StepItem> GetStepItemsUnsyncedToDevice(string userId)
		{
			const string sql = "SELECT * FROM StepItem WHERE UserId = ? AND SyncedToDevice = 0 AND StartTime >= ? AND EndTime <= ?";

			var list = SafeQuery<StepItem>(sql, userId, DateTime.Now.BeginningOfDayLocal(), DateTime.Now.EndOfDayLocal());

			return list;
		}

		/// <summary>
		/// Gets the deleted distance items for todays local time.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<DistanceItem> GetDistanceItemsDeleted(string userId)
		{
			const string sql = "SELECT * FROM DistanceItem WHERE UserId = ? AND Deleted = 1 AND StartTime >= ? AND EndTime <= ?";

			var list = SafeQuery<DistanceItem>(sql, userId, DateTime.Now.BeginningOfDayLocal(), DateTime.Now.EndOfDayLocal());

			return list;
		}

		/// <summary>
		/// Gets the deleted steps items for todays local time.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<StepItem> GetStepItemsDeleted(string userId)
		{
			const string sql = "SELECT * FROM StepItem WHERE UserId = ? AND Deleted = 1 AND StartTime >= ? AND EndTime <= ?";

			var list = SafeQuery<StepItem>(sql, userId, DateTime.Now.BeginningOfDayLocal(), DateTime.Now.EndOfDayLocal());

			return list;
		}

		public IEnumerable<CalorieConsumedItem> GetCalorieConsumedItems(string userId)
		{
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId);

			return list;
		}

		/// <summary>
		/// Converts both bounds to unix seconds, then matches the same closed range as the int
		/// overload.
		/// </summary>
		public IEnumerable<CalorieConsumedItem> GetCalorieConsumedItems(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND Time >= ? AND Time <= ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId, unixTimeStart, unixTimeEnd);

			return list;
		}

		public IEnumerable<CalorieConsumedItem> GetCalorieConsumedItems(string userId, int start, int end)
		{
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND Time >= ? AND Time <= ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId, start, end);

			return list;
		}

		public IEnumerable<CalorieConsumedItem> GetCalorieConsumedItems(string userId, int time)
		{
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND Time = ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId, time);

			return list;
		}

		/// <summary>
		/// Returns the first row at this exact time, whether or not it has a web UniqueId.
		/// </summary>
		public CalorieConsumedItem GetCalorieConsumedItem(string userId, DateTime time)
		{
			int unixTime = DateTimeUtils.DateTimeToUnixTime(time);
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND Time = ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId, unixTime);

			return list.ElementAtOrDefault(0);
		}

		/// <summary>
		/// Returns the first row at this time whose UniqueId is null or empty, skipping rows that
		/// carry a web id; null means no row qualifies.
		/// </summary>
		public CalorieConsumedItem GetCalorieConsumedItemWithoutWebId(string userId, int unixTime)
		{
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? AND Time = ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId, unixTime);

			foreach (CalorieConsumedItem item in list)
			{
				if (item.UniqueId == null || item.UniqueId.Length == 0)
				{
					return item;
				}
			}

			return null;
		}

		/// <summary>
		/// With a null uniqueId, the SQL compares against NULL, which matches no row, so this
		/// returns null.
		/// </summary>
		public CalorieConsumedItem GetCalorieConsumedItem(string uniqueId)
		{
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UniqueId = ?";

			var list = SafeQuery<CalorieConsumedItem>(sql, uniqueId);

			return list.ElementAtOrDefault(0);
		}

		/// <summary>
		/// int.MaxValue stands for "no rows", so a caller taking the minimum of several
		/// GetEarliest* results is not pulled down by an empty table.
		/// </summary>
		public int GetEarliestCalorieConsumedItemDate(string userId)
		{
			const string sql = "SELECT * FROM CalorieConsumedItem WHERE UserId = ? ORDER BY Time ASC LIMIT 1";

			var list = SafeQuery<CalorieConsumedItem>(sql, userId);

			return list.Count > 0 ? list[0].Time : int.MaxValue;
		}

		public int SaveCalorieConsumedItem(CalorieConsumedItem item)
		{
			return SaveCalorieConsumedItem(item, false);
		}

		/// <summary>
		/// Looks for the stored row by web id first, then by user and time among rows without a web
		/// id; if both fail, the item is inserted unchanged. When shouldOverride is true, only the
		/// mixed-values flag and the stored Id are applied, so the incoming values replace the
		/// stored row.
		/// </summary>
		public int SaveCalorieConsumedItem(CalorieConsumedItem item, bool shouldOverride)
		{
			CalorieConsumedItem tmp = null;
			if (item.UniqueId != null)
			{
				tmp = GetCalorieConsumedItem(item.UniqueId);
			}

			if (tmp == null)
			{
				tmp = GetCalorieConsumedItemWithoutWebId(item.UserId, item.Time);
			}

			if (tmp == null)
			{
				return SafeInsert(item);
			}

			// Worked case with shouldOverride false: the stored row has 300 kcal and is synced to
			// the web, and the incoming web copy has 350. Because the calories differ, the first
			// rule is skipped. The second puts back 300 and sets UpdateWeb, the third copies
			// SyncedFromWeb and SyncedToDevice from the stored row, and HasMixedValues becomes
			// true. An incoming 300 would instead just be marked SyncedToWeb.
			bool caloriesDifferent = item.Calories != tmp.Calories;

			// if existing was synced but new cal is the same update item to shows it's synced too
			if (!shouldOverride && !caloriesDifferent && tmp.SyncedToWeb)
			{
				item.SyncedToWeb = true;
			}

			// local always overrides web for now
			if (!shouldOverride && caloriesDifferent && item.SyncedFromWeb)
			{
				item.Calories = tmp.Calories;
				item.UpdateWeb = true;
			}

			// if it's already saved on the device, preserve the state of the local item.
			if (!shouldOverride && item.SyncedFromWeb)
			{
				item.SyncedFromWeb = tmp.SyncedFromWeb;
				item.SyncedToDevice = tmp.SyncedToDevice;
			}

			if (caloriesDifferent || tmp.HasMixedValues)
			{
				item.HasMixedValues = true;
			}

			// Takes the stored row's Id, so the update overwrites that row instead of whatever Id
			// the incoming item carried.
			item.Id = tmp.Id;
			return SafeUpdate(item);
		}

		/// <summary>
		/// Bulk insert with no lookup, so stored matches are not merged. An empty list skips the
		/// database and returns 0.
		/// </summary>
		public int SaveCalorieConsumedItems(List<CalorieConsumedItem> items)
		{
			return items.Count > 0 ? SafeInsertAll(items) : 0;
		}

		public int InsertCalorieConsumedItem(CalorieConsumedItem item)
		{
			return SafeInsert(item);
		}

		public int UpdateCalorieConsumedItem(CalorieConsumedItem item)
		{
			return SafeUpdate(item);
		}

		//
		//	FoodItem
		//
		public IEnumerable<FoodItem> GetFoodItems(string userId, int time)
		{
			const string sql = "SELECT * FROM FoodItem WHERE UserId = ? AND UnixTime = ?";

			var list = SafeQuery<FoodItem>(sql, userId, time);

			return list;
		}

		/// <summary>
		/// A food item is tied to a consumed-calorie row through CalorieConsumedID; returns the
		/// first match or null.
		/// </summary>
		public FoodItem GetFoodItem(int calorieConsumedItemId)
		{
			const string sql = "SELECT * FROM FoodItem WHERE CalorieConsumedID = ?";

			var list = SafeQuery<FoodItem>(sql, calorieConsumedItemId);

			return list.FirstOrDefault();
		}

		public int GetEarliestFoodItemDate(string userId)
		{
			const string sql = "SELECT * FROM FoodItem WHERE UserId = ? ORDER BY UnixTime ASC LIMIT 1";

			var list = SafeQuery<FoodItem>(sql, userId);

			return list.Count > 0 ? list[0].UnixTime : int.MaxValue;
		}

		public int InsertFoodItem(FoodItem item)
		{
			return SafeInsert(item);
		}

		/// <summary>
		/// Checks by CalorieConsumedID. If a row exists, the item is updated through its own
		/// primary key, which is not taken from the stored row.
		/// </summary>
		public int SaveFoodItem(FoodItem item)
		{
			FoodItem foodItem = GetFoodItem(item.CalorieConsumedID);
			if (foodItem == null)
			{
				return InsertFoodItem(item);
			}
			return SafeUpdate(item);
		}

		public int SaveFoodItems(List<FoodItem> items)
		{
			return items.Count > 0 ? SafeInsertAll(items) : 0;
		}

		/// <summary>
		/// Deletes the single food row at this time. If no row or several rows share that time,
		/// nothing is deleted and -1 is returned.
		/// </summary>
		public int DeleteFoodItemByIdAndTime(string foodId, int time)
		{
			const string sql = "SELECT * FROM FoodItem WHERE UnixTime = ?";

			var list = SafeQuery<FoodItem>(sql, time);

			if (list != null && list.Count() != 1)
			{
				return -1; // should only be one of each time
			}

			return SafeDelete(list.ElementAt(0));
		}

		/// <summary>
		/// Both checks are needed, because UserId = '' never matches a NULL value.
		/// </summary>
		public int DeleteFoodItemsWithNoUserId()
		{
			lock (locker)
			{
				const string sql = "DELETE FROM FoodItem WHERE UserId IS NULL OR UserId = ''";

				int retVal = Execute(sql);

				return retVal;
			}
		}

		//
		//	Achievement
		//
		public IEnumerable<Achievement> GetAchievements(string userId)
		{
			const string sql = "SELECT * FROM Achievement WHERE UserId = ?";

			var list = SafeQuery<Achievement>(sql, userId);

			return list;
		}

		/// <summary>
		/// An Id of 0 means not yet stored and triggers an insert; any other Id, including a
		/// negative one, updates.
		/// </summary>
		public int SaveAchievement(Achievement achievement)
		{
			if (achievement.Id == 0)
			{
				return SafeInsert(achievement);
			}
			return SafeUpdate(achievement);
		}

		public int InsertAchievement(Achievement achievement)
		{
			return SafeInsert(achievement);
		}

		public int UpdateAchievement(Achievement achievement)
		{
			return SafeUpdate(achievement);
		}

		//
		//	User
		//
		public UserDetailsResponse.User GetUser(string id)
		{
			const string sql = "SELECT * FROM User WHERE UserId = ?";

			var list = SafeQuery<UserDetailsResponse.User>(sql, id);

			var user = list.FirstOrDefault();

			return user;
		}

		public IEnumerable<UserDetailsResponse.User> GetUsers()
		{
			const string sql = "SELECT * FROM User";
			var list = SafeQuery<UserDetailsResponse.User>(sql);
			return list;
		}

		/// <summary>
		/// Existence is checked by UserId. The update then goes through whatever primary key the
		/// item carries; with no stored user of that UserId, the item is inserted.
		/// </summary>
		public int SaveUser(UserDetailsResponse.User item)
		{
			var existingUser = GetUser(item.UserId);
			if (existingUser != null)
			{
				return SafeUpdate(item);
			}
			else
			{
				return SafeInsert(item);
			}
		}

		/// <summary>
		/// Clears every stored user and returns the number of rows removed.
		/// </summary>
		public int DeleteUsers()
		{
			lock (locker)
			{
				const string sql = "DELETE FROM User";

				int retVal = Execute(sql);

				return retVal;
			}
		}

		/// <summary>
		/// Deletes the web sync logs.
		/// </summary>
		/// <returns>int > 1 on success</returns>
		public int DeleteWebSyncLogs()
		{
			// Returns the number of log rows removed, which is 0 when the table was already empty.
			lock (locker)
			{
				const string sql = "DELETE FROM WebSyncLog";
				int retVal = Execute(sql);
				return retVal;
			}
		}

		//
		// SleepItem
		//
		// Note we should enumerate the COLUMNS we need inside SELECT instead of * for performance reasons because
		// we are I/O bound.  This API we just took default documentation/recommendations.
		//
		public IEnumerable<SleepItem> GetSleepItems(string userId)
		{
			const string sql = "SELECT * FROM SleepItem WHERE UserId = ?";

			var list = SafeQuery<SleepItem>(sql, userId);

			return list;
		}

		/// <summary>
		/// Gets the unsynced sleep items for 3 weeks before now.
		/// </summary>
		/// <returns>List of SleepItem</returns>
		public IEnumerable<SleepItem> GetUnsyncedSleepItems(string userId)
		{
			// The 21-day cut-off is applied to EndTime, so a sleep that started before the cut-off
			// but ended after it is still included.
			int time = DateTimeUtils.DateTimeToUnixTime(DateTime.Now.AddDays(-21)); // 3 weeks
																					// unsynced or the synced ones where the hour has now passed (so they should be uploaded as complete)
			string sql = "SELECT * FROM SleepItem WHERE UserId = ? AND (SyncedToWeb = 0 OR UpdateWeb = 1) AND EndTime >= ?";

			var list = SafeQuery<SleepItem>(sql, userId, time);

			return list;
		}

		public IEnumerable<SleepItem> GetSleepItems(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			return GetSleepItems(userId, unixTimeStart, unixTimeEnd);
		}

		/// <summary>
		/// Example with a window of 1000–2000: a 900–1500 sleep matches on its end, a 1500–2500
		/// sleep on its start, and a 500–2500 sleep on the third clause, which spans the whole
		/// window. A 2000–2500 sleep also matches because the bounds are inclusive; a 2001–2500
		/// sleep does not. start and end are passed three times because each clause has its own
		/// placeholders.
		/// </summary>
		public IEnumerable<SleepItem> GetSleepItems(string userId, int start, int end)
		{
			// given time range, must return any sleeps that have any overlap within it.
			// the time frame start - end, entirely encapsulates the sleep, or entirely encaspulates date as well.
			string sql = "SELECT * FROM SleepItem WHERE UserId = ? AND ((StartTime >= ? AND StartTime <= ?) OR (EndTime >= ? AND EndTime <= ?) OR (StartTime < ? AND EndTime > ?)) ORDER BY StartTime";

			var list = SafeQuery<SleepItem>(sql, userId, start, end, start, end, start, end);

			return list;
		}

		/// <summary>
		/// This method is intended for things such as so that SleepItem begins while it is giving awake, and continues into sleep but ends within
		/// the same day and we can count it as being awake for a sleep break, which is required for the algorithm.
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <returns></returns>
		public IEnumerable<SleepItem> GetSleepItemsEndingInRange(string userId, int start, int end)
		{
			// returns the sleeps whose end time falls within the given time range.
			string sql = "SELECT * FROM SleepItem WHERE UserId = ? AND (EndTime >= ? AND EndTime <= ?) ORDER BY EndTime";

			// Ordered by EndTime, with both bounds included.
			var list = SafeQuery<SleepItem>(sql, userId, start, end);

			return list;
		}

		public SleepItem GetSleepItem(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			const string sql = "SELECT * FROM SleepItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?";

			var list = SafeQuery<SleepItem>(sql, userId, unixTimeStart, unixTimeEnd);

			return list.ElementAtOrDefault(0);
		}

		public int GetEarliestSleepItemDate(string userId)
		{
			const string sql = "SELECT * FROM SleepItem WHERE UserId = ? ORDER BY StartTime ASC LIMIT 1";

			var list = SafeQuery<SleepItem>(sql, userId);

			return list.Count > 0 ? list[0].StartTime : int.MaxValue;
		}

		/// <summary>
		/// IsCurrentHour is set before the Type check, so an item with a null Type is refused with
		/// 0 but still has that flag written on the caller's object. The flag is true when the item
		/// ends after now, for example an hour that ends 30 minutes from now.
		/// </summary>
		public int SaveSleepItem(SleepItem item)
		{
			SleepItem tmp = GetSleepItem(item.UserId, DateTimeUtils.UnixTimeToDateTime(item.StartTime), DateTimeUtils.UnixTimeToDateTime(item.EndTime));

			item.IsCurrentHour = item.EndTime > DateTimeUtils.DateTimeToUnixTime(DateTime.Now);

			if (item.Type == null)
			{
				return 0;
			}

			// Rules when a stored sleep has the same bounds: a stored SyncedToWeb carries over. A
			// web copy with a different Type keeps the stored Type and is flagged UpdateWeb. An
			// incoming web item takes the stored SyncedFromWeb. The mixed flag reads as (stored
			// hour no longer current AND type changed) OR (stored row already mixed), because &&
			// binds tighter than ||.
			if (tmp != null)
			{
				if (tmp.SyncedToWeb) item.SyncedToWeb = tmp.SyncedToWeb;

				bool typeDifferent = item.Type != tmp.Type;

				// if existing was synced but new type is the same update item to show it is synced too
				if (!typeDifferent && tmp.SyncedToWeb)
				{
					item.SyncedToWeb = true;
				}

				// local always overrides web for now
				if (typeDifferent && item.SyncedFromWeb)
				{
					item.Type = tmp.Type;
					item.UpdateWeb = true;
				}

				if (item.SyncedFromWeb)
				{
					item.SyncedFromWeb = tmp.SyncedFromWeb;
				}

				if (!tmp.IsCurrentHour && typeDifferent || tmp.HasMixedValues)
				{
					item.HasMixedValues = true;
				}

				item.Id = tmp.Id;
				return SafeUpdate(item);
			}
			else
			{
				return SafeInsert(item);
			}
		}

		public int SaveSleepItems(List<SleepItem> items)
		{
			return items.Count > 0 ? SafeInsertAll(items) : 0;
		}

		public int InsertSleepItem(SleepItem item)
		{
			return SafeInsert(item);
		}

		public int UpdateSleepItem(SleepItem item)
		{
			return SafeUpdate(item);
		}

		//
		// DailyData
		//
		public DailyData GetDailyDataTodaysItem(string userId)
		{
			// DailyData stores the year as the four-digit year minus 2000, so today's row is
			// looked up with that offset. SaveDailyDataItem passes an item's Year unchanged, so an
			// item must already hold the offset form to match.
			DateTime date = DateTime.Now;
			return GetDailyDataItem(userId, date.Day, date.Month, date.Year - 2000);
		}

		public DailyData GetDailyDataItem(string userId, int day, int month, int year)
		{
			const string sql = "SELECT * FROM DailyData WHERE UserId = ? AND Day = ? AND Month = ? AND Year = ?";

			var list = SafeQuery<DailyData>(sql, userId, day, month, year);

			return list.ElementAtOrDefault(0);
		}

		/// <summary>
		/// Upsert on user, day, month and year; an existing row lends its Id.
		/// </summary>
		public int SaveDailyDataItem(DailyData item)
		{
			DailyData tmp = GetDailyDataItem(item.UserId, item.Day, item.Month, item.Year);
			if (tmp != null)
			{
				item.Id = tmp.Id;
				return SafeUpdate(item);
			}
			else
			{
				return SafeInsert(item);
			}
		}

		//
		// StepItem
		//
		public IEnumerable<StepItem> GetStepItems(string userId)
		{
			const string sql = "SELECT * FROM StepItem WHERE UserId = ?";

			var list = SafeQuery<StepItem>(sql, userId);

			return list;
		}

		public IEnumerable<StepItem> GetUnsyncedStepItems(string userId)
		{
			// Same 21-day rule as the other unsynced queries, applied to EndTime.
			int time = DateTimeUtils.DateTimeToUnixTime(DateTime.Now.AddDays(-21)); // 3 weeks
																					// unsynced or the synced ones where the hour has now passed (so they should be uploaded as complete)
			string sql = "SELECT * FROM StepItem WHERE UserId = ? AND (SyncedToWeb = 0 OR UpdateWeb = 1) AND EndTime >= ?";

			var list = SafeQuery<StepItem>(sql, userId, time);

			return list;
		}

		/// <summary>
		/// Gets the steps items in the specified time frame here
		/// </summary>
		/// <param name="start">Start time</param>
		/// <param name="end">End time</param>
		/// <returns>List of StepItem</returns>
		public IEnumerable<StepItem> GetStepItems(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);

			// Rows must lie wholly inside the converted range and come back ordered by StartTime.
			const string sql = "SELECT * FROM StepItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ? ORDER BY StartTime";

			var list = SafeQuery<StepItem>(sql, userId, unixTimeStart, unixTimeEnd);
			return list;
		}

		public IEnumerable<StepItem> GetStepItems(string userId, int start, int end)
		{
			const string sql = "SELECT * FROM StepItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ? ORDER BY StartTime";

			var list = SafeQuery<StepItem>(sql, userId, start, end);

			return list;
		}

		public IEnumerable<HeartRateItem> GetHeartRateItems(string userId, int start, int end)
		{
			const string sql = "SELECT * FROM HeartRateItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ? ORDER BY StartTime";

			var list = SafeQuery<HeartRateItem>(sql, userId, start, end);

			return list;
		}

		public IEnumerable<HeartRateItem> GetHeartRateItems(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);

			const string sql = "SELECT * FROM HeartRateItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ? ORDER BY StartTime";

			var list = SafeQuery<HeartRateItem>(sql, userId, unixTimeStart, unixTimeEnd);
			return list;
		}

		public IEnumerable<HeartRateItem> GetUnsyncedHeartRateItems(string userId)
		{
			int time = DateTimeUtils.DateTimeToUnixTime(DateTime.Now.AddDays(-21)); // 3 weeks
																					// unsynced or the synced ones where the hour has now passed (so they should be uploaded as complete)
			string sql = "SELECT * FROM HeartRateItem WHERE UserId = ? AND (SyncedToWeb = 0 OR UpdateWeb = 1) AND EndTime >= ?";

			var list = SafeQuery<HeartRateItem>(sql, userId, time);

			return list;
		}

		/// <summary>
		/// Only rows with a NULL RelatedId match, so rows that carry a RelatedId are never returned
		/// here; GetStepItemUnixTime below drops that filter.
		/// </summary>
		public StepItem GetStepItem(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			const string sql = "SELECT * FROM StepItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND RelatedId IS NULL";

			var list = SafeQuery<StepItem>(sql, userId, unixTimeStart, unixTimeEnd);

			return list.ElementAtOrDefault(0);
		}

		public StepItem GetStepItemUnixTime(string userId, int startTime, int endTime)
		{
			const string sql = "SELECT * FROM StepItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?";

			var list = SafeQuery<StepItem>(sql, userId, startTime, endTime);

			return list.ElementAtOrDefault(0);
		}

		private StepItem GetStepItemWithId(string userId, int startTime, int endTime, string relatedId)
		{
			const string sql = "SELECT * FROM StepItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND RelatedId = ?";

			var list = SafeQuery<StepItem>(sql, userId, startTime, endTime, relatedId);

			return list.ElementAtOrDefault(0);
		}

		public int GetEarliestStepItemDate(string userId)
		{
			const string sql = "SELECT * FROM StepItem WHERE UserId = ? ORDER BY StartTime ASC LIMIT 1";

			var list = SafeQuery<StepItem>(sql, userId);

			return list.Count > 0 ? list[0].StartTime : int.MaxValue;
		}

		public int SaveStepItem(StepItem item)
		{
			return SaveStepItem(item, false);
		}

		public int SaveStepItem(StepItem item, bool shouldOverride)
		{
			return SaveStepItem(item, shouldOverride, false);
		}

		/// <summary>
		/// Looks for the stored row with the same bounds and no RelatedId. A match is merged by
		/// UpdateStepItemDetails and updated; with no match the item is inserted. IsCurrentHour is
		/// set first, on either path.
		/// </summary>
		public int SaveStepItem(StepItem item, bool shouldOverride, bool isFromDevice)
		{
			StepItem tmp = GetStepItem(item.UserId, DateTimeUtils.UnixTimeToDateTime(item.StartTime), DateTimeUtils.UnixTimeToDateTime(item.EndTime));
			item.IsCurrentHour = item.EndTime > DateTimeUtils.DateTimeToUnixTime(DateTime.Now);
			if (tmp != null)
			{
				return SafeUpdate(UpdateStepItemDetails(item, tmp, shouldOverride, isFromDevice));
			}
			else
			{
				return SafeInsert(item);
			}
		}

		/// <summary>
		/// Looks for a row with the same bounds and RelatedId first. If there is none and the
		/// interval is not exactly one clock hour, it falls back to any row with those bounds. For
		/// example, 7200–10800 is aligned (7200 % 3600 == 0, length 3600) and goes straight to
		/// insert, while 7260–10800 or 7200–9000 tries the fallback first. Unlike SaveStepItem,
		/// this does not set IsCurrentHour.
		/// </summary>
		public int SaveStepItemWithId(StepItem item, bool shouldOverride)
		{
			StepItem tmp = GetStepItemWithId(item.UserId, item.StartTime, item.EndTime, item.RelatedId);
			if (tmp != null)
			{
				return SafeUpdate(UpdateStepItemDetails(item, tmp, shouldOverride));
			}
			else
			{
				if (item.StartTime % 3600 != 0 || item.EndTime - item.StartTime != 3600)
				{
					StepItem itemWithoutId = GetStepItemUnixTime(item.UserId, item.StartTime, item.EndTime);
					if (itemWithoutId != null)
					{
						return SafeUpdate(UpdateStepItemDetails(item, itemWithoutId, shouldOverride));
					}
				}
				return SafeInsert(item);
			}
		}

		public int SaveStepItems(List<StepItem> items)
		{
			return items.Count > 0 ? SafeInsertAll(items) : 0;
		}

		/// <summary>
		/// Merges the incoming record (item) with the stored one (tmp), only reading tmp, and
		/// returns item ready for update. With shouldOverride true, only four steps still apply:
		/// the SyncedToWeb carry-over, the run/walk copy, the mixed flag and the Id.
		/// </summary>
		public StepItem UpdateStepItemDetails(StepItem item, StepItem tmp, bool shouldOverride, bool isFromDevice = false)
		{
			bool needsToBeDebugLogged = false;
			string debugMessage = "-- UpdateStepItemDetails start --";

			debugMessage += "\ntmp = " + tmp.PropertyString();
			debugMessage += "\norig item = " + item.PropertyString();

			// Copy over the sync items.  It if was previously synced to the web, it still is because nothing has changed the steps field value yet.
			if (tmp.SyncedToWeb)
				item.SyncedToWeb = tmp.SyncedToWeb;

			// Example with shouldOverride false, a stored 500 steps and an incoming 650. From the
			// device (isFromDevice true, not SyncedFromWeb), the item keeps 650 and sets
			// UpdateWeb. From the web (SyncedFromWeb), it goes back to 500, sets UpdateWeb and
			// copies the stored sync flags, web diff and missing-steps fields. Either way,
			// HasMixedValues is set when the stored hour is no longer current.
			bool hasValueChanged = item.Steps != tmp.Steps;

			// if we are uploading or about to upload this band step, set UpdateWeb so that it is updated or inserted as new
			if (!shouldOverride && hasValueChanged && isFromDevice)
				item.UpdateWeb = true;

			// if existing was synced but new steps value is the same update item to show it is synced too
			if (!shouldOverride && !hasValueChanged && tmp.SyncedToWeb)
			{
				item.SyncedToWeb = true;
			}

			// local always overrides web for now
			if (!shouldOverride && hasValueChanged && item.SyncedFromWeb)
			{
				item.Steps = tmp.Steps;
				item.UpdateWeb = true;
			}

			// The stored run/walk split is kept over a web copy only when the stored row has one;
			// a stored split of 0 and 0 lets the web values through.
			if (tmp.RunSteps > 0 || tmp.WalkSteps > 0)
			{
				if (item.SyncedFromWeb)
				{
					item.RunSteps = tmp.RunSteps;
					item.WalkSteps = tmp.WalkSteps;
				}
			}

			// if it's already saved on the device, preserve the state of the local item
			if (!shouldOverride && item.SyncedFromWeb)
			{
				item.SyncedFromWeb = tmp.SyncedFromWeb;
				item.SyncedToDevice = tmp.SyncedToDevice;
				item.SyncedFromDevice = tmp.SyncedFromDevice;

				// Holds the incoming WebDiffValue before the stored one replaces it, so a
				// difference can be added to debugMessage. This is the only change that makes the
				// method pass debugMessage to Logger.L.
				int tmpWebDiffValue = item.WebDiffValue;
				item.WebDiffValue = tmp.WebDiffValue;
				if (tmpWebDiffValue != item.WebDiffValue)
				{
					debugMessage += "\n" + string.Format("changed WebDiffValue orig:{0} current:{1}", tmpWebDiffValue, item.WebDiffValue);
					needsToBeDebugLogged = true;
				}

				item.StepsMissingFromHourOnBand = tmp.StepsMissingFromHourOnBand;
				item.RunStepsMissingFromHourOnBand = tmp.RunStepsMissingFromHourOnBand;
				item.WalkStepsMissingFromHourOnBand = tmp.WalkStepsMissingFromHourOnBand;
			}

			if (!tmp.IsCurrentHour && hasValueChanged || tmp.HasMixedValues)
			{
				item.HasMixedValues = true;
			}

			item.Id = tmp.Id;

			debugMessage += "\nupdated item = " + item.PropertyString();
			debugMessage += "\n-- UpdateStepItemDetails end --";
			if (needsToBeDebugLogged)
			{
				Logger.L("UpdateItemDetails", debugMessage);
			}
			return item;
		}

		public int InsertStepItem(StepItem item)
		{
			return SafeInsert(item);
		}

		public int UpdateStepItem(StepItem item)
		{
			return SafeUpdate(item);
		}

		//
		// HeartRateItem
		//

		public int GetEarliestHeartRateItemDate(string userId)
		{
			const string sql = "SELECT * FROM HeartRateItem WHERE UserId = ? ORDER BY StartTime ASC LIMIT 1";

			var list = SafeQuery<DistanceItem>(sql, userId);

			return list.Count > 0 ? list[0].StartTime : int.MaxValue;
		}

		private HeartRateItem GetHeartRateItem(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			const string sql = "SELECT * FROM HeartRateItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND RelatedId IS NULL";

			var list = SafeQuery<HeartRateItem>(sql, userId, unixTimeStart, unixTimeEnd);

			return list.ElementAtOrDefault(0);
		}

		private HeartRateItem GetHeartRateItemWithId(string userId, int startTime, int endTime, string relatedId)
		{
			const string sql = "SELECT * FROM HeartRateItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND RelatedId = ?";

			var list = SafeQuery<HeartRateItem>(sql, userId, startTime, endTime, relatedId);

			return list.ElementAtOrDefault(0);
		}

		public HeartRateItem GetHeartRateItemUnixTime(string userId, int startTime, int endTime)
		{
			const string sql = "SELECT * FROM HeartRateItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?";

			var list = SafeQuery<HeartRateItem>(sql, userId, startTime, endTime);

			return list.ElementAtOrDefault(0);
		}

		public int SaveHeartRateItem(HeartRateItem item)
		{
			return SaveHeartRateItem(item, false);
		}

		public int SaveHeartRateItem(HeartRateItem item, bool shouldOverride)
		{
			return SaveHeartRateItem(item, shouldOverride, false);
		}

		/// <summary>
		/// Unlike the step and distance versions, this does not set IsCurrentHour before merging.
		/// </summary>
		public int SaveHeartRateItem(HeartRateItem item, bool shouldOverride, bool isFromDevice)
		{
			HeartRateItem tmp = GetHeartRateItem(item.UserId, DateTimeUtils.UnixTimeToDateTime(item.StartTime), DateTimeUtils.UnixTimeToDateTime(item.EndTime));
			if (tmp != null)
			{
				return SafeUpdate(UpdateHeartRateItemDetails(item, tmp, shouldOverride, isFromDevice));
			}
			else
			{
				return SafeInsert(item);
			}
		}

		public int SaveHeartRateItemWithId(HeartRateItem item, bool shouldOverride)
		{
			HeartRateItem tmp = GetHeartRateItemWithId(item.UserId, item.StartTime, item.EndTime, item.RelatedId);
			if (tmp != null)
			{
				return SafeUpdate(UpdateHeartRateItemDetails(item, tmp, shouldOverride));
			}
			else
			{
				// If the time isn't aligned to the hour, try to find the one that is aligned and update it
				if (item.StartTime % 3600 != 0 || item.EndTime - item.StartTime != 3600)
				{
					HeartRateItem itemWithoutId = GetHeartRateItemUnixTime(item.UserId, item.StartTime, item.EndTime);
					if (itemWithoutId != null)
					{
						return SafeUpdate(UpdateHeartRateItemDetails(item, itemWithoutId, shouldOverride));
					}
				}
				return SafeInsert(item);
			}
		}

		public int SaveHeartRateItems(List<HeartRateItem> items)
		{
			return items.Count > 0 ? SafeInsertAll(items) : 0;
		}

		/// <summary>
		/// Same merge as UpdateStepItemDetails, applied to HeartRateBpm, and a web copy also keeps
		/// the stored FromBandWorkout. One difference: any change in bpm sets HasMixedValues,
		/// whatever the stored row's current-hour state.
		/// </summary>
		public HeartRateItem UpdateHeartRateItemDetails(HeartRateItem item, HeartRateItem tmp, bool shouldOverride, bool isFromDevice = false)
		{
			// for logging problems making it to device
			bool needsToBeDebugLogged = false;
			string debugMessage = "-- UpdateHeartRateItemDetails start --";

			debugMessage += "\ntmp:" + tmp.PropertyString();
			debugMessage += "\norig item:" + item.PropertyString();

			// Copy over the sync items.  It if was previously synced to the web, it still is because nothing has changed the heartRate field value yet.
			if (tmp.SyncedToWeb)
				item.SyncedToWeb = tmp.SyncedToWeb;

			bool hasValueChanged = item.HeartRateBpm != tmp.HeartRateBpm;

			// if we are uploading or about to upload this band step, set UpdateWeb so that it is updated or inserted as new
			if (!shouldOverride && hasValueChanged && isFromDevice)
				item.UpdateWeb = true;

			// if existing was synced but new heartRate value is the same update item to show it is synced too
			if (!shouldOverride && !hasValueChanged && tmp.SyncedToWeb)
			{
				item.SyncedToWeb = true;
			}

			// local always overrides web for now
			if (!shouldOverride && hasValueChanged && item.SyncedFromWeb)
			{
				item.HeartRateBpm = tmp.HeartRateBpm;
				item.UpdateWeb = true;
			}

			// if it's already saved on the device, preserve the state of the local item
			if (!shouldOverride && item.SyncedFromWeb)
			{
				item.SyncedFromWeb = tmp.SyncedFromWeb;
				item.SyncedToDevice = tmp.SyncedToDevice;
				item.SyncedFromDevice = tmp.SyncedFromDevice;
				item.FromBandWorkout = tmp.FromBandWorkout;
			}

			if (hasValueChanged || tmp.HasMixedValues)
			{
				item.HasMixedValues = true;
			}

			item.Id = tmp.Id;

			debugMessage += "\nupdated item:" + item.PropertyString();
			debugMessage += "\n-- UpdateHeartRateItemDetails end --";
			if (needsToBeDebugLogged)
			{
				Logger.L("UpdateItemDetails", debugMessage);
			}
			return item;
		}

		//
		// DistanceItem
		//

		public int GetEarliestActivityItemDate(string userId)
		{
			// Takes the earliest StartTime across the step, distance and calorie-burned tables.
			// With earliest rows at 5000, 4000 and none, the result is 4000; with all three tables
			// empty it stays int.MaxValue. All three queries map rows to StepItem, and only
			// StartTime is read from them.
			const string sql1 = "SELECT * FROM StepItem WHERE UserId = ? ORDER BY StartTime ASC LIMIT 1";
			const string sql2 = "SELECT * FROM DistanceItem WHERE UserId = ? ORDER BY StartTime ASC LIMIT 1";
			const string sql3 = "SELECT * FROM CalorieBurnedItem WHERE UserId = ? ORDER BY StartTime ASC LIMIT 1";

			var list1 = SafeQuery<StepItem>(sql1, userId);
			var list2 = SafeQuery<StepItem>(sql2, userId);
			var list3 = SafeQuery<StepItem>(sql3, userId);
			int earliestTime = int.MaxValue;

			if (list1.Count > 0) earliestTime = list1[0].StartTime;
			if (list2.Count > 0 && list2[0].StartTime < earliestTime) earliestTime = list2[0].StartTime;
			if (list3.Count > 0 && list3[0].StartTime < earliestTime) earliestTime = list3[0].StartTime;

			return earliestTime;
		}

		public IEnumerable<DistanceItem> GetDistanceItems(string userId)
		{
			const string sql = "SELECT * FROM DistanceItem WHERE UserId = ?";

			var list = SafeQuery<DistanceItem>(sql, userId);

			return list;
		}

		public IEnumerable<DistanceItem> GetUnsyncedDistanceItems(string userId)
		{
			// Same 21-day EndTime cut-off as the other unsynced queries.
			int time = DateTimeUtils.DateTimeToUnixTime(DateTime.Now.AddDays(-21)); // 3 weeks
																					// unsynced or the synced ones where the hour has now passed (so they should be uploaded as complete)
			string sql = "SELECT * FROM DistanceItem WHERE UserId = ? AND (SyncedToWeb = 0 OR UpdateWeb = 1) AND EndTime >= ?";

			var list = SafeQuery<DistanceItem>(sql, userId, time);

			return list;
		}

		/// <summary>
		/// Gets the distance items in the specified time frame here
		/// </summary>
		/// <param name="start">Start time</param>
		/// <param name="end">End time</param>
		/// <returns>List of DistanceItem</returns>
		public IEnumerable<DistanceItem> GetDistanceItems(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);

			const string sql = "SELECT * FROM DistanceItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ? ORDER BY StartTime";

			var list = SafeQuery<DistanceItem>(sql, userId, unixTimeStart, unixTimeEnd);
			return list;
		}

		public IEnumerable<DistanceItem> GetDistanceItems(string userId, int start, int end)
		{
			const string sql = "SELECT * FROM DistanceItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ? ORDER BY StartTime";

			var list = SafeQuery<DistanceItem>(sql, userId, start, end);

			return list;
		}

		public DistanceItem GetDistanceItem(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			const string sql = "SELECT * FROM DistanceItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND RelatedId IS NULL";

			var list = SafeQuery<DistanceItem>(sql, userId, unixTimeStart, unixTimeEnd);

			return list.ElementAtOrDefault(0);
		}

		public DistanceItem GetDistanceItemUnixTime(string userId, int startTime, int endTime)
		{
			const string sql = "SELECT * FROM DistanceItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?";

			var list = SafeQuery<DistanceItem>(sql, userId, startTime, endTime);

			return list.ElementAtOrDefault(0);
		}

		private DistanceItem GetDistanceItemWithId(string userId, int startTime, int endTime, string relatedId)
		{
			const string sql = "SELECT * FROM DistanceItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND RelatedId = ?";

			var list = SafeQuery<DistanceItem>(sql, userId, startTime, endTime, relatedId);

			return list.ElementAtOrDefault(0);
		}

		public int GetEarliestDistanceItemDate(string userId)
		{
			const string sql = "SELECT * FROM DistanceItem WHERE UserId = ? ORDER BY StartTime ASC LIMIT 1";

			var list = SafeQuery<DistanceItem>(sql, userId);

			return list.Count > 0 ? list[0].StartTime : int.MaxValue;
		}

		public int SaveDistanceItem(DistanceItem item)
		{
			return SaveDistanceItem(item, false);
		}

		public int SaveDistanceItem(DistanceItem item, bool shouldOverride)
		{
			return SaveDistanceItem(item, shouldOverride, false);
		}

		/// <summary>
		/// Same flow as SaveStepItem for distance: exact bounds with a NULL RelatedId,
		/// IsCurrentHour set, then a merge and update, or an insert.
		/// </summary>
		public int SaveDistanceItem(DistanceItem item, bool shouldOverride, bool isFromDevice)
		{
			DistanceItem tmp = GetDistanceItem(item.UserId, DateTimeUtils.UnixTimeToDateTime(item.StartTime), DateTimeUtils.UnixTimeToDateTime(item.EndTime));
			item.IsCurrentHour = item.EndTime > DateTimeUtils.DateTimeToUnixTime(DateTime.Now);
			if (tmp != null)
			{
				return SafeUpdate(UpdateDistanceItemDetails(item, tmp, shouldOverride, isFromDevice));
			}
			else
			{
				return SafeInsert(item);
			}
		}

		/// <summary>
		/// Same lookup and one-hour fallback as SaveStepItemWithId, applied to distance rows.
		/// </summary>
		public int SaveDistanceItemWithId(DistanceItem item, bool shouldOverride)
		{
			DistanceItem tmp = GetDistanceItemWithId(item.UserId, item.StartTime, item.EndTime, item.RelatedId);
			if (tmp != null)
			{
				return SafeUpdate(UpdateDistanceItemDetails(item, tmp, shouldOverride));
			}
			else
			{
				if (item.StartTime % 3600 != 0 || item.EndTime - item.StartTime != 3600)
				{
					DistanceItem itemWithoutId = GetDistanceItemUnixTime(item.UserId, item.StartTime, item.EndTime);
					if (itemWithoutId != null)
					{
						return SafeUpdate(UpdateDistanceItemDetails(item, itemWithoutId, shouldOverride));
					}
				}
				return SafeInsert(item);
			}
		}

		public int SaveDistanceItems(List<DistanceItem> items)
		{
			return items.Count > 0 ? SafeInsertAll(items) : 0;
		}

		/// <summary>
		/// Same merge as UpdateStepItemDetails, applied to Meters, the run/walk meters and the
		/// missing-meters fields.
		/// </summary>
		public DistanceItem UpdateDistanceItemDetails(DistanceItem item, DistanceItem tmp, bool shouldOverride, bool isFromDevice = false)
		{
			// for logging problems making it to device
			bool needsToBeDebugLogged = false;
			string debugMessage = "-- UpdateDistanceItemDetails start --";

			debugMessage += "\ntmp:" + tmp.PropertyString();
			debugMessage += "\norig item:" + item.PropertyString();

			// Copy over the sync items.  It if was previously synced to the web, it still is because nothing has changed the meters field value yet.
			if (tmp.SyncedToWeb)
				item.SyncedToWeb = tmp.SyncedToWeb;

			bool hasValueChanged = item.Meters != tmp.Meters;

			// if we are uploading or about to upload this band step, set UpdateWeb so that it is updated or inserted as new
			if (!shouldOverride && hasValueChanged && isFromDevice)
				item.UpdateWeb = true;

			// if existing was synced but new meters value is the same update item to showit is synced too
			if (!shouldOverride && !hasValueChanged && tmp.SyncedToWeb)
			{
				item.SyncedToWeb = true;
			}

			// local always overrides web for now
			if (!shouldOverride && hasValueChanged && item.SyncedFromWeb)
			{
				item.Meters = tmp.Meters;
				item.UpdateWeb = true;
			}

			if (tmp.RunMeters > 0 || tmp.WalkMeters > 0)
			{
				if (item.SyncedFromWeb)
				{
					item.RunMeters = tmp.RunMeters;
					item.WalkMeters = tmp.WalkMeters;
				}
			}

			// if it's already saved on the device, preserve the state of the local item
			if (!shouldOverride && item.SyncedFromWeb)
			{
				item.SyncedFromWeb = tmp.SyncedFromWeb;
				item.SyncedToDevice = tmp.SyncedToDevice;
				item.SyncedFromDevice = tmp.SyncedFromDevice;

				int tmpWebDiffValue = item.WebDiffValue;
				item.WebDiffValue = tmp.WebDiffValue;
				if (tmpWebDiffValue != item.WebDiffValue)
				{
					debugMessage += "\n" + string.Format("changed WebDiffValue orig:{0} current:{1}", tmpWebDiffValue, item.WebDiffValue);
					needsToBeDebugLogged = true;
				}

				item.MetersMissingFromHourOnBand = tmp.MetersMissingFromHourOnBand;
				item.RunMetersMissingFromHourOnBand = tmp.RunMetersMissingFromHourOnBand;
				item.WalkMetersMissingFromHourOnBand = tmp.WalkMetersMissingFromHourOnBand;
			}

			if (!tmp.IsCurrentHour && hasValueChanged || tmp.HasMixedValues)
			{
				item.HasMixedValues = true;
			}

			item.Id = tmp.Id;

			debugMessage += "\nupdated item:" + item.PropertyString();
			debugMessage += "\n-- UpdateDistanceItemDetails end --";
			if (needsToBeDebugLogged)
			{
				Logger.L("UpdateItemDetails", debugMessage);
			}
			return item;
		}

		public int InsertDistanceItem(DistanceItem item)
		{
			return SafeInsert(item);
		}

		public int UpdateDistanceItem(DistanceItem item)
		{
			return SafeUpdate(item);
		}

		//
		// CalorieBurnedItem - this one is for all day or near all night, or each minute interval, and can contain walking, running, and counting steps.
		//

		public int GetCalorieBurnedItemsCount(string userId, DateTime start)
		{
			// Counts the user's rows that ended at or before start. It calls ExecuteScalar
			// directly, so a SQLiteException reaches the caller instead of being caught.
			int unixTime = DateTimeUtils.DateTimeToUnixTime(start);
			string sql = "SELECT COUNT(*) FROM CalorieBurnedItem WHERE UserId = ? AND EndTime <= ?";
			int count = ExecuteScalar<Int32>(sql, userId, unixTime);
			return count;
		}

		public IEnumerable<CalorieBurnedItem> GetCalorieBurnedItems(string userId)
		{
			const string sql = "SELECT * FROM CalorieBurnedItem WHERE UserId = ?";

			var list = SafeQuery<CalorieBurnedItem>(sql, userId);

			return list;
		}

		public IEnumerable<CalorieBurnedItem> GetCalorieBurnedItems(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);

			const string sql = "SELECT * FROM CalorieBurnedItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ? ORDER BY StartTime";

			var list = SafeQuery<CalorieBurnedItem>(sql, userId, unixTimeStart, unixTimeEnd);
			return list;
		}

		public IEnumerable<CalorieBurnedItem> GetCalorieBurnedItems(string userId, int start, int end)
		{
			const string sql = "SELECT * FROM CalorieBurnedItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ? ORDER BY StartTime";

			var list = SafeQuery<CalorieBurnedItem>(sql, userId, start, end);

			return list;
		}

		public IEnumerable<CalorieBurnedItem> GetUnsyncedCalorieBurnedItems(string userId)
		{
			// Same 21-day EndTime cut-off as the other unsynced queries.
			int time = DateTimeUtils.DateTimeToUnixTime(DateTime.Now.AddDays(-21)); // 3 weeks
																					// unsynced or the synced ones where the hour has now passed (so they should be uploaded as complete)
			string sql = "SELECT * FROM CalorieBurnedItem WHERE UserId = ? AND (SyncedToWeb = 0 OR UpdateWeb = 1) AND EndTime >= ?";

			var list = SafeQuery<CalorieBurnedItem>(sql, userId, time);

			return list;
		}

		/// <summary>
		/// Gets the calorie burned item with exactly the specified time frame
		/// </summary>
		/// <param name="start">Start time</param>
		/// <param name="end">End time</param>
		/// <returns>The CalorieBurnedItem</returns>
		public CalorieBurnedItem GetCalorieBurnedItem(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			const string sql = "SELECT * FROM CalorieBurnedItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND RelatedId IS NULL";

			var list = SafeQuery<CalorieBurnedItem>(sql, userId, unixTimeStart, unixTimeEnd);

			return list.ElementAtOrDefault(0);
		}

		public CalorieBurnedItem GetCalorieBurnedItemUnixTime(string userId, int startTime, int endTime)
		{
			const string sql = "SELECT * FROM CalorieBurnedItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?";

			var list = SafeQuery<CalorieBurnedItem>(sql, userId, startTime, endTime);

			return list.ElementAtOrDefault(0);
		}

		private CalorieBurnedItem GetCalorieBurnedItemWithId(string userId, int startTime, int endTime, string relatedId)
		{
			const string sql = "SELECT * FROM CalorieBurnedItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND RelatedId = ?";

			var list = SafeQuery<CalorieBurnedItem>(sql, userId, startTime, endTime, relatedId);

			return list.ElementAtOrDefault(0);
		}

		public int GetEarliestCalorieBurnedItemDate(string userId)
		{
			const string sql = "SELECT * FROM CalorieBurnedItem WHERE UserId = ? ORDER BY StartTime ASC LIMIT 1";

			var list = SafeQuery<CalorieBurnedItem>(sql, userId);

			return list.Count > 0 ? list[0].StartTime : int.MaxValue;
		}

		public int SaveCalorieBurnedItem(CalorieBurnedItem item)
		{
			return SaveCalorieBurnedItem(item, false);
		}

		public int SaveCalorieBurnedItem(CalorieBurnedItem item, bool shouldOverride)
		{
			return SaveCalorieBurnedItem(item, shouldOverride, false);
		}

		public int SaveCalorieBurnedItem(CalorieBurnedItem item, bool shouldOverride, bool isFromDevice)
		{
			// Same flow as SaveStepItem for calories burned: exact bounds with a NULL RelatedId,
			// IsCurrentHour set, then a merge and update, or an insert.
			CalorieBurnedItem tmp = GetCalorieBurnedItem(item.UserId, DateTimeUtils.UnixTimeToDateTime(item.StartTime), DateTimeUtils.UnixTimeToDateTime(item.EndTime));
			item.IsCurrentHour = item.EndTime > DateTimeUtils.DateTimeToUnixTime(DateTime.Now);
			if (tmp != null)
			{
				return SafeUpdate(UpdateCalorieBurnedItemDetails(item, tmp, shouldOverride, isFromDevice));
			}
			else
			{
				return SafeInsert(item);
			}
		}

		public int SaveCalorieBurnedItemWithId(CalorieBurnedItem item, bool shouldOverride)
		{
			CalorieBurnedItem tmp = GetCalorieBurnedItemWithId(item.UserId, item.StartTime, item.EndTime, item.RelatedId);
			if (tmp != null)
			{
				return SafeUpdate(UpdateCalorieBurnedItemDetails(item, tmp, shouldOverride));
			}
			else
			{
				if (item.StartTime % 3600 != 0 || item.EndTime - item.StartTime != 3600)
				{
					CalorieBurnedItem itemWithoutId = GetCalorieBurnedItemUnixTime(item.UserId, item.StartTime, item.EndTime);
					if (itemWithoutId != null)
					{
						return SafeUpdate(UpdateCalorieBurnedItemDetails(item, itemWithoutId, shouldOverride));
					}
				}
				return SafeInsert(item);
			}
		}

		public int SaveCalorieBurnedItems(List<CalorieBurnedItem> items)
		{
			return items.Count > 0 ? SafeInsertAll(items) : 0;
		}

		/// <summary>
		/// Same merge as UpdateStepItemDetails, applied to Calories, except that a change in
		/// BurnType also counts as a change. A web copy then gets the stored Calories back but
		/// keeps its own BurnType.
		/// </summary>
		public CalorieBurnedItem UpdateCalorieBurnedItemDetails(CalorieBurnedItem item, CalorieBurnedItem tmp, bool shouldOverride, bool isFromDevice = false)
		{
			// for logging problems making it to device
			bool needsToBeDebugLogged = false;
			string debugMessage = "-- UpdateCalorieBurnedItemDetails start --";

			debugMessage += "\ntmp:" + tmp.PropertyString();
			debugMessage += "\norig item:" + item.PropertyString();

			// Copy over the sync items.  It if was previously synced to the web, it still is because nothing has changed the Calories field value yet.
			if (tmp.SyncedToWeb)
				item.SyncedToWeb = tmp.SyncedToWeb;

			bool hasValueChanged = (item.Calories != tmp.Calories) || (item.BurnType != tmp.BurnType);

			// if we are uploading or about to upload this band step, set UpdateWeb so that it is updated or inserted as new
			if (!shouldOverride && hasValueChanged && isFromDevice)
				item.UpdateWeb = true;

			// if existing was synced but new Calories value is the same update item to show it is synced too
			if (!shouldOverride && !hasValueChanged && tmp.SyncedToWeb)
			{
				item.SyncedToWeb = true;
			}

			// local always overrides web for now
			if (!shouldOverride && hasValueChanged && item.SyncedFromWeb)
			{
				item.Calories = tmp.Calories;
				item.UpdateWeb = true;
			}

			// if it's already saved on the device, preserve the state of the local item
			if (!shouldOverride && item.SyncedFromWeb)
			{
				item.SyncedFromWeb = tmp.SyncedFromWeb;
				item.SyncedToDevice = tmp.SyncedToDevice;
				item.SyncedFromDevice = tmp.SyncedFromDevice;

				int tmpWebDiffValue = item.WebDiffValue;
				item.WebDiffValue = tmp.WebDiffValue;
				if (tmpWebDiffValue != item.WebDiffValue)
				{
					debugMessage += "\n" + string.Format("changed WebDiffValue orig:{0} current:{1}", tmpWebDiffValue, item.WebDiffValue);
					needsToBeDebugLogged = true;
				}

				item.CaloriesMissingFromHourOnBand = tmp.CaloriesMissingFromHourOnBand;
			}

			if (!tmp.IsCurrentHour && hasValueChanged || tmp.HasMixedValues)
			{
				item.HasMixedValues = true;
			}

			item.Id = tmp.Id;

			debugMessage += "\nupdated item:" + item.PropertyString();
			debugMessage += "\n-- UpdateCalorieBurnedItemDetails end --";
			if (needsToBeDebugLogged)
			{
				Logger.L("UpdateItemDetails", debugMessage);
			}
			return item;
		}

		public int InsertCalorieBurnedItem(CalorieBurnedItem item)
		{
			return SafeInsert(item);
		}

		public int UpdateCalorieBurnedItem(CalorieBurnedItem item)
		{
			return SafeUpdate(item);
		}

		//
		// ActiveTimeItem
		//
		public IEnumerable<ActiveTimeItem> GetActiveTimeItems(string userId)
		{
			const string sql = "SELECT * FROM ActiveTimeItem WHERE UserId = ?";

			var list = SafeQuery<ActiveTimeItem>(sql, userId);

			return list;
		}

		/// <summary>
		/// Gets the active time items in the specified time frame here
		/// </summary>
		/// <param name="start">Start time</param>
		/// <param name="end">End time</param>
		/// <returns>List of ActiveTimeItem</returns>
		public IEnumerable<ActiveTimeItem> GetActiveTimeItems(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			const string sql = "SELECT * FROM ActiveTimeItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ?";

			var list = SafeQuery<ActiveTimeItem>(sql, userId, unixTimeStart, unixTimeEnd);
			return list;
		}

		public IEnumerable<ActiveTimeItem> GetUnsyncedActiveTimeItems(string userId)
		{
			// Same 21-day EndTime cut-off as the other unsynced queries.
			int time = DateTimeUtils.DateTimeToUnixTime(DateTime.Now.AddDays(-21)); // 3 weeks
																					// unsynced or the synced ones where the hour has now passed (so they should be uploaded as complete)
			string sql = "SELECT * FROM ActiveTimeItem WHERE UserId = ? AND (SyncedToWeb = 0 OR UpdateWeb = 1) AND EndTime >= ?";

			var list = SafeQuery<ActiveTimeItem>(sql, userId, time);

			return list;
		}

		private ActiveTimeItem GetActiveTimeItem(string userId, DateTime start, DateTime end)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			const string sql = "SELECT * FROM ActiveTimeItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?";

			var list = SafeQuery<ActiveTimeItem>(sql, userId, unixTimeStart, unixTimeEnd);

			return list.ElementAtOrDefault(0);
		}

		public int GetEarliestActiveTimeItemDate(string userId)
		{
			const string sql = "SELECT * FROM ActiveTimeItem WHERE UserId = ? ORDER BY StartTime ASC LIMIT 1";

			var list = SafeQuery<ActiveTimeItem>(sql, userId);

			return list.Count > 0 ? list[0].StartTime : int.MaxValue;
		}

		public int SaveActiveTimeItems(List<ActiveTimeItem> item)
		{
			return item.Count > 0 ? SafeInsertAll(item) : 0;
		}

		/// <summary>
		/// Same merge pattern as SaveSleepItem, applied to ActiveMinutes. A web copy whose active
		/// minutes differ takes both active and inactive minutes from the stored row and is flagged
		/// UpdateWeb. There is no shouldOverride switch, so these rules always apply when a row
		/// with the same bounds exists.
		/// </summary>
		public int SaveActiveTimeItem(ActiveTimeItem item)
		{
			ActiveTimeItem tmp = GetActiveTimeItem(item.UserId, DateTimeUtils.UnixTimeToDateTime(item.StartTime), DateTimeUtils.UnixTimeToDateTime(item.EndTime));

			item.IsCurrentHour = item.EndTime > DateTimeUtils.DateTimeToUnixTime(DateTime.Now);

			if (tmp != null)
			{
				// if it's already saved on the device, preserve the state of the local item
				if (tmp.SyncedToWeb) item.SyncedToWeb = tmp.SyncedToWeb;

				bool activeMinutesDifferent = item.ActiveMinutes != tmp.ActiveMinutes;

				// if existing was synced but new active minutes is the same update item to show it is synced too
				if (!activeMinutesDifferent && tmp.SyncedToWeb)
				{
					item.SyncedToWeb = true;
				}

				// local always overrides web for now
				if (activeMinutesDifferent && item.SyncedFromWeb)
				{
					item.ActiveMinutes = tmp.ActiveMinutes;
					item.InactiveMinutes = tmp.InactiveMinutes;
					item.UpdateWeb = true;
				}

				if (item.SyncedFromWeb)
				{
					item.SyncedFromWeb = tmp.SyncedFromWeb;
				}

				if (!tmp.IsCurrentHour && activeMinutesDifferent || tmp.HasMixedValues)
				{
					item.HasMixedValues = true;
				}
				item.Id = tmp.Id;
				int retVal = SafeUpdate(item);
				return retVal;
			}
			int retVal2 = SafeInsert(item);
			return retVal2;
		}

		public int InsertActiveTimeItem(ActiveTimeItem item)
		{
			return SafeInsert(item);
		}

		public int UpdateActiveTimeItem(ActiveTimeItem item)
		{
			return SafeUpdate(item);
		}

		//
		// DeviceGoals
		//
		public DeviceGoals GetDeviceGoals(string userId)
		{
			const string sql = "SELECT * FROM DeviceGoals WHERE UserId = ?";

			var list = SafeQuery<DeviceGoals>(sql, userId);

			return list.FirstOrDefault();
		}

		/// <summary>
		/// Checks by UserId; the update goes through the goals object's own key, not the stored
		/// row's.
		/// </summary>
		public int SaveDeviceGoals(DeviceGoals goals)
		{
			DeviceGoals retrievedGoals = GetDeviceGoals(goals.UserId);
			if (retrievedGoals != null)
			{
				return SafeUpdate(goals);
			}
			return SafeInsert(goals);
		}

		public int InsertDeviceGoals(DeviceGoals goals)
		{
			return SafeInsert(goals);
		}

		public int UpdateDeviceGoals(DeviceGoals goals)
		{
			return SafeUpdate(goals);
		}

		//
		// WorkoutItem
		//
		public WorkoutItem GetWorkoutItem(string userId, DateTime start, DateTime end, bool deleted)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			// deleted is bound as a bool; sqlite-net stores bools as the integers 0 and 1, so
			// false matches Deleted = 0.
			const string sql = "SELECT * FROM WorkoutItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND Deleted = ?";

			var list = SafeQuery<WorkoutItem>(sql, userId, unixTimeStart, unixTimeEnd, deleted);

			return list.ElementAtOrDefault(0);
		}

		public WorkoutItem GetWorkoutItem(string userId, int start, int end, bool deleted)
		{
			const string sql = "SELECT * FROM WorkoutItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND Deleted = ?";

			var list = SafeQuery<WorkoutItem>(sql, userId, start, end, deleted);

			return list.ElementAtOrDefault(0);
		}

		public WorkoutItem GetWorkoutItem(string userId, string workoutId, bool deleted)
		{
			const string sql = "SELECT * FROM WorkoutItem WHERE UserId = ? AND WebWorkoutId = ? AND Deleted = ?";

			var list = SafeQuery<WorkoutItem>(sql, userId, workoutId, deleted);

			return list.ElementAtOrDefault(0);
		}

		public IEnumerable<WorkoutItem> GetWorkoutItems(string userId, bool deleted)
		{
			const string sql = "SELECT * FROM WorkoutItem WHERE UserId = ? AND Deleted = ?";

			var list = SafeQuery<WorkoutItem>(sql, userId, deleted);
			return list;
		}

		public IEnumerable<WorkoutItem> GetWorkoutItems(string userId, DateTime start, DateTime end, bool deleted)
		{
			int unixTimeStart = DateTimeUtils.DateTimeToUnixTime(start);
			int unixTimeEnd = DateTimeUtils.DateTimeToUnixTime(end);
			return GetWorkoutItems(userId, unixTimeStart, unixTimeEnd, deleted);
		}

		public IEnumerable<WorkoutItem> GetWorkoutItems(string userId, int start, int end, bool deleted)
		{
			const string sql = "SELECT * FROM WorkoutItem WHERE UserId = ? AND StartTime >= ? AND EndTime <= ? AND Deleted = ?";

			var list = SafeQuery<WorkoutItem>(sql, userId, start, end, deleted);
			return list;
		}

		/// <summary>
		/// Same overlap test as GetSleepItems(userId, start, end), using the given workout's bounds
		/// as the window. Only rows recorded FromBand are returned, deleted or not.
		/// </summary>
		public IEnumerable<WorkoutItem> GetConflictingWorkoutsFromBand(string userId, WorkoutItem item)
		{
			const string sql = "SELECT * FROM WorkoutItem WHERE UserId = ? AND FromBand = ? AND ((StartTime >= ? AND StartTime <= ?) OR (EndTime >= ? AND EndTime <= ?) OR (StartTime < ? AND EndTime > ?)) ORDER BY StartTime";
			var list = SafeQuery<WorkoutItem>(sql, userId, true, item.StartTime, item.EndTime, item.StartTime, item.EndTime, item.StartTime, item.EndTime);
			return list;
		}

		public IEnumerable<WorkoutItem> GetConflictingWorkouts(string userId, WorkoutItem item, bool deleted = false)
		{
			// (Deleted = 0 OR Deleted = ?) always includes live workouts and adds deleted ones
			// only when deleted is true.
			const string sql = "SELECT * FROM WorkoutItem WHERE UserId = ? AND (Deleted = 0 OR Deleted = ?) AND ((StartTime >= ? AND StartTime <= ?) OR (EndTime >= ? AND EndTime <= ?) OR (StartTime < ? AND EndTime > ?)) ORDER BY StartTime";
			var list = SafeQuery<WorkoutItem>(sql, userId, deleted, item.StartTime, item.EndTime, item.StartTime, item.EndTime, item.StartTime, item.EndTime);
			return list;
		}

		public IEnumerable<WorkoutItem> GetUnsyncedWorkoutItems(string userId, bool deleted)
		{
			// SQLite accepts == as equality, so SyncedToWeb == 0 means the same as SyncedToWeb =
			// 0.
			const string sql = "SELECT * FROM WorkoutItem WHERE UserId = ? AND SyncedToWeb == 0 AND Deleted = ?";

			var list = SafeQuery<WorkoutItem>(sql, userId, deleted);
			return list;
		}

		/// <summary>
		/// Matches on user and exact bounds among non-deleted workouts. On insert, the Id that
		/// Insert leaves on item is returned and also written to workoutItemId. On a match,
		/// workoutItemId is -1, the stored Id is adopted, SyncedToWeb stays true if either side had
		/// it, and the return value is the update's row count, not an id.
		/// </summary>
		public int SaveWorkoutItem(WorkoutItem item, out int workoutItemId)
		{
			WorkoutItem tmp = GetWorkoutItem(item.UserId, DateTimeUtils.UnixTimeToDateTime(item.StartTime), DateTimeUtils.UnixTimeToDateTime(item.EndTime), false);
			if (tmp == null)
			{
				SafeInsert(item);
				workoutItemId = item.Id;
				return workoutItemId; // return the insert row Id;
			}
			else
			{
				workoutItemId = -1; // There was already a workout item so it didn't do an insert
									// Overwrite the ID with the Id from the database (since it checked for unique userId, startTime, EndTime).
				item.Id = tmp.Id;
				item.SyncedToWeb = tmp.SyncedToWeb || item.SyncedToWeb;
				return SafeUpdate(item);
			}
		}

		public int DeleteWorkoutByTimeAndCalories(string userId, int startTime, int endTime, int caloriesBurned)
		{
			lock (locker)
			{
				// Deletes only the workouts whose user, bounds and CaloriesBurned all match
				// exactly; returns the number removed.
				return Execute("DELETE FROM WorkoutItem WHERE UserId = ? AND StartTime = ? AND EndTime = ? AND CaloriesBurned = ?", userId, startTime, endTime, caloriesBurned);
			}
		}

		public int DeleteWorkoutByTime(string userId, int startTime, int endTime)
		{
			lock (locker)
			{
				int retVal = Execute("DELETE FROM WorkoutItem WHERE UserId = ? AND StartTime = ? AND EndTime = ?", userId, startTime, endTime);
				return retVal;
			}
		}

		public int InsertWorkoutItem(WorkoutItem item, out int workoutItemId)
		{
			SafeInsert(item);
			workoutItemId = item.Id;
			return workoutItemId; // return the insert row Id;
		}

		public int UpdateWorkoutItem(WorkoutItem item)
		{
			return SafeUpdate(item);
		}

		public IEnumerable<WorkoutBreakDownItem> GetWorkoutBreakDownItems(int workoutItemId)
		{
			const string sql = "SELECT * FROM WorkoutBreakDownItem WHERE WorkoutItemId = ?";

			var list = SafeQuery<WorkoutBreakDownItem>(sql, workoutItemId);
			return list;
		}

		public IEnumerable<WorkoutBreakDownItem> GetWorkoutBreakDownItems()
		{
			const string sql = "SELECT * FROM WorkoutBreakDownItem";

			var list = SafeQuery<WorkoutBreakDownItem>(sql);
			return list;
		}

		/// <summary>
		/// A breakdown row must point at a workout: a WorkoutItemId of 0 or less is refused with 0.
		/// Otherwise a positive Id updates and anything else inserts, under the shared lock.
		/// </summary>
		public int SaveWorkoutBreakDownItem(WorkoutBreakDownItem item)
		{
			if (item.WorkoutItemId <= 0) return 0;
			lock (locker)
			{
				if (item.Id > 0)
				{
					return SafeUpdate(item);
				}
				else
				{
					return SafeInsert(item);
				}
			}
		}

		public int InsertWorkoutBreakDownItem(WorkoutBreakDownItem item)
		{
			lock (locker)
			{
				return SafeInsert(item);
			}
		}

		public int UpdateWorkoutBreakDownItem(WorkoutBreakDownItem item)
		{
			lock (locker)
			{
				return SafeUpdate(item);
			}
		}

		public int DeleteWorkoutBreakDownItem(string WorkoutItemId)
		{
			lock (locker)
			{
				const string sql = "DELETE FROM WorkoutBreakDownItem WHERE WorkoutItemId = ?";

				// The workout id arrives as a string. If the column has integer affinity, SQLite
				// converts the bound text before comparing, so "12" still matches a stored 12.
				int retVal = Execute(sql, WorkoutItemId);

				return retVal;
			}
		}

		//
		// NotificationListItemModel
		//
		public List<NotificationListItemModel> GetNotificationsNotDeleted(string userId)
		{
			// IsDeleted is bound as false, that is 0, so only rows not flagged deleted come back.
			var returnList = SafeQuery<NotificationListItemModel>("SELECT * FROM NotificationListItemModel WHERE IsDeleted = ? AND UserId = ?", false, userId);

			return returnList;
		}

		public List<NotificationListItemModel> GetNotificationsNotFromWeb(string userId)
		{
			var returnList = SafeQuery<NotificationListItemModel>("SELECT * FROM NotificationListItemModel WHERE UserId = ? AND WebId IS NULL", userId);

			return returnList;
		}

		/// <summary>
		/// Existence is checked by the item's own Id and nothing else. With no row at that Id, the
		/// item is inserted.
		/// </summary>
		public int SaveNotification(NotificationListItemModel itemModel)
		{
			if (itemModel == null) return 0;
			bool found = false;
			var list = SafeQuery<NotificationListItemModel>("SELECT * FROM NotificationListItemModel WHERE Id = ?", itemModel.Id);
			if (list.Count > 0) found = true;
			if (found)
				return SafeUpdate(itemModel);
			else
				return SafeInsert(itemModel);
		}

		/// <summary>
		/// Turns a web notification document into a local row keyed by its _id, stored as WebId.
		/// The title falls back from meta.title to the user's name, then to the username, then to
		/// empty. For example, a meta with no title and a user whose name is empty and username is
		/// "runner" gives "runner". An existing row has its fields overwritten and is updated;
		/// otherwise a new row is built and inserted. Returns the saved model, or null for a
		/// missing document or id.
		/// </summary>
		public NotificationListItemModel SaveNotification(string userId, NotificationResponse.Docs doc)
		{
			if (doc == null || doc._id == null || doc._id.Length == 0) return null;
			NotificationListItemModel found = null;
			string title = string.Empty;
			if (doc.meta != null)
			{
				title = doc.meta.title;
				if (string.IsNullOrEmpty(title) && doc.meta.user != null)
				{
					title = !string.IsNullOrEmpty(doc.meta.user.name) ? doc.meta.user.name : (!string.IsNullOrEmpty(doc.meta.user.username) ? doc.meta.user.username : string.Empty);
				}
			}
			var list = SafeQuery<NotificationListItemModel>("SELECT * FROM NotificationListItemModel WHERE WebId = ?", doc._id);
			if (list.Count > 0)
				found = list[0];
			if (found != null)
			{
				found.IconResource = string.Empty;
				found.HasBeenViewed = doc.viewed;
				found.Title = title;
				found.Msg = doc.description;
				found.SetTimeStamp(doc.created);
				found.UserId = userId;
				SafeUpdate(found);
			}
			else
			{
				found = new NotificationListItemModel(string.Empty, title, doc.description, doc.created, doc.viewed);
				found.WebId = doc._id;
				found.UserId = userId;
				SafeInsert(found);
			}
			return found;
		}

		public IEnumerable<NotificationListItemModel> GetNotifications()
		{
			const string sql = "SELECT * FROM NotificationListItemModel";

			var list = SafeQuery<NotificationListItemModel>(sql);

			return list;
		}

		//
		// MessagesItem
		//
		public int SaveMessage(MessagesItem itemModel)
		{
			// Same Id-based upsert as SaveNotification(NotificationListItemModel); a null item
			// returns 0.
			if (itemModel == null) return 0;
			bool found = false;
			var list = SafeQuery<MessagesItem>("SELECT * FROM MessagesItem WHERE Id = ?", itemModel.Id);
			if (list.Count > 0) found = true;
			if (found)
				return SafeUpdate(itemModel);
			else
				return SafeInsert(itemModel);
		}

		public IEnumerable<MessagesItem> GetMessages(string userId)
		{
			const string sql = "SELECT * FROM MessagesItem WHERE UserId = ? ORDER BY TimeStamp DESC";

			var list = SafeQuery<MessagesItem>(sql, userId);
			return list;
		}

		public IEnumerable<MessagesItem> GetMessage(string userId, string discussionId)
		{
			// Returns every message in the discussion for this user.
			const string sql = "SELECT * FROM MessagesItem WHERE UserId = ? AND DiscussionId = ?";

			var list = SafeQuery<MessagesItem>(sql, userId, discussionId);

			return list;
		}

		//
		// Core.Messages
		//
		public int DeleteCoreConversationItem(string conversationId)
		{
			// Deletes the conversation row and every message in it, returning the total number of
			// rows removed; participant rows are not touched.
			lock (locker)
			{
				int retVal = 0;

				retVal += Execute("DELETE FROM CoreConversationItem WHERE ConversationId = ?", conversationId);
				retVal += Execute("DELETE FROM CoreMessageItem WHERE ConversationId = ?", conversationId);
				return retVal;
			}
		}

		public IEnumerable<CoreMessageItem> GetCoreMessages(string conversationId)
		{
			string sql = "SELECT * FROM CoreMessageItem WHERE ConversationId = ? ORDER BY Date";

			var list = SafeQuery<CoreMessageItem>(sql, conversationId);
			return list;
		}

		public IEnumerable<CoreMessagePerson> GetCorePeople(string userId)
		{
			string sql = "SELECT * FROM CoreMessagePerson WHERE UserId = ? ";

			var list = SafeQuery<CoreMessagePerson>(sql, userId);
			return list;
		}

		public IEnumerable<CoreConversationItem> GetCoreConversation()
		{
			const string sql = "SELECT * FROM CoreConversationItem ORDER BY Updated DESC";

			var list = SafeQuery<CoreConversationItem>(sql);
			return list;
		}

		public IEnumerable<CoreMessageParticipants> GetCoreMessageParticipants(string conversationId)
		{
			const string sql = "SELECT * FROM CoreMessageParticipants WHERE ConversationId = ?";

			var list = SafeQuery<CoreMessageParticipants>(sql, conversationId);
			return list;
		}

		//
		// CoreNotificationItem
		//
		public int SaveCoreNotification(CoreNotificationItem itemModel)
		{
			// Matched by NotificationId, and the stored _pk is copied so the update overwrites
			// that row. A null item returns 0.
			if (itemModel == null) return 0;
			bool found = false;
			var list = SafeQuery<CoreNotificationItem>("SELECT * FROM CoreNotificationItem WHERE NotificationId = ?", itemModel.NotificationId);
			if (list.Count > 0)
			{
				found = true;
				itemModel._pk = list[0]._pk;
			}
			if (found)
				return SafeUpdate(itemModel);
			else
				return SafeInsert(itemModel);
		}

		public bool DeleteCoreNotification(CoreNotificationItem itemModel)
		{
			if (itemModel == null) return false;
			// Deletes the stored row found by NotificationId rather than the passed object, so the
			// caller's object needs no key. Returns true whenever a row was found, whatever
			// SafeDelete returns.
			var list = SafeQuery<CoreNotificationItem>("SELECT * FROM CoreNotificationItem WHERE NotificationId = ?", itemModel.NotificationId);
			if (list.Count > 0)
			{
				SafeDelete(list[0]);
				return true;
			}
			return false;
		}

		public IEnumerable<CoreNotificationItem> GetCoreNotifications(string userId)
		{
			const string sql = "SELECT * FROM CoreNotificationItem Where UserId = ?";

			var list = SafeQuery<CoreNotificationItem>(sql, userId);

			return list;
		}

		/// <summary>
		/// All reads go through here. It runs the raw query under the shared lock and maps the rows
		/// to T. A SQLiteException is passed to GAUtil.LogCrash and Logger.L and turned into an
		/// empty list, so callers cannot tell a failed query from one with no matches. Other
		/// exception types propagate.
		/// </summary>
		public List<T> SafeQuery<T>(string query, params object[] args) where T : new()
		{
			lock (locker)
			{
				try
				{
					var retVal = base.Query<T>(query, args);
					return retVal;
				}
				catch (SQLiteException sqlEx)
				{
					GAUtil.LogCrash("SQLite_SafeQuery", "exc=" + sqlEx.ToString());
					Logger.L("Database", "Broken SQLite_SafeQuery, exc=" + sqlEx.ToString());
					return new List<T>();
				}
			}
		}

		public void ClearCoreNotificationItems()
		{
			// Deletes every notification row one at a time through SafeDelete, so a failed delete
			// is skipped and the rest go on; each delete takes the lock separately.
			List<CoreNotificationItem> items = SafeQuery<CoreNotificationItem>("SELECT * FROM CoreNotificationItem");

			foreach (CoreNotificationItem item in items)
			{
				SafeDelete(item);
			}
		}

		/// <summary>
		/// Safes the update.
		/// </summary>
		/// <returns>The update.</returns>
		/// <param name="obj">Object.</param>
		public int SafeUpdate(object obj)
		{
			// Update matches the row by the object's primary key and returns the number of rows
			// changed. 0 therefore means either no row had that key or the update raised
			// SQLiteException.
			lock (locker)
			{
				try
				{
					return base.Update(obj);
				}
				catch (SQLiteException sqlEx)
				{
					string tableName = obj.GetType().ToString();
					GAUtil.LogCrash("SQLite_SafeUpdate", tableName + "exc=" + sqlEx.ToString());
					Logger.L("Database", "Broken SQLite_SafeUpdate " + tableName + ", exc=" + sqlEx.ToString());
					return 0;
				}
			}
		}

		/// <summary>
		/// Unlike SafeUpdate, a failure is not passed to GAUtil.LogCrash; only false comes back.
		/// </summary>
		public bool SafeUpdateWithChildren(object element)
		{
			lock (locker)
			{
				try
				{
					this.UpdateWithChildren(element);
					return true;
				}
				catch (SQLiteException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// On a SQLiteException this returns a new T() rather than null, so callers always get an
		/// object, possibly an empty one.
		/// </summary>
		public T SafeGetWithChildren<T>(object pk, bool recursive) where T : new()
		{
			lock (locker)
			{
				try
				{
					T obj = this.GetWithChildren<T>(pk, recursive);
					return obj;
				}
				catch (SQLiteException)
				{
					return new T();
				}
			}
		}

		/// <summary>
		/// Returns false only for SQLiteException, which is not passed to GAUtil.LogCrash; other
		/// exceptions propagate.
		/// </summary>
		public bool SafeInsertOrReplaceWithChildren(object element, bool recursive)
		{
			lock (locker)
			{
				try
				{
					this.InsertOrReplaceWithChildren(element, recursive);
					return true;
				}
				catch (SQLiteException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Safes the insert.
		/// </summary>
		/// <returns>The insert.</returns>
		/// <param name="obj">Object.</param>
		public int SafeInsert(object obj)
		{
			// Insert returns the number of rows added, 1 on success. For an autoincrement key,
			// sqlite-net also writes the new id back to the object, which SaveWorkoutItem and
			// InsertWorkoutItem read afterwards.
			lock (locker)
			{
				try
				{
					return base.Insert(obj);
				}
				catch (SQLiteException sqlEx)
				{
					string tableName = obj.GetType().ToString();
					GAUtil.LogCrash("SQLite_SafeInsert", tableName + "exc=" + sqlEx.ToString());
					Logger.L("Database", "Broken SQLite_SafeInsert " + tableName + ", exc=" + sqlEx.ToString());
					return 0;
				}
			}
		}

		/// <summary>
		/// Inserts the whole list in one InsertAll call, which sqlite-net runs in a transaction by
		/// default. A SQLiteException therefore stores none of the items and returns 0.
		/// </summary>
		public int SafeInsertAll<T>(List<T> objs)
		{
			lock (locker)
			{
				try
				{
					return base.InsertAll(objs);
				}
				catch (SQLiteException sqlEx)
				{
					string tableName = objs.GetType().ToString();
					GAUtil.LogCrash("SQLite_SafeInsert", tableName + "exc=" + sqlEx.ToString());
					Logger.L("Database", "Broken SQLite_SafeInsert " + tableName + ", exc=" + sqlEx.ToString());
					return 0;
				}
			}
		}

		/// <summary>
		/// Safes the delete.
		/// </summary>
		/// <returns>The delete.</returns>
		/// <param name="obj">Object.</param>
		public int SafeDelete(object obj)
		{
			// Delete removes the row with the object's primary key. 0 means either no such row or
			// a caught SQLiteException.
			lock (locker)
			{
				try
				{
					return base.Delete(obj);
				}
				catch (SQLiteException sqlEx)
				{
					string tableName = obj.GetType().ToString();
					GAUtil.LogCrash("SQLite_SafeDelete", tableName + "exc=" + sqlEx.ToString());
					Logger.L("Database", "Broken SQLite_SafeDelete " + tableName + ", exc=" + sqlEx.ToString());
					return 0;
				}
			}
		}

		//
		// Semaphores
		//

		public void SafeBeginTransaction()
		{
			// Takes the static semaphore slot first, then polls every 100 ms while this connection
			// still reports an open transaction, then begins. If BeginTransaction throws, the slot
			// is released before the exception is rethrown, so a failed begin does not hold up the
			// others. Every successful call must end with SafeCommit or SafeRollback.
			semaphore.Wait();

			// IsInTransaction also covers transactions opened directly through BeginTransaction or
			// RunInTransaction, which the semaphore does not track; waiting here avoids nesting
			// inside one of them.
			while (IsInTransaction)
			{
				System.Threading.Thread.Sleep(100);
			}
			try
			{
				BeginTransaction();
			}
			catch
			{
				semaphore.Release();
				throw;
			}
		}

		public void SafeCommit()
		{
			// Releases the slot in finally, so it is freed even when Commit throws. This must
			// follow a SafeBeginTransaction: the semaphore was created without a maximum count, so
			// an extra release would admit two transactions later.
			try
			{
				Commit();
			}
			finally
			{
				semaphore.Release();
			}
		}

		public void SafeRollback()
		{
			// Same release rule as SafeCommit: the slot is freed even if Rollback throws, and the
			// call must pair with one SafeBeginTransaction.
			try
			{
				Rollback();
			}
			finally
			{
				semaphore.Release();
			}
		}

	}
}
