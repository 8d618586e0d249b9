/*
 * BusinessLayer is a single shared object that the app's screens call for band, sync, sign-in,
 * social, messaging, food and workout work. Almost every member forwards its arguments unchanged
 * to the shared SyncingLayer instance, which holds the band connection, the data managers and the
 * session. A few band commands skip SyncingLayer: they cast the current FitnessBandConnection to
 * the concrete class they need and call it directly. The private constructor runs once, when the
 * static instance is created; it sets up SyncingLayer's model and notification settings and
 * subscribes to link-fail and sign-out messages. The class also builds two dialogs and turns the
 * callback-based conversations request into an awaitable task.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

using bellalio;

namespace FitnessBandCore
{
	public class BusinessLayer: FitnessBandCommCallbacks
	{

		public static readonly string[] FacebookPermissions = new string[] {
			"email"
			};
		/// <summary>
		/// Set to the moment the singleton was built; after that only outside setters change it, so
		/// it does not follow the clock by itself.
		/// </summary>
		public System.DateTime currentDate { get; set; }

		/// <summary>
		/// Starts as true, so the startup screens count as finished unless some code sets this to
		/// false.
		/// </summary>
		public bool hasFinishedStartupScreens = true;

		/// <summary>
		/// Private, so the static Instance field holds the only object; this body therefore runs
		/// once per process, when that field is initialized.
		/// </summary>
		BusinessLayer ()
		{
		    currentDate = System.DateTime.Now;
            // Gives SyncingLayer a fresh ApplicationModel, an icon resource id and the Android
            // MainActivity type before any forwarding member can reach it through this class.
            SyncingLayer.syncAppModel = new ApplicationModel();
		    SyncingLayer.iconResource = 2130837929;
			SyncingLayer.notificationActivityType = typeof(FitnessBandAndroid.MainActivity);
			// OnLinkFail handles "DEVICE_LINK_FAIL" and OnLogout handles "USER_SIGNED_OUT"; both
			// stay registered for as long as this singleton lives.
			MessageManager.AddListener (this, OnLinkFail, "DEVICE_LINK_FAIL");
			MessageManager.AddListener (this, OnLogout, "USER_SIGNED_OUT");
		}

		/// <summary>
		/// Every forwarding member goes through this property, and it reads SyncingLayer.Instance
		/// on each access rather than keeping its own reference.
		/// </summary>
		private SyncingLayer SyncingLayer {
			get {
				return SyncingLayer.Instance;
			}
		}

		/// <summary>
		/// These accessors read SyncingLayer.Instance at call time, so they return whatever manager
		/// or connection that instance holds at that moment.
		/// </summary>
		public FitnessBandDataManager FitnessBandDataManager {
			get {
				return SyncingLayer.Instance.FitnessBandDataManager;
			}
		}

		public SyncStateManager SyncStateManager {
			get {
				return SyncingLayer.Instance.SyncStateManager;
			}
		}

		public ChartDataManager ChartDataManager {
			get {
				return SyncingLayer.Instance.ChartDataManager;
			}
		}

		public bool IsFitnessBandConnected()
		{
			return SyncingLayer.IsFitnessBandConnected ();
		}

		public void RequestFitnessBandWatchSetting()
		{
			SyncingLayer.RequestFitnessBandWatchSetting ();
		}

		public FitnessBandConnection FitnessBandConnection {
			get {
				return SyncingLayer.Instance.FitnessBandConnection;
			}
		}

		public UserSession UserSession {
			get { return SyncingLayer.Instance.UserSession; }
			// The getter reads SyncingLayer.Instance.UserSession, and the setter writes through
			// the SyncingLayer property; both reach the same instance.
			set { SyncingLayer.UserSession = value; }
		}

		public bool IsAuthenticated()
		{
			return SyncingLayer.IsAuthenticated ();
		}

		/// <summary>
		/// A static readonly initializer, so the constructor runs when the type is first
		/// initialized and Instance returns that same object from then on.
		/// </summary>
		private static readonly BusinessLayer instance = new BusinessLayer ();

		public static BusinessLayer Instance {
			get {
				return instance;
			}
		}

		/// <summary>
		/// From here on, most members pass their arguments to the SyncingLayer method of the same
		/// name and return its result. Callbacks are handed over unchanged, so SyncingLayer decides
		/// when and on which thread they run.
		/// </summary>
		public void SendOtherProductsSettingsToWeb(string key, bool value)
		{
		    SyncingLayer.SendOtherProductsSettingsToWeb (key, value);
		}

	    public void VerifySavedDeviceIDIsPosted()
	    {
	        SyncingLayer.VerifySavedDeviceIDIsPosted ();
	    }

        public void SendDeviceIdToWeb(string bleIdentifier)
        {
            SyncingLayer.SendDeviceIdToWeb(bleIdentifier);
        }

		public void Logout(bool userInitiated = false)
		{
			SyncingLayer.Logout (userInitiated);
		}

		public void CreateLaunchLog ()
		{
			SyncingLayer.CreateLaunchLog ();
		}
        #region Workouts

		public IList<WorkoutItem> GetWorkoutItems()
		{
			return SyncingLayer.GetWorkoutItems ();
		}
        #endregion

		#region -- Leaderboard --

		public void UpdateLocalLeaderboard (string recordType, string recordCategory, List<LeaderBoardItem> leaderBoardItems)
		{
			SyncingLayer.UpdateLocalLeaderboard (recordType, recordCategory, leaderBoardItems);
		}

		/// <summary>
		/// Both filters default to null and are passed to SyncingLayer as given; what a null filter
		/// selects is decided there.
		/// </summary>
		public List<LeaderBoardItem> GetLeaderBoardItems (string recordType = null, string recordCategory = null)
		{
			return SyncingLayer.GetLeaderBoardItems (recordType, recordCategory);
		}
		#endregion

		/// <summary>
		/// saveOnSameThread and skipHourlies both default to false and are passed through
		/// unchanged, so a plain call gets SyncingLayer's default saving and hourly handling.
		/// </summary>
		public void DailyDataReceived (DailyData dailyData, bool saveOnSameThread = false, bool skipHourlies = false)
		{
			SyncingLayer.DailyDataReceived (dailyData, saveOnSameThread, skipHourlies);
		}

		public void RunDataReceived(RunData data)
		{
		    SyncingLayer.RunDataReceived (data);
		}

		public void SleepDataReceived(SleepData data)
		{
		    SyncingLayer.SleepDataReceived (data);
		}

		/// <summary>
		/// This overload takes sleep that is already split into SleepItem records; the one above
		/// takes a whole SleepData as it came from the band.
		/// </summary>
		public void SleepDataReceived (List<SleepItem> items)
		{
		    SyncingLayer.SleepDataReceived (items);
		}

		public IList<SleepItem> GetSleepItems(DateTime start, DateTime end)
		{
			return SyncingLayer.GetSleepItems (start, end);
		}

		public IList<SleepItem> GetSleepItems()
		{
			return SyncingLayer.GetSleepItems ();
		}


		public void GetUserProfile (string id, string size, Action<string, Uri> callback)
		{
			SyncingLayer.GetUserProfile (id, size, callback);
		}

		#region -- Message Sync --
        public List<SimpleMessageItem> GetLocalSimpleMessageItems (string conversationId)
		{
			return SyncingLayer.GetLocalSimpleMessageItems (conversationId);
		}

        public void GetConversation(string conversationId, Action<NewConversationResponse> callback)
		{
			SyncingLayer.GetConversation (conversationId, callback);
		}

        public int SaveMessage (MessagesItem itemModel)
        {
            return this.SyncingLayer.SaveMessage (itemModel);
        }

        public IEnumerable<MessagesItem> GetMessages()
        {
            return this.SyncingLayer.GetMessages ();
        }

        public IEnumerable<MessagesItem> GetMessage(string discussionId)
        {
            return this.SyncingLayer.GetMessage (discussionId);
        }

        public void SendPushNoteId(string pushNoteId)
        {
            this.SyncingLayer.SendPushNoteId (pushNoteId);
        }

        #endregion

		public void AutoConnectFitnessBand(Action callback)
		{
			SyncingLayer.AutoConnectFitnessBand (callback);
		}

		/// <summary>
		/// messageType defaults to 101 and is passed on as given; the overload below does the same
		/// for calls and texts.
		/// </summary>
		public void PushMessageToFitnessBand (string message, int messageType = 101)
		{
			SyncingLayer.PushMessageToFitnessBand (message, messageType);
		}

		public void PushCallsOrTextsToFitnessBand(string message, int messageType=101)
		{
			SyncingLayer.PushCallsOrTextsToFitnessBand (message, messageType);
		}

		/// <summary>
		/// shouldSync defaults to true, so a renewal asks SyncingLayer to sync unless the caller
		/// passes false.
		/// </summary>
		public void RenewAccessToken(Action callback, bool shouldSync = true)
		{
			SyncingLayer.RenewAccessToken (callback, shouldSync);
		}

		public void AddFitnessBandBatteryLevelListener(BatteryLevelListener listener)
		{
			SyncingLayer.AddFitnessBandBatteryLevelListener (listener);
		}

		public bool SaveUserProfilePic(string profilePicUrl)
		{
			return SyncingLayer.SaveUserProfilePic (profilePicUrl);
		}

		public void RemoveFitnessBandBatteryLevelListener(BatteryLevelListener listener)
		{
			SyncingLayer.RemoveFitnessBandBatteryLevelListener (listener);
		}

	    public NotificationListItemModel SaveNotification (NotificationResponse.Docs doc)
	    {
	        return this.SyncingLayer.SaveNotification (doc);
	    }

	    public int SaveNotification (NotificationListItemModel itemModel)
	    {
	        return this.SyncingLayer.SaveNotification (itemModel);
	    }

	    public List<NotificationListItemModel> GetNotificationsNotDeleted()
	    {
	        return this.SyncingLayer.GetNotificationsNotDeleted ();
	    }

	    public List<NotificationListItemModel> GetNotificationsNotFromWeb()
	    {
	        return this.SyncingLayer.GetNotificationsNotFromWeb ();
	    }

		/// <summary>
		/// Unlike most members, these two call SyncingLayer.Instance directly, which is the same
		/// object the SyncingLayer property returns.
		/// </summary>
		public bool IsUserMetric()
		{
			return SyncingLayer.Instance.IsUserMetric ();
		}

		public void ToggleMetric()
		{
			SyncingLayer.Instance.ToggleMetric ();
		}

		public FitnessBandSetting GetFitnessBandSetting()
		{
			return SyncingLayer.GetFitnessBandSetting ();
		}

	    public int SaveSimpleMessageItem (SimpleMessageItem item)
	    {
	        return this.SyncingLayer.SaveSimpleMessageItem (item);
	    }

        #region -- Weight Related -- 
		public void LogWeight(double kg, Action<FenrevioResponse> callback)
		{
			SyncingLayer.LogWeight (kg, callback);
		}
		#endregion

        public string GetDeviceVersionNum()
        {
            return SyncingLayer.GetDeviceVersionNum();
        }

		public void SaveDeviceGoals(DeviceGoals goals)
		{
			SyncingLayer.SaveDeviceGoals (goals);
		}

		public int GetFitnessBandWalkStride()
		{
			return SyncingLayer.GetFitnessBandWalkStride ();
		}

		public int GetFitnessBandRunStride()
		{
			return SyncingLayer.GetFitnessBandRunStride ();
		}

		public string UserGender
		{
			get { return SyncingLayer.UserGender; }
		}

		public bool UserIsMale()
		{
			return SyncingLayer.UserIsMale ();
		}

		public string GetUserFullName()
		{
			return SyncingLayer.GetUserFullName ();
		}

		public bool IsPairedToCurrentDevice()
		{
			return SyncingLayer.IsPairedToCurrentDevice ();
		}

		public void SetFitnessBandInCalories(int inCalories, int outCalories, int distanceMeters, int steps)
		{
			SyncingLayer.SetFitnessBandInCalories (inCalories, outCalories, distanceMeters, steps);
		}

		/// <summary>
		/// Skips SyncingLayer and casts the connection to FitnessBandCommunicator. If the current
		/// connection is another type, the cast throws InvalidCastException; if it is null, the
		/// call throws NullReferenceException. The same holds for the casts below.
		/// </summary>
		public void RequestFitnessBandInCalories(Action<int, int, int, int, int> callback)
		{
			((FitnessBandCommunicator)SyncingLayer.FitnessBandConnection).RequestCurrentCalorieData (callback); 
		}

		public void RegulateFitnessBandStride(int walkStride, int runStride)
		{
			((FitnessBandCommunicator)SyncingLayer.FitnessBandConnection).RegulateStride (walkStride, runStride);
		}

		/// <summary>
		/// Shutdown is cast to FitnessBandConnector, not FitnessBandCommunicator, so this call
		/// needs the connection to be that class.
		/// </summary>
		public void ShutdownFitnessBandConnection()
		{
			((FitnessBandConnector)SyncingLayer.FitnessBandConnection).Shutdown ();
		}

		public void SendFitnessBandEndConnection()
		{
			((FitnessBandCommunicator)SyncingLayer.FitnessBandConnection).EndConnection ();
		}

		public void SendFitnessBandLinkCommand()
		{
			((FitnessBandCommunicator)SyncingLayer.FitnessBandConnection).LinkCommand ();
		}

		public void RequestFitnessBandRunData()
		{
			((FitnessBandCommunicator)SyncingLayer.FitnessBandConnection).RequestAllRunData ();
		}

		public bool SetFitnessBandWatchSetting()
		{
			return SyncingLayer.SetFitnessBandWatchSetting ();
		}

		/// <summary>
		/// skipToFrontOfQueue defaults to false and goes to SyncingLayer unchanged, together with
		/// the explicit setting.
		/// </summary>
		public bool SetFitnessBandWatchSetting(FitnessBandSetting setting, bool skipToFrontOfQueue = false)
	    {
	        return SyncingLayer.SetFitnessBandWatchSetting(setting, skipToFrontOfQueue);
	    }

		public bool SetAutoWorkoutSettings(FitnessBandSetting setting)
		{
			return SyncingLayer.SetAutoWorkoutSettings(setting);
		}

		void OnLinkFail(object msg)
		{
		}

		/// <summary>
		/// OnButtonPressed is set before CreateDialog, so the new dialog already routes its presses
		/// here. Indexes 1 and -1 open the hard-reset help, and any other index does nothing in
		/// this handler. The message ends, on its own line, with ErrorHelper's text for code 300.
		/// </summary>
		public void ShowLinkFailDailog(MessagesDialog emptyDialog)
		{
			emptyDialog.OnButtonPressed = (btnIndex) => {
				if (btnIndex == 1 || btnIndex == -1)
					GoToHardResetHelp();
			};

			emptyDialog.CreateDialog(
				Vernacular.Catalog.GetString("Cannot Sync"),
				Vernacular.Catalog.GetString("We found your band but we are unable to pull data from it.  This can usually be fixed by hard resetting your band.  See help for details.") + "\n" + ErrorHelper.ErrorStr(300),
				new string[] {Vernacular.Catalog.GetString("See Help"), Vernacular.Catalog.GetString("OK")}, 
				emptyDialog.GetAlertViewCallback);
		}

		/// <summary>
		/// Uses the current time as the start that SyncingLayer.SyncDeviceData receives.
		/// </summary>
		public void SyncDeviceData()
		{
			SyncDeviceData (System.DateTime.Now);
		}

		public void SyncDeviceData(DateTime start)
		{
			SyncingLayer.SyncDeviceData (start);
		}

		/// <summary>
		/// Asks for the hard-reset screen by sending a "GO_TO_SCREEN" message; the listeners for
		/// that message do the navigation.
		/// </summary>
		public void GoToHardResetHelp()
		{
			MessageManager.SendMessage ("GO_TO_SCREEN", "HARD_RESET_SCREEN");
		}

		/// <summary>
		/// Runs on every "USER_SIGNED_OUT" message, whoever sent it, not only after Logout here.
		/// </summary>
		void OnLogout(object msg)
		{
			ClearFirstBoot ();
		}

		/// <summary>
		/// Writes 0 to the FIRST_BOOT_MESSAGES preference rather than deleting it.
		/// </summary>
		void ClearFirstBoot()
		{
			CrossPrefs.putInt (PrefConsts.FIRST_BOOT_MESSAGES, 0);
		}

		public void RedeemPromoCode (string userId,  string code, System.Action<RedeemPromoCodeResponse> callback)
		{
            SyncingLayer.RedeemPromoCode (userId, code, callback);
		}
        #region -- Follow Related --
		public void FollowUser(string id, Action<FenrevioResponse> callback)
	    {
	        this.SyncingLayer.FollowUser (id, callback);
	    }

		public void UnfollowUser(string id, Action<FenrevioResponse> callback)
	    {
	        this.SyncingLayer.UnfollowUser (id, callback);
	    }

		public void ApproveUser(string id, Action<FenrevioResponse> callback)
	    {
	        this.SyncingLayer.ApproveUser (id, callback);
	    }

		public void IgnoreUser(string id, Action<FenrevioResponse> callback)
		{
			SyncingLayer.IgnoreUser (id, callback);
		}

		public void RemoveUser(string id, Action<FenrevioResponse> callback)
		{
			SyncingLayer.RemoveUser (id, callback);
		}
		#endregion

		#region -- Messages Related --
		public void UserLookupQuery(string query, Action<UserLookupResponse> callback)
		{
			this.SyncingLayer.UserLookupQuery (query, callback);
		}

		public void StartNewConversationMessage(string text, List<string> recipients, Action<FenrevioResponse> callback)
		{
			this.SyncingLayer.StartNewConversationMessage (text, recipients, callback);
		}

		public void ReplyToConversation(string conversationId, string message, Action<CommentResponse> callback)
		{
			this.SyncingLayer.ReplyToConversation (conversationId, message, callback);
		}

		public void UnsubscribeFromConversation(string conversationId, Action<FenrevioResponse> callback)
		{
			this.SyncingLayer.UnsubscribeFromConversation (conversationId, callback);
		}
		#endregion

		#region -- Notifications Related --
		public void RefreshNotifications()
		{
			SyncingLayer.RefreshNotifications ();
		}

		public void GetUserDetails(Action<UserDetailsResponse> callback)
		{
			SyncingLayer.GetUserDetails (callback);
		}
		#endregion

		public void PutDummyDataInDatabase(Action callback)
		{
			SyncingLayer.PutDummyDataInDatabase (callback);
		}

		#region -- Food Related -- 
		public void DeleteFood(int time, string webId, int calories)
		{
			SyncingLayer.DeleteFood (time, webId, calories);
		}
		public void SyncLoggedFoodToWeb()
		{
			SyncingLayer.SyncLoggedFoodToWeb ();
		}
		#endregion Food

		#region -- Workouts, Settings -- 

		public void UpdateAutoWorkoutSettings(string userId, string time, bool remind, Action<AutoWorkoutSettingsResponse> callback)
		{
			SyncingLayer.UpdateAutoWorkoutSettings (userId, time, remind, callback);
		}

		/// <summary>
		/// The dialog offers only "OK" and gets a null callback, so nothing here acts on the press.
		/// </summary>
		public void ShowUpdateAutoWorkoutSettingsFailedDialog(MessagesDialog emptyDialog)
		{
			emptyDialog.CreateDialog(
				Vernacular.Catalog.GetString("Uh Oh!"),
				Vernacular.Catalog.GetString("Something went wrong and your auto workout settings weren't able to be saved, please try again."),
				new string[] {
					Vernacular.Catalog.GetString("OK")
				}, null);
		}

		public void ManualWorkoutGeneration(Action<ManualWorkoutGenerationResponse> callback)
		{
			SyncingLayer.ManualWorkoutGeneration (callback);
		}

		public void UpdateUserDetails(UserDetailsResponse.User user, Action<UserDetailsResponse> callback)
		{
			SyncingLayer.UpdateUserDetails (user, callback);
		}

		#endregion

		public void ConnectUserToFacebook(string facebookAccessToken, Action<FenrevioResponse> callback)
		{
			SyncingLayer.ConnectUserToFacebook (facebookAccessToken, callback);
		}

		public void DisconnectUserFromFacebook(Action<FenrevioResponse> callback)
		{
			SyncingLayer.DisconnectUserFromFacebook (callback);
		}

        public void GenerateFakeSleepItems()
        {
            this.SyncingLayer.GenerateFakeSleepItems();
        }

        public void LogBandLocationToGA(bool force = false, string changeReason = "daily_update")
        {
            this.SyncingLayer.LogBandLocationToGA(force, changeReason);
        }

        /// <summary>
        /// avg and max come back as out parameters filled by SyncingLayer. This overload passes no
        /// userId and leaves the choice of user to SyncingLayer; the next one names the user.
        /// </summary>
        public void AvgMaxHeartRateByDay (DateTime day, out int avg, out int max)
		{
		    this.SyncingLayer.AvgMaxHeartRateByDay (day, out avg, out max);
		}

		public void AvgMaxHeartRateByDay (string userId, DateTime day, out int avg, out int max)
		{
		    this.SyncingLayer.AvgMaxHeartRateByDay (userId, day, out avg, out max);
		}

		public bool IsDuringSleepWindow()
		{
		    return this.SyncingLayer.IsDuringSleepWindow ();
		}

	    public bool NeedsHeartRate ()
	    {
	        return this.SyncingLayer.NeedsHeartRate ();
	    }

	    public void UpdateNoteCount (List<NotificationListItemModel> tempItems)
	    {
	       this.SyncingLayer.UpdateNoteCount (tempItems);
	    }

		public DeviceGoals GetDeviceGoals ()
		{
			return this.SyncingLayer.GetDeviceGoals ();
		}

		#region Messages: the signed-in member and the conversations (MessagesScreen)
		/// <summary>
		/// The signed-in user as stored on the device, or null when there is none or no session.
		/// </summary>
		public UserDetailsResponse.User GetCachedMemberUserDetails()
		{
			return this.SyncingLayer.GetCurrentUser ();
		}

		/// <summary>
		/// Asks the service for the signed-in user's details.
		/// </summary>
		public async System.Threading.Tasks.Task<UserDetailsResponse> GetMemberProfile()
		{
			// Calls APIRequest directly instead of going through SyncingLayer, so this method
			// stores nothing on the device from the answer.
			return await APIRequest.GetUserDetailsAsync ();
		}

		/// <summary>
		/// The conversations of the session's user, or null when signed out or on an error. The
		/// service answers them by access token (the session's when none is given); it takes no
		/// member id and no page, so every conversation comes in one answer.
		/// </summary>
		public async System.Threading.Tasks.Task<ConversationsForUserResponse> GetConversationsForUser(string accessToken, string memberId, int page)
		{
			if (accessToken == null)
			{
				// The authentication check comes first, so UserSession is read only when
				// SyncingLayer reports a signed-in user.
				if (!this.SyncingLayer.IsAuthenticated ())
					return null;
				accessToken = this.UserSession.AccessToken;
			}
			// The request reports through a callback, so a TaskCompletionSource turns it into an
			// awaitable task. TrySetResult ignores a second callback instead of throwing, and the
			// await finishes only once the callback has run.
			var tcs = new System.Threading.Tasks.TaskCompletionSource<ConversationsForUserResponse> ();
			new ConversationsForUserRequest (accessToken).Execute (response => tcs.TrySetResult (response));
			return await tcs.Task;
		}
		#endregion
    }
}
