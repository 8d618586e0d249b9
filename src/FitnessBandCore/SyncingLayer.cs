/*
 * Coordinates a signed-in user's fitness band, local database and web account from one
 * process-wide singleton. Band readings arrive through the communication callbacks and are written
 * to FitnessBandDataManager; today's totals, goals and settings are read back out of it and pushed
 * to the band through FitnessBandConnection. Web sync runs as a chain of callbacks:
 * SyncDataFromWeb pulls daily activities, SyncDataToWeb uploads unsynced items, then workouts and
 * goals are synced and FinishSyncingWeb records the time. Shared state sits in UserSession (access
 * token, user id, user record) and a few flags, and most web and per-user members first check
 * IsAuthenticated and otherwise do nothing, return null or pass null to their callback.
 * Message-bus listeners registered in the constructor react to connection, link failure, finished
 * sync, settings and token renewal events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using bellalio;

using System.Threading.Tasks;

namespace FitnessBandCore {
	/// <summary>
	/// Implements the database interface used by BleConnectionManager and the band communication
	/// callbacks; the FitnessBandConnection setter hands this object to the connection, so band
	/// events such as daily, sleep and run data can be delivered to the members below.
	/// </summary>
	public class SyncingLayer : BleConnectionManager.IFitnessBandDb, FitnessBandCommCallbacks
	{
		#region Preferences constants
		public static readonly string[] FacebookPermissions = new string[] {
			"email",
			"publish_actions"
		};

		public static readonly string[] CoreFacebookPermissions = new string [] {
			""
		};
		
		/// <summary>
		/// Preference key read by SyncDeviceData through CrossPrefs; when true the band is skipped
		/// and only the web half of a sync runs.
		/// </summary>
		public const string WITHOUT_WEARABLE_PREF = "WITHOUT_WEARABLE_PREF";

		/// <summary>
		/// CrossPrefs key holding the saved Bluetooth identifier that VerifySavedDeviceIDIsPosted
		/// sends to the web.
		/// </summary>
		public const string BLUETOOTH_IDENTIFIER = "ble_identifier";
		/// <summary>
		/// UserPrefs key set to true only after the web confirms the device id post; while it is
		/// false, VerifySavedDeviceIDIsPosted tries again.
		/// </summary>
		public const string DeviceIdPosted = "DeviceIdPosted";
        /// <summary>
        /// Used as a message name: CheckForTrackInstall sends it when TrackUtils.CanOpenTrack is
        /// true and a device type is stored.
        /// </summary>
        public const string ShowCoreInstalledDialog = "ShowCoreInstalledDialog";
        /// <summary>
        /// Static flag shared by CheckForTrackInstall and CheckForAxisConnected; while it is false
        /// they send their dialog messages every time they are called.
        /// </summary>
        public static bool DialogShown = false;
		/// <summary>
		/// Message name sent by CheckForAxisConnected when the stored device type is "axis".
		/// </summary>
		public const string HandleAxisConnected = "HandleAxisConnected";
		/// <summary>
		/// UserPrefs key storing the last finished web sync as Unix seconds in an int;
		/// GetLastWebSyncDate reads a stored 0 as never synced.
		/// </summary>
		public const string LastWebSyncTime = "LastWebSyncTime";
		#endregion

		public const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";
		public const string FacebookClientSecret = "YOUR_FACEBOOK_CLIENT_SECRET";
		public const string FacebookDisplayName = "Vendor";
		/// <summary>
		/// Created once when the type is initialized, so the private constructor runs a single time
		/// and its message listeners are registered once; every caller shares it through Instance.
		/// </summary>
		private static readonly SyncingLayer instance = new SyncingLayer();
        /// <summary>
        /// Margin used by BackfillCaloriesWithWebValue: an hourly item is replaced only when it is
        /// more than this many calories under the hourly resting rate. With a daily rate of 1800
        /// the hourly rate is 75, so only items under 70 are changed.
        /// </summary>
        public const int RestingMetabolicRateThreshold = 5;
		/// <summary>
		/// Backing field for FitnessBandConnection; it is assigned only through the setter, so the
		/// communication callbacks are wired whenever it is set.
		/// </summary>
		private FitnessBandConnection _fitnessBandConnection;
		public bool IsAppInForeground = false;
		/// <summary>
		/// Backing field for ChartDataManager; Logout replaces it directly with a fresh instance.
		/// </summary>
		private ChartDataManager chartDataManager;
		/// <summary>
		/// Current FitnessBandSyncer. SyncDeviceData replaces it whenever it starts a sync,
		/// cancelling a running one only on the connected-band path, and SaveCurrentCaloriesIn sets
		/// its shouldSetValuesBackToDevice flag.
		/// </summary>
		private FitnessBandSyncer syncer;
		public static int iconResource = 0;
		
		public static Type notificationActivityType = typeof(Java.Lang.Object);
		/// <summary>
		/// True once a stored user is found at construction and cleared by Logout; SyncDeviceData
		/// does nothing while it is false.
		/// </summary>
		public bool hasCompletedSetup;
		/// <summary>
		/// Time newMsgForDevice was queued; OnDeviceConnected delivers the message only if it is
		/// under 15 minutes old.
		/// </summary>
		private DateTime newMsgForDeviceDate;
		/// <summary>
		/// Single pending band message held until a connection exists; a newer one overwrites it,
		/// and it is cleared only when pushed.
		/// </summary>
		private string newMsgForDevice;
		/// <summary>
		/// Set while SyncAllWeb runs and cleared on its finishing paths and when SyncDeviceData
		/// cancels a running syncer; lastIsSyncingAllWeb holds when it was last set.
		/// </summary>
		private bool isSyncingAllWeb = false;
		private DateTime lastIsSyncingAllWeb = DateTime.Now;
		/// <summary>
		/// Credentials held between a successful login and GetUserDetails, which copies any
		/// non-empty one into UserSession. A password login sets tmpPassword and clears both
		/// tokens; a third-party login clears tmpPassword and sets only its own token.
		/// </summary>
		public string tmpPassword;
		public string tmpFacebookToken;
		public string tmpGooglePlusToken;
		/// <summary>
		/// Last push notification id passed to SendPushNoteId, kept so later calls with null can
		/// resend it and DeregisterPushNoteId can remove it.
		/// </summary>
		private string pushNoteId = null;
		/// <summary>
		/// Daily resting metabolic rate from the last non-null response handled by
		/// UserRestingMetabolicRateRequestCallback; BackfillCaloriesWithWebValue divides it by 24.
		/// </summary>
		private int totalDayRestingMetabolicRate = 0;
		/// <summary>
		/// When set, HandleNewAuthResponse links the stored third-party tokens to the account that
		/// just signed in; each link request's callback clears it.
		/// </summary>
		public static bool FBConnectToExistingAccount = false;
		/// <summary>
		/// Optional hook for fetching goals; GetDeviceGoals invokes it synchronously with a null
		/// continuation and then reads whatever it stored.
		/// </summary>
		public Action<Action> GetDevicesGoalsAction;
		/// <summary>
		/// Re-entry guard for GetDeviceGoals while GetDevicesGoalsAction runs; a nested call sees
		/// it set and reads stored goals directly.
		/// </summary>
		private bool gettingCoreGoals = false;
		/// <summary>
		/// Lock object guarding the updating flag in RenewUserInfoAsync.
		/// </summary>
		private static object locker = new object();
		/// <summary>
		/// Static application model whose SetupUser is called by SyncDeviceData when
		/// UserSession.User is null; it must be assigned before that path runs.
		/// </summary>
		public static SyncApplicationModel syncAppModel;

		private const string FACEBOOK_TYPE = "facebook";
		private const string GOOGLE_PLUS_TYPE = "google";

		/// <summary>
		/// Optional goal-fetch hooks used by SyncUserDataWithWeb: when newGoalsTask is null the
		/// built-in web request is used, otherwise newLoginGoalsTask runs on first login and
		/// newGoalsTask afterwards, so setting newGoalsTask means newLoginGoalsTask must be set
		/// too.
		/// </summary>
		public Func<Task> newGoalsTask;
		public Func<Task> newLoginGoalsTask;
		/// <summary>
		/// Optional step run after workouts in SyncDataToWebCallback; it receives the continuation
		/// that finishes the web sync and must call it, or FINISHED_WEB_SYNC is never sent for that
		/// sync.
		/// </summary>
		public Action<Action> newGoalsAction;
		/// <summary>
		/// Single-flight flag for GetUserDetails; while it is set, further calls wait for the
		/// USER_DETAILS_RESPONSE message instead of sending another request.
		/// </summary>
		private bool isUserDetailsInProgress;

		private SyncingLayer ()
		{
			// UserSession is created first because MigrateToLatestUserSessionVersion and the
			// sign-in check below write to it. The data manager is built over
			// FitnessBandMockDbRepository, the type PutDummyDataInDatabase casts its repository
			// back to.
			UserSession = new UserSession();
			// Assigning through the property wires this object in as the connection's
			// communication callbacks.
			FitnessBandConnection = new FitnessBandService();
			SyncStateManager = new SyncStateManager();
			ChartDataManager = new ChartDataManager();
			FitnessBandDataManager = new FitnessBandDataManager(new FitnessBandMockDbRepository());
			// Runs after both UserSession and FitnessBandDataManager exist, since it reads stored
			// users and copies their credentials into the session.
			MigrateToLatestUserSessionVersion();

			// Each message name on the bus maps to a handler on this singleton; the listeners are
			// registered with this object as owner.
			MessageManager.AddListener(this, OnFitnessBandSyncFinished, "FINISHED_SYNC");
			MessageManager.AddListener(this, OnDeviceConnected, "BLE_DEVICE_CONNECTED");
			MessageManager.AddListener(this, OnWatchSettingSet, "SET_SETTINGS_TO_DEVICE");
            MessageManager.AddListener(this, OnLinkFail, "DEVICE_LINK_FAIL");
			MessageManager.AddListener(this, HandleRenewUserInfoRequest, "RENEW_USER_INFO_REQUEST");
			
			// Any stored user counts as signed in and marks setup complete; with none,
			// hasCompletedSetup keeps its default false and SyncDeviceData returns early.
			if (FitnessBandDataManager.GetUsers().Count > 0) {
				UserSession.IsSignedIn = true;
				hasCompletedSetup = true;
			}
			else {
				UserSession.IsSignedIn = false;
			}
		}

        /// <summary>
        /// Handles DEVICE_LINK_FAIL: records a NoLinkCommand issue and an error code, reports
        /// through GAUtil how many NoLinkCommand and HardReset issues this device has logged, then
        /// disconnects. The new issue is logged before the issue logs are read.
        /// </summary>
        private void OnLinkFail(object msg)
        {
            Logger.L("Bluetooth", "WARNING: LINK FAIL ERROR");
            LogIssue("NoLinkCommand");
            ErrorHelper.LogError(300);

            // The lookups use the name and identifier as returned, possibly empty; the "No device"
            // substitute below only affects the reported events.
            string deviceName = FitnessBandConnection.ConnectedDeviceName();
            string deviceIdentifier = FitnessBandConnection.ConnectedDeviceIdentifier();
            List<IssueLog> issueLogList = FitnessBandDataManager.GetIssueLogs("NoLinkCommand", deviceName, deviceIdentifier);
            List<IssueLog> hardResetLogList = FitnessBandDataManager.GetIssueLogs("HardReset", deviceName, deviceIdentifier);

            // if for some reason the device is null, use "No device" and note that in the GA event parameters
            if (string.IsNullOrEmpty(deviceName)) {
                deviceName = "No device";
            }

            // log GA event that records the "No link command issue" reported by the user
            GAUtil.LogEvent("DEVICE_FAILURE", "LINK_FAIL", deviceName, issueLogList.Count);
            GAUtil.LogEvent("DEVICE_FAILURE", "LINK_FAIL_HARD_RESET_COUNT", deviceName, hardResetLogList.Count);
            
            // Disconnect from whatever state we are in (frozen or partially frozen on the no link command screen).
            FitnessBandConnection.DisconnectDevice();
        }

		/// <summary>
		/// Retries the device id post after a failed or skipped attempt: it posts only while
		/// DeviceIdPosted is false and a saved Bluetooth identifier exists.
		/// </summary>
		public void VerifySavedDeviceIDIsPosted ()
		{
			string savedDeviceId = null;

			// The assignment inside the condition runs only when the flag check passes, so the
			// identifier is no longer read once the id is posted.
			if (!UserPrefs.GetBool(DeviceIdPosted) && (savedDeviceId = CrossPrefs.getString(SyncingLayer.BLUETOOTH_IDENTIFIER)) != null) {
				SendDeviceIdToWeb (savedDeviceId);
			}
		}
		
		/// <summary>
		/// Posts the band's Bluetooth identifier with a device type derived from
		/// CONNECTED_DEVICE_TYPE. Nothing is sent without an access token, a user id or an
		/// identifier, and no callback reports the outcome; only a successful response sets
		/// DeviceIdPosted.
		/// </summary>
		public void SendDeviceIdToWeb (string bleIdentifier)
		{
			if (IsAuthenticated ()) {

				var type = CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE);

				// Active is the starting value, so a null type and any string not listed below,
				// such as "axis", are posted as Active.
				DeviceIdPostRequest.DeviceType deviceType = DeviceIdPostRequest.DeviceType.Active;
				if (type != null) {
					switch (type) {
						case "act":
							deviceType = DeviceIdPostRequest.DeviceType.Act;
							break;
						case "active":
							deviceType = DeviceIdPostRequest.DeviceType.Active;
							break;
						case "classic":
							deviceType = DeviceIdPostRequest.DeviceType.Classic;
							break;
						case "link":
							deviceType = DeviceIdPostRequest.DeviceType.Link;
							break;
						case "vue":
							deviceType = DeviceIdPostRequest.DeviceType.Vue;
							break;
					}
				}
				else {
					deviceType = DeviceIdPostRequest.DeviceType.Active;
				}
				
				string accessToken = UserSession.AccessToken;
				string userId = UserSession.UserId;
				if (!String.IsNullOrEmpty (userId) && !String.IsNullOrEmpty (bleIdentifier)) {
					var request = new DeviceIdPostRequest (
						              userId,
						              bleIdentifier,
						              deviceType);
					// Success needs a non-null response, no error and the success flag; otherwise
					// the flag stays false for a later retry.
					request.Execute (response => {
						if (response != null && response.error == null && response.success) {
							UserPrefs.PutBool (SyncingLayer.DeviceIdPosted, true);
						}
					});
				}
			}
		}

		/// <summary>
		/// Creates the launch log only when none exists, so it records the first launch time once
		/// and later calls do nothing.
		/// </summary>
		public void CreateLaunchLog ()
		{
			var existingLogs = FitnessBandDataManager.GetLaunchLogs ();
			if (existingLogs.Count == 0) {
				var log = new LaunchLog ();
				log.FirstLaunchTime = DateTimeUtils.UnixTimeNow ();
				log.HasCheckedForCalsInClear = false;
				log.HasCheckedForWorkoutItemsClear = false;
				FitnessBandDataManager.SaveLaunchLog (log);
			}
		}

		/// <summary>
		/// Delivers a text to the band now if connected, otherwise queues it for OnDeviceConnected.
		/// With tryToConnect set and auto-connect allowed, a sync is started, which tries to
		/// connect when the band is absent.
		/// </summary>
		public void SetNewMsgForDevice (string value, bool tryToConnect)
		{
			if (IsFitnessBandConnected ()) {
				Logger.L ("SyncingLayer", "New message for device received");
				PushMessageToFitnessBand (value);
				newMsgForDevice = null;
			}
			else {
				Logger.L ("SyncingLayer", "NOT CONNECTED YET - New message for device received");
				// Only one message is queued; a second one before the connection replaces this one
				// and its timestamp.
				newMsgForDevice = value;
				newMsgForDeviceDate = DateTime.Now;

				if (tryToConnect && FitnessBandConnection.ShouldAutoConnect ()) {
					SyncDeviceData ();
				}
			}
		}
		
		public SyncStateManager SyncStateManager
		{ get; set; }
		
		/// <summary>
		/// Exposed read-only; the private setter is used only by the constructor and attaches this
		/// object as the connection's callback sink.
		/// </summary>
		public FitnessBandConnection FitnessBandConnection
		{
			get
			{ return _fitnessBandConnection; }
			private set
			{
				_fitnessBandConnection = value;
				_fitnessBandConnection.SetCommunicationCallbacks(this);
			}
		}

		public static SyncingLayer Instance
		{ get { return instance; } }

		public FitnessBandDataManager FitnessBandDataManager
		{ get; set; }

		public UserSession UserSession
		{ get; set; }

		public ChartDataManager ChartDataManager
		{ 
			get { return this.chartDataManager; }
			set { this.chartDataManager = value; }
		}

		/// <summary>
		/// Thin pass-through to FitnessBandConnection; the calorie values arrive through the given
		/// callback.
		/// </summary>
		public void RequestFitnessBandInCalories (Action<int, int, int, int, int> callback)
		{
			FitnessBandConnection.RequestCurrentCalorieData(callback);
		}

		/// <summary>
		/// Sends the same RegulateStride call as SetFitnessBandCalibration.
		/// </summary>
		public void RegulateFitnessBandStride (int walkStride, int runStride)
		{
			FitnessBandConnection.RegulateStride(walkStride, runStride);
		}

		public void ShutdownFitnessBandConnection ()
		{
			FitnessBandConnection.Shutdown();
		}

		public void SendFitnessBandEndConnection ()
		{
			FitnessBandConnection.EndConnection();
		}

		public void SendFitnessBandLinkCommand ()
		{
			FitnessBandConnection.LinkCommand();
		}

		public void RequestFitnessBandRunData ()
		{
			FitnessBandConnection.RequestAllRunData();
		}
		
		/// <summary>
		/// Treats any non-empty access token as signed in; the user record and user id are not
		/// checked here, which is what UserIdIsValid adds.
		/// </summary>
		public bool IsAuthenticated ()
		{
			if (String.IsNullOrEmpty(UserSession.AccessToken))
			{
				Logger.L("SyncingLayer", "Auth chain / User object: IsAuthenticated returned false.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the stored user only when exactly one is stored and a token exists; zero or
		/// several stored users give null. This is the database copy, not UserSession.User.
		/// </summary>
		public UserDetailsResponse.User GetCurrentUser ()
		{
			IList<UserDetailsResponse.User> userList = FitnessBandDataManager.GetUsers();
			if (userList.Count == 1)
			{
				var user = userList[0];
				if (!IsAuthenticated())
				{
					return null;
				}
				return user;
			}
			return null;
		}

		/// <summary>
		/// Records and pushes today's totals: the user's weight is clamped to 20..251 kg before
		/// being logged and sent, today's DailyData is overwritten, and the band receives the
		/// values. Weight is truncated, so 72.9 becomes 72; no user gives 0 and therefore 20; 300
		/// becomes 251.
		/// </summary>
		public void SetFitnessBandInCalories (int inCalories, int outCalories, int distanceMeters, int steps, ISyncCommGrouper syncer = null)
		{
			int weight = 0;
			if (UserSession.User != null && UserSession.User.personal != null)
			{
				weight = (int)UserSession.User.personal.weightKg;
			}
			weight = weight < 20 ? 20 : weight;
			weight = weight > 251 ? 251 : weight;

			FitnessBandDataManager.LogDeviceValuesSet(inCalories, weight, outCalories, distanceMeters, steps);
			UpdateTodaysDailyData(inCalories, outCalories, distanceMeters, steps);

			FitnessBandConnection.SetInCalories(inCalories, weight, outCalories, distanceMeters, steps, syncer);
		}

		/// <summary>
		/// Overwrites, rather than adds to, the four totals on today's DailyData. Nothing happens
		/// without a user id or when no record for today exists; no record is created here.
		/// </summary>
		public void UpdateTodaysDailyData(int inCalories, int outCalories, int distanceMeters, int steps)
		{
			if (!String.IsNullOrEmpty(UserSession.UserId))
			{
				string userId = UserSession.UserId;
				DailyData todaysDailyData = FitnessBandDataManager.GetDailyDataTodaysItem(userId);

				if (todaysDailyData != null)
				{
					todaysDailyData.CaloriesConsumed = inCalories;
					todaysDailyData.CaloriesBurned = outCalories;
					todaysDailyData.Distance = distanceMeters;
					todaysDailyData.Step = steps;
					this.FitnessBandDataManager.SaveDailyDataItem(todaysDailyData);
				}
			}
		}

		/// <summary>
		/// Looks for the band setting in the database, then on the band connection, then falls back
		/// to DefaultFitnessBandSetting. A database hit returns early without saving; the other two
		/// get the user id when signed in, are marked clean and are saved, so the next call is
		/// served from the database.
		/// </summary>
		public FitnessBandSetting GetFitnessBandSetting ()
		{
			FitnessBandSetting setting = null;
			UserDetailsResponse.User user = GetCurrentUser();

			if (FitnessBandDataManager != null && user != null)
			{
				Logger.L("SyncingLayer", "FitnessBandSetting from database");
				setting = this.FitnessBandDataManager.GetFitnessBandSetting(user.UserId);
				if (setting != null)
				{
					// Every setting returned is marked clean, so for a freshly read setting
					// ShouldSendSettingsToBand depends only on IsManualSleep and the sleep window.
					setting.SettingsDirty = false;
					return setting;
				}
			}

			if (setting == null)
			{
				Logger.L("SyncingLayer", "FitnessBandSetting from watch");
				setting = FitnessBandConnection.GetFitnessBandSetting();
			}

			if (setting == null)
			{
                Logger.L("SyncingLayer", "WARNING - FITNESS BAND SETTING IS NULL");
				Logger.L("SyncingLayer", "WARNING - GETTING DEFAULT FITNESS BAND SETTING");
				Logger.L("SyncingLayer", "WARNING - USER IS " + (user == null ? "NULL" : "NOT NULL"));
				// A new default object is built on each use of the property, stamped with the
				// current time.
				setting = DefaultFitnessBandSetting;
			}

			if (user != null)
			{
				setting.UserId = user.UserId;
			}
			setting.SettingsDirty = false;
			FitnessBandDataManager.SaveFitnessBandSetting(setting);
			return setting;
		}

		public void RequestFitnessBandWatchSetting ()
		{
			FitnessBandConnection.RequestWatchSetting();
		}

		/// <summary>
		/// Asks the connector view of FitnessBandConnection, the same object under another
		/// interface.
		/// </summary>
		public bool IsFitnessBandConnected ()
		{
			if (GetFitnessBandConnector().IsConnected())
				return true;
			return false;
		}

		public bool IsBluetoothOn ()
		{
			return FitnessBandConnection.IsBluetoothEnabled();
		}

		public string GetFitnessBandName ()
		{
			return FitnessBandConnection.ConnectedDeviceName();
		}

		public int GetFitnessBandBatteryLevel ()
		{
			return FitnessBandConnection.GetBatteryLevel();
		}

		public void AddFitnessBandBatteryLevelListener (BatteryLevelListener listener)
		{
			FitnessBandConnection.AddBatteryLevelListener(listener);
		}

		public void RemoveFitnessBandBatteryLevelListener (BatteryLevelListener listener)
		{
			FitnessBandConnection.RemoveBatteryLevelListener(listener);
		}

		/// <summary>
		/// Both this and GetFitnessBandCommunicator return FitnessBandConnection itself, typed as
		/// the narrower interface a caller needs.
		/// </summary>
		public FitnessBandConnector GetFitnessBandConnector ()
		{
			return FitnessBandConnection;
		}

		public FitnessBandCommunicator GetFitnessBandCommunicator ()
		{
			return FitnessBandConnection;
		}

        public string GetDeviceLinkCommandData()
        {
            return FitnessBandConnection.GetLinkCommandData();
        }

        public string GetBleDeviceVersionData()
        {
            return FitnessBandConnection.GetBleVersionData();
        }

		/// <summary>
		/// A null or "0" version means none was read from the band, and the UI text "Connect
		/// product" is returned instead.
		/// </summary>
		public string GetDeviceVersionNum ()
		{
			var versionStr = FitnessBandConnection.GetBandVersion();
			if (versionStr != null && !"0".Equals(versionStr)) {
				return versionStr;
			}
			return "Connect product";
		}

		public void SetFitnessBandCalibration (int walkStride, int runStride)
		{
			FitnessBandConnection.RegulateStride(walkStride, runStride);
		}

		public void RequestFitnessBandCalibration ()
		{
			FitnessBandConnection.RequestStride();
		}

		public void AutoConnectFitnessBand (Action callback)
		{
			FitnessBandConnection.AutoConnect(callback);
		}

		/// <summary>
		/// Builds a setting from TrackFitnessBandSettingDefaults each time it is read, so callers
		/// may change the result freely.
		/// </summary>
		private FitnessBandSetting DefaultFitnessBandSetting
		{
			get
			{
				FitnessBandSetting setting = new FitnessBandSetting();
                IFitnessBandSettingDefaults fitnessBandSettingDefaults = null;
                fitnessBandSettingDefaults = new TrackFitnessBandSettingDefaults();

                setting.SetLocation(fitnessBandSettingDefaults.DefaultBandLocation);
                setting.IsTwelveHourClock = fitnessBandSettingDefaults.ClockTwelveHourSetting;
                setting.IsManualSleep = fitnessBandSettingDefaults.ManualSleepSetting;
                setting.ToBedHour = fitnessBandSettingDefaults.ToBedHour;
                setting.ToBedMinute = fitnessBandSettingDefaults.ToBedMinute;
                setting.WakeUpHour = fitnessBandSettingDefaults.WakeUpHour;
                setting.WakeUpMinute = fitnessBandSettingDefaults.WakeUpMinute;
                setting.IdleTimeMinutes = fitnessBandSettingDefaults.IdleTimeMinutes;
                setting.IsIdleTimeOn = fitnessBandSettingDefaults.IsIdleTimeSettingOn;
                setting.DontShowMessagesOnDevice = fitnessBandSettingDefaults.DontShowMessagesOnBand;
                setting.IsMotorOn = fitnessBandSettingDefaults.DefaultMotorSetting;

				// The band clock fields are filled from local time, with the year stored as years
				// since 2000.
				DateTime now = DateTime.Now;
				setting.YearSince2000 = now.Year - 2000;
				setting.Month = now.Month;
				setting.Day = now.Day;
				setting.Hour = now.Hour;
				setting.Minute = now.Minute;
				setting.Second = now.Second;

				setting.IsMetricUnits = fitnessBandSettingDefaults.IsMetricSetting;
                // Convert.ToInt32 rounds a fractional default to the nearest whole number, where
                // the casts elsewhere in this class truncate.
                setting.WeightKg = Convert.ToInt32(fitnessBandSettingDefaults.DefaultWeightKg);
                setting.HeightCm = fitnessBandSettingDefaults.DefaultHeightCm;
                setting.IsMale = fitnessBandSettingDefaults.DefaultGenderMale;
                setting.Age = fitnessBandSettingDefaults.DefaultAge;

                setting.HeartRateEnabled = fitnessBandSettingDefaults.DefaultHeartRateSetting;
                setting.SleepingHeartRateEnabled = fitnessBandSettingDefaults.DefaultSleepingHeartRateSetting;
				setting.HeartRateInterval = fitnessBandSettingDefaults.DefaultHeartRateInterval;
                setting.DoubleTapToWakeScreenEnabled = fitnessBandSettingDefaults.DefaultDoubleTapToWakeScreen;
                setting.DisplayTimeout = fitnessBandSettingDefaults.DefaultDisplayTimeout;
                
				return setting;
			}
		}

		public void ClearFitnessBandData()
		{
			FitnessBandConnection.RequestEraseData();
		}

		/// <summary>
		/// Defaults to metric when not signed in or without a user record; only the exact
		/// UnitSystem string "metric" counts as metric.
		/// </summary>
		public bool IsUserMetric ()
		{
			if (IsAuthenticated () && UserSession.User != null)
				return "metric".Equals(UserSession.User.UnitSystem);
			return true;
		}

		/// <summary>
		/// Flips units on both the band setting and the in-memory user, then pushes the setting.
		/// SetFitnessBandWatchSetting recomputes IsMetricUnits from IsUserMetric, so the user
		/// change made here is what the band finally gets; if the band is not connected that call
		/// returns false without saving the setting.
		/// </summary>
		public void ToggleMetric ()
		{
			if (!IsAuthenticated())
			{
				return;
			}
			FitnessBandSetting setting = GetFitnessBandSetting ();
			if (IsUserMetric ())
			{
				setting.IsMetricUnits = false;
				UserSession.User.UnitSystem = "standard";
			}
			else
			{
				setting.IsMetricUnits = true;
				UserSession.User.UnitSystem = "metric";
			}
			SetFitnessBandWatchSetting (setting);
		}

		/// <summary>
		/// This getter and GetUserTimeZone assume that a signed-in session has UserSession.User and
		/// its personal section present.
		/// </summary>
		public string GetUserCountry ()
		{
			if (IsAuthenticated ())
				return UserSession.User.personal.country;
			return null;
		}

		public string GetUserTimeZone()
		{
			if (IsAuthenticated ())
				return UserSession.User.personal.timezone;
			return null;
		}

		/// <summary>
		/// Returns goals for display and the band. With GetDevicesGoalsAction set it defers to that
		/// hook; without it, stored goals are used, defaults are created and saved once the user's
		/// weight is known, and any zero field is filled with a fixed default.
		/// </summary>
		public DeviceGoals GetDeviceGoals ()
		{
            DeviceGoals deviceGoals = null;
			DeviceGoals localDeviceGoals = (IsAuthenticated() ? FitnessBandDataManager.GetDeviceGoals(UserSession.UserId) : null);
			
            if(GetDevicesGoalsAction != null)
            {
                // Only the first call with no stored goals runs the hook; a call made while the
                // hook runs, including one from inside it, takes the else branch and reads stored
                // goals directly.
                if (!gettingCoreGoals && localDeviceGoals == null)
				{
					gettingCoreGoals = true;
                    // The hook is invoked synchronously with no continuation, so only goals it has
                    // stored by the time it returns are seen by the read below.
                    GetDevicesGoalsAction.Invoke(null);

                    if (IsAuthenticated())
                    {
						gettingCoreGoals = false;
                        localDeviceGoals = FitnessBandDataManager.GetDeviceGoals(UserSession.UserId);
                        // This result is returned as stored, without the zero-filling at the end
                        // of the method, and is null if the hook stored nothing.
                        return localDeviceGoals;
                    }
					else
					{
	                    // Not signed in: a fresh object is returned with each field still at zero
	                    // given a default, 8046 metres for distance.
	                    deviceGoals = new DeviceGoals();
	                    if (deviceGoals.Steps == 0) {
	                        deviceGoals.Steps = 10000;
	                    }
	                    if (deviceGoals.CaloriesBurned == 0) {
	                        deviceGoals.CaloriesBurned = 2500;
	                    }
	                    if (deviceGoals.CaloriesConsumed == 0) {
	                        deviceGoals.CaloriesConsumed = 2300;
	                    }
	                    if (deviceGoals.SleepMinutes == 0) {
	                        deviceGoals.SleepMinutes = 480;
	                    }
	                    if (deviceGoals.Meters == 0) {
	                        deviceGoals.Meters = 8046;
	                    }
						
						gettingCoreGoals = false;
                        return deviceGoals;
					}
                }
                else
                {
                    // Goals already stored or a fetch in progress: the stored goals are returned
                    // without filling zeros, so this can be null.
                    return FitnessBandDataManager.GetDeviceGoals(UserSession.UserId);
                }
            }

            if (IsAuthenticated ())
            {
				// Only save once we have a proper weight.
                if (localDeviceGoals == null && UserSession.User != null && UserSession.User.WeightKg > 0.0)
                {
                    localDeviceGoals = GetDefaultGoals();
                    if (localDeviceGoals != null)
                    {
						SaveDeviceGoals(localDeviceGoals);
                    }
                }
                deviceGoals = localDeviceGoals;
            } 

            // Reached when not signed in, or signed in with no stored goals and no weight yet;
            // these defaults are returned but never saved.
            if (deviceGoals == null)
            {
                deviceGoals = new DeviceGoals();
            }
            
			// Zero fields are filled on whichever object is returned, including one read from the
			// database; the filled values are not written back.
			if (deviceGoals.Steps == 0) {
				deviceGoals.Steps = 10000;
			}
			if (deviceGoals.CaloriesBurned == 0) {
				deviceGoals.CaloriesBurned = 2500;
			}
			if (deviceGoals.CaloriesConsumed == 0) {
				deviceGoals.CaloriesConsumed = 2300;
			}
			if (deviceGoals.SleepMinutes == 0) {
				deviceGoals.SleepMinutes = 480;
			}
			if (deviceGoals.Meters == 0) {
				deviceGoals.Meters = 10000;
			}
			return deviceGoals;
		}

		/// <summary>
		/// Defaults saved for a signed-in user whose weight is known: 10000 steps, 2000 burned, the
		/// recommended intake, 420 sleep minutes and 10000 metres. Returns null when not signed in.
		/// </summary>
		private DeviceGoals GetDefaultGoals ()
		{
			if (IsAuthenticated())
			{
				var deviceGoals = new DeviceGoals ();
				deviceGoals.Steps = 10000;
				deviceGoals.CaloriesBurned = 2000;
				deviceGoals.CaloriesConsumed = CalculateRecommendedCals();
				deviceGoals.SleepMinutes = 420;
				deviceGoals.Meters = 10000;
				deviceGoals.UserId = UserSession.UserId;
				return deviceGoals;
			}
			return null;
		}

		/// <summary>
		/// Looks up a daily intake in one of two eleven-entry tables. The index is the truncated
		/// weight / 10 minus 4, clamped to 0..10: 72.5 kg gives 7 - 4 = 3, so 1400 for "female" and
		/// 1750 otherwise; 35 kg clamps to 0 and 150 kg to 10. Any gender other than "female",
		/// including null, uses the second table, and no user gives 2000.
		/// </summary>
		public int CalculateRecommendedCals ()
		{
			UserDetailsResponse.User user = UserSession.User;

			if (user == null) {
				return 2000;
			}

			var femaleWeightArray = new int[] {950, 1100, 1250, 1400, 1550, 1700, 1900, 2080, 2200, 2550, 2700};
			var maleWeightArray = new int[] {1250, 1400, 1550, 1750, 1900, 2050, 2200, 2400, 2550, 2700, 3050};

			int index = (int)(user.WeightKg / 10.0) - 4;
			if (index < 0) {
				index = 0;
			}
			if (index >= maleWeightArray.Length) {
				index = maleWeightArray.Length - 1;
			}

			if ("female".Equals(user.Gender)) {
				return femaleWeightArray [index];
			} else {
				return maleWeightArray [index];
			}
		}

		/// <summary>
		/// Sends every goal field with a null callback, so the outcome is not reported and a failed
		/// upload is not retried here.
		/// </summary>
		public void SendUserGoalsToWeb (DeviceGoals goals)
		{
			if (IsAuthenticated())
			{
				string accessToken = UserSession.AccessToken;
				var request = new UpdateUserGoalsRequest(
								  accessToken,
								  goals.Steps,
								  goals.Meters,
								  goals.CaloriesBurned,
								  goals.CaloriesConsumed,
								  goals.NetCalories,
								  goals.SleepMinutes);
				request.Execute(null);
			}
		}

		/// <summary>
		/// Stores goals locally, uploads them, and copies steps, calories burned, calories consumed
		/// and metres onto the band setting before pushing it; the sleep goal is not copied to the
		/// setting. Null or empty goals are ignored. Any exception is logged through Logger and
		/// GAUtil and swallowed, so callers see no failure.
		/// </summary>
		public void SaveDeviceGoals (DeviceGoals goals)
		{
			try {
				if (goals == null || goals.IsEmpty()) {
					return;
				}
				FitnessBandDataManager.SaveDeviceGoals(goals);
				SendUserGoalsToWeb(goals);
				FitnessBandSetting setting = GetFitnessBandSetting();
				if (setting != null) {
					setting.GoalStep = goals.Steps;
					setting.GoalCaloriesBurned = goals.CaloriesBurned;
					setting.GoalCaloriesConsumed = goals.CaloriesConsumed;
					setting.GoalDistanceMeters = goals.Meters;
					SetFitnessBandWatchSetting(setting);
				}

			} catch (Exception exc) {
				Logger.L("SyncingLayer", "LOG CRASH - SaveDeviceGoals BusinessLayer crash; exc: " + exc.ToString());
				GAUtil.LogCrash("SaveDeviceGoals", "LOG CRASH - SaveDeviceGoals BusinessLayer crash; exc: " + exc.ToString());
			}
		}
		
		/// <summary>
		/// Sums today's local-day calorie intake items for the band display and, as a side effect,
		/// marks every item synced to the device and saves it. Deleted items are saved with zero
		/// calories and undeleted, so items of 300 and a deleted 200 return 300.
		/// </summary>
		public int GetCaloriesConsumedForDeviceDisplay ()
		{
			Logger.L ("ItemsSentToBand", "CALORIES CONSUMED ITEMS SENT TO BAND");
			DateTime now = DateTime.Now;
			IList<CalorieConsumedItem> calsConsumedItems = FitnessBandDataManager.GetCalorieConsumedItems (UserSession.UserId, DateTimeUtils.BeginningOfDayLocal (now), DateTimeUtils.EndOfDayLocal (now));
			int sumCalsIn = 0;
			
			foreach (CalorieConsumedItem cItem in calsConsumedItems) {
				if (cItem.Deleted) {
					cItem.Calories = 0;
				}
				Logger.L ("ItemsSentToBand", string.Format ("CaloriesConsumed: {0} Time: {1}", cItem.Calories, cItem.Time));
				sumCalsIn += cItem.Calories;

				cItem.Deleted = false;
				cItem.SyncedToDevice = true;
				FitnessBandDataManager.SaveCalorieConsumedItem (cItem, true);
			}
			return sumCalsIn;
		}

        /// <summary>
        /// Sums today's burned-calorie items for the band and marks each one synced to the device,
        /// saving it. It also nets the calories not yet on the band against the deleted ones; when
        /// shouldSetWebDiffValue is set and that net is non-zero, it is added to the WebDiffValue
        /// of the item for the current hour, creating that item if needed.
        /// </summary>
        public int GetCaloriesBurnedForDeviceDisplay (bool shouldSetWebDiffValue)
		{
			Logger.L ("ItemsSentToBand", "CALORIES BURNED ITEMS SENT TO BAND");
			DateTime now = DateTime.Now;
			int beginningOfDay = DateTimeUtils.BeginningOfDayLocal (now);
			int endOfDay = DateTimeUtils.EndOfDayLocal (now);
			IList<CalorieBurnedItem> calsBurnedItems = FitnessBandDataManager.GetCalorieBurnedItems (UserSession.UserId, beginningOfDay, endOfDay);
			int sumCalsOut = 0;
            int sumCalsBeingDeleted = 0;
            CalorieBurnedItem currentHourItem = null;

			foreach (CalorieBurnedItem cItem in calsBurnedItems) {
                // if cItem isn't already synced to the band, lets add the calories to be deleted from our web diff value
                if (!cItem.SyncedToDevice)
                {
                    sumCalsBeingDeleted += cItem.Calories;
                }
                
                // A deleted item subtracts its original calories, so one both unsynced and deleted
                // nets zero. Example: unsynced 120, synced but deleted 50, unsynced and deleted 30
                // give 120 - 50 + 30 - 30 = 70.
                if (cItem.Deleted) {
                    // The matching workout is found by the item's original calories, so this runs
                    // before the calories are zeroed.
                    FitnessBandDataManager.DeleteWorkoutByTimeAndCalories(UserSession.UserId, cItem.StartTime, cItem.EndTime, cItem.Calories);
                    sumCalsBeingDeleted -= cItem.Calories;
					cItem.Calories = 0;

				}
				Logger.L ("ItemsSentToBand", string.Format ("CaloriesBurned: {0} StartTime: {1} EndTime: {2}", cItem.Calories, cItem.StartTime, cItem.EndTime));
				sumCalsOut += cItem.Calories;
				
				cItem.Deleted = false;
				cItem.SyncedToDevice = true;

				// Items with a RelatedId are saved through the id-aware call; only the others can
				// become the current-hour item.
				if (cItem.RelatedId != null) {
					FitnessBandDataManager.SaveCalorieBurnedItemWithId (cItem, true);
				} else {
					FitnessBandDataManager.SaveCalorieBurnedItem (cItem, true);

                    // if the item is a single hour item in the current hour
                    // store it and rewrite it at the end with the web diff value
                    if (cItem.StartTime % 3600 == 0 && cItem.EndTime == cItem.StartTime + 3600
						&& cItem.StartTime < DateTimeUtils.UnixTimeNow() && cItem.EndTime > DateTimeUtils.UnixTimeNow())
					{
						currentHourItem = cItem;
					}
				}
			}

            if (shouldSetWebDiffValue && sumCalsBeingDeleted != 0) {
				if (currentHourItem == null)
                {
                    // if the item is still null, lets just create it with minimal values
                    currentHourItem = new CalorieBurnedItem();
                    // The new item starts at local midnight plus the current hour, carries zero
                    // calories and is marked synced to both device and web.
                    currentHourItem.UserId = UserSession.UserId;
                    currentHourItem.SyncedToDevice = true;
                    currentHourItem.SyncedToWeb = true;
                    currentHourItem.StartTime = beginningOfDay + DateTime.Now.Hour * DateTimeUtils.SECONDS_PER_HOUR;
                    currentHourItem.EndTime = currentHourItem.StartTime + DateTimeUtils.SECONDS_PER_HOUR;
                    Logger.L("FitnessBandSyncer", "Creating CalorieBurnedItem for current hour to set web diff");
                }
				
                Logger.L("FitnessBandSyncer", "WebDiffValue cals burned");
                int originalWebDiff = currentHourItem.WebDiffValue;
                // The net is added to any existing WebDiffValue, so repeated calls accumulate; an
                // item found in the loop is saved a second time with the new value.
                currentHourItem.WebDiffValue = sumCalsBeingDeleted + currentHourItem.WebDiffValue;
                if (originalWebDiff != currentHourItem.WebDiffValue) {
					Logger.L("UpdateItemDetails", string.Format("WebDiffValue cals burned changed orig:{0} current:{1}", 
						originalWebDiff, 
						currentHourItem.WebDiffValue));
				}

                FitnessBandDataManager.SaveCalorieBurnedItem(currentHourItem, true);
			}

			return sumCalsOut;
		}

        /// <summary>
        /// Same pass as GetCaloriesBurnedForDeviceDisplay for today's distance items, netting
        /// metres into the current hour's WebDiffValue; deleted items only lose their metres, with
        /// no workout removal.
        /// </summary>
        public int GetDistanceMetersForDeviceDisplay (bool shouldSetWebDiffValue)
		{
			Logger.L ("ItemsSentToBand", "DISTANCE ITEMS SENT TO BAND");
			DateTime now = DateTime.Now;
			int beginningOfDay = DateTimeUtils.BeginningOfDayLocal (now);
			int endOfDay = DateTimeUtils.EndOfDayLocal (now);
			IList<DistanceItem> distanceItems = FitnessBandDataManager.GetDistanceItems (UserSession.UserId, beginningOfDay, endOfDay);
			int sumMeters = 0;
            int sumDistanceBeingDeleted = 0;
            DistanceItem currentHourItem = null;
			
			foreach (DistanceItem distItem in distanceItems)
            {
                if (!distItem.SyncedToDevice)
                {
                    sumDistanceBeingDeleted += distItem.Meters;
                }
                // A deleted item takes back its metres here, so one both unsynced and deleted adds
                // nothing to the net.
                if (distItem.Deleted) {
                    sumDistanceBeingDeleted -= distItem.Meters;
                    distItem.Meters = 0;
				}
				Logger.L ("ItemsSentToBand", string.Format ("Distance: {0} StartTime: {1} EndTime: {2}", distItem.Meters, distItem.StartTime, distItem.EndTime));
				sumMeters += distItem.Meters;
				
				distItem.Deleted = false;
				distItem.SyncedToDevice = true;

				if (distItem.RelatedId != null) {
					FitnessBandDataManager.SaveDistanceItemWithId (distItem, true);
				} else {
					FitnessBandDataManager.SaveDistanceItem (distItem, true);

                    // Same current-hour test as for burned calories: an hour-aligned one-hour item
                    // spanning now.
                    if (distItem.StartTime % 3600 == 0 && distItem.EndTime == distItem.StartTime + 3600
                        && distItem.StartTime < DateTimeUtils.UnixTimeNow() && distItem.EndTime > DateTimeUtils.UnixTimeNow())
					{
                        currentHourItem = distItem;
					}
				}
			}

            if (shouldSetWebDiffValue && sumDistanceBeingDeleted != 0)
            {
                if (currentHourItem == null)
                {
                    // if the item is still null, lets just create it with minimal values
                    currentHourItem = new DistanceItem();
                    currentHourItem.UserId = UserSession.UserId;
                    currentHourItem.SyncedToDevice = true;
                    currentHourItem.SyncedToWeb = true;
                    currentHourItem.StartTime = beginningOfDay + DateTime.Now.Hour * DateTimeUtils.SECONDS_PER_HOUR;
                    currentHourItem.EndTime = currentHourItem.StartTime + DateTimeUtils.SECONDS_PER_HOUR;
                    Logger.L("FitnessBandSyncer", "Creating CalorieBurnedItem for current hour to set web diff");
                }
				
                Logger.L("FitnessBandSyncer", "WebDiffValue meters");
                int originalWebDiff = currentHourItem.WebDiffValue;
                currentHourItem.WebDiffValue = sumDistanceBeingDeleted + currentHourItem.WebDiffValue;
                if (originalWebDiff != currentHourItem.WebDiffValue) {
					Logger.L("UpdateItemDetails", string.Format("WebDiffValue meters changed orig:{0} current:{1}", 
						originalWebDiff,
						currentHourItem.WebDiffValue));
				}

                FitnessBandDataManager.SaveDistanceItem(currentHourItem, true);
            }
			return sumMeters;
		}

        /// <summary>
        /// Same pass for today's step items: returns the day's step total for the band after
        /// zeroing deleted items, and nets unsynced minus deleted steps into the current hour's
        /// WebDiffValue when asked.
        /// </summary>
        public int GetStepsForDeviceDisplay(bool shouldSetWebDiffValue)
		{
			Logger.L ("ItemsSentToBand", "STEP ITEMS SENT TO BAND");
			DateTime now = DateTime.Now;
			int beginningOfDay = DateTimeUtils.BeginningOfDayLocal (now);
			int endOfDay = DateTimeUtils.EndOfDayLocal (now);
			IList<StepItem> stepItems = FitnessBandDataManager.GetStepItems (UserSession.UserId, beginningOfDay, endOfDay);
			int sumSteps = 0;
            int sumStepsBeingDeleted = 0;
            StepItem currentHourItem = null;
			
			foreach (StepItem stepItem in stepItems)
            {
                if (!stepItem.SyncedToDevice)
                {
                    sumStepsBeingDeleted += stepItem.Steps;
                }
                if (stepItem.Deleted) {
                    sumStepsBeingDeleted -= stepItem.Steps;
                    stepItem.Steps = 0;
				}
				Logger.L ("ItemsSentToBand", string.Format ("Steps: {0} StartTime: {1} EndTime: {2}", stepItem.Steps, stepItem.StartTime, stepItem.EndTime));
				sumSteps += stepItem.Steps;
				
				stepItem.Deleted = false;
				stepItem.SyncedToDevice = true;

				if (stepItem.RelatedId != null) {
					FitnessBandDataManager.SaveStepItemWithId (stepItem, true);
				} else {
					FitnessBandDataManager.SaveStepItem (stepItem, true);

                    if (stepItem.StartTime % 3600 == 0 && stepItem.EndTime == stepItem.StartTime + 3600
                         && stepItem.StartTime < DateTimeUtils.UnixTimeNow() && stepItem.EndTime > DateTimeUtils.UnixTimeNow())
					{
                        currentHourItem = stepItem;
					}
				}
			}

            if (shouldSetWebDiffValue && sumStepsBeingDeleted != 0)
            {
                if (currentHourItem == null)
                {
                    // if the item is still null, lets just create it with minimal values
                    currentHourItem = new StepItem();
                    currentHourItem.UserId = UserSession.UserId;
                    currentHourItem.SyncedToDevice = true;
                    currentHourItem.SyncedToWeb = true;
                    currentHourItem.StartTime = beginningOfDay + DateTime.Now.Hour * DateTimeUtils.SECONDS_PER_HOUR;
                    currentHourItem.EndTime = currentHourItem.StartTime + DateTimeUtils.SECONDS_PER_HOUR;
                    Logger.L("FitnessBandSyncer", "Creating CalorieBurnedItem for current hour to set web diff");
                }

                Logger.L("FitnessBandSyncer", "WebDiffValue steps");
                int originalWebDiff = currentHourItem.WebDiffValue;
                // Example: 500 unsynced steps and a deleted, already synced item of 200 add 300 to
                // the existing WebDiffValue.
                currentHourItem.WebDiffValue = sumStepsBeingDeleted + currentHourItem.WebDiffValue;
                if (originalWebDiff != currentHourItem.WebDiffValue) {
					Logger.L("UpdateItemDetails", string.Format("WebDiffValue steps changed orig:{0} current:{1}", 
						originalWebDiff,
						currentHourItem.WebDiffValue));
				}

                FitnessBandDataManager.SaveStepItem(currentHourItem, true);
            }
			return sumSteps;
		}

		/// <summary>
		/// Records a GAUtil event and a connection log entry with the current device name and
		/// identifier.
		/// </summary>
		public void LogDeviceConnected (object message)
		{
			GAUtil.LogEvent("BLE_DEVICE_CONNECTED");
			string deviceName = FitnessBandConnection.ConnectedDeviceName ();
			string deviceIdentifier = FitnessBandConnection.ConnectedDeviceIdentifier ();
			FitnessBandDataManager.LogDeviceConnection (deviceName, deviceIdentifier);
		}

		/// <summary>
		/// Returns null, not an empty list, without a valid signed-in user.
		/// </summary>
		public IList<ActiveTimeItem> GetActiveTimeItems ()
		{
			if (IsAuthenticated() && UserIdIsValid()) {
				return FitnessBandDataManager.GetActiveTimeItems (UserSession.UserId);
			}

			return null;
		}

		/// <summary>
		/// Saves a day of band data for the signed-in user when it is valid, or regardless of
		/// validity when skipHourlies is set. By default the save runs on a new thread, and a task
		/// completed after the save is added to the service's AsynDailyDataSavingTasks so others
		/// can wait for pending saves; saveOnSameThread saves inline instead.
		/// </summary>
		public void DailyDataReceived(DailyData dailyData, bool saveOnSameThread = false, bool skipHourlies = false)
		{
			Logger.L("Bluetooth", string.Format("DailyDataReceived: year:{0} month:{1} day:{2}", dailyData.Year, dailyData.Month, dailyData.Day));
			if (IsAuthenticated())
			{
				if (skipHourlies || dailyData.IsValid)
				{
					if (UserIdIsValid())
					{
						Logger.L("Bluetooth", string.Format("DailyDataReceived IsAuthenticated: year:{0} month:{1} day:{2}", dailyData.Year, dailyData.Month, dailyData.Day));
						if (saveOnSameThread) 
						{
							FitnessBandDataManager.SaveDailyData(dailyData, UserSession.UserId, skipHourlies);
						}
						else 
						{
                            // Casts the connection to FitnessBandService, the type the constructor
                            // assigns; the task is registered before the thread starts, so it is
                            // listed before the save can finish.
                            var service = (FitnessBandConnection as FitnessBandService);
                            var tcs = new TaskCompletionSource<bool>();
                            service.AsynDailyDataSavingTasks.Add(tcs.Task);

							var thread = new Thread(delegate() {
								// UserSession.UserId is read when the thread runs, not when the
								// data arrived.
								FitnessBandDataManager.SaveDailyData(dailyData, UserSession.UserId, skipHourlies);
                                tcs.TrySetResult(true);
							});
                            thread.Start();
						}
					}
				}
			}
		}

        /// <summary>
        /// Pushes a text to the band unless the band setting says not to show messages; messageType
        /// defaults to 101. Reading the setting can save one to the database when none is stored.
        /// </summary>
        public void PushMessageToFitnessBand(string message, int messageType = 101)
        {
            FitnessBandSetting setting = GetFitnessBandSetting();
            if (!setting.DontShowMessagesOnDevice)
            {
                // Something's wrong with the word "workout" in our messages, but it only affects young devices.
                // Send a word that's shorter to those ones.
                if (message == "You have a new workout waiting for you on vendor.example." && (FitnessBandConnection as FitnessBandService).ConnectedDeviceType == BleConnectionManager.BleDeviceType.YOUNG_DEVICE) {
                    message = "You have a new workout waiting.";
                }
                GAUtil.LogMessageSentToTheBand();
                Logger.L("SyncingLayer", "Pushing message to device: " + message);
                FitnessBandConnection.PushMessageToDevice(message, messageType);
            }
        }

        /// <summary>
        /// Sends call or text alerts when either the calls or the texts preference is on; unlike
        /// PushMessageToFitnessBand, DontShowMessagesOnDevice is not consulted.
        /// </summary>
        public void PushCallsOrTextsToFitnessBand(string message, int messageType = 101)
        {
            FitnessBandSetting setting = GetFitnessBandSetting();
            if (UserPrefs.GetBool(PrefConsts.CALLS_ON_DEVICE) || UserPrefs.GetBool(PrefConsts.TEXTS_ON_DEVICE))
            {
                GAUtil.LogMessageSentToTheBand();
                Logger.L("SyncingLayer", "Pushing message to device: " + message);
                FitnessBandConnection.PushMessageToDevice(message, messageType);
            }
        }

		public void RemoveFitnessBandDataCallbacks ()
		{
			FitnessBandConnection.RemoveRequestCallbacks();
		}

		/// <summary>
		/// This and the three ShouldSet checks below tell whether the band needs new totals: true
		/// when any item of that kind for the user is unsynced to the device or deleted. Each
		/// returns false without a signed-in user record and user id, and logs the counts that are
		/// non-zero.
		/// </summary>
		public bool ShouldSetCaloriesConsumedOnDevice ()
		{
           
			if (!IsAuthenticated () || UserSession.User == null || String.IsNullOrEmpty(UserSession.UserId))
            {
				return false;
			}
			string userId = UserSession.UserId;
			var calsConsumedItems = FitnessBandDataManager.GetCalorieConsumedItemsUnsyncedToDevice (userId);
			var calsConsumedItemsDeleted = FitnessBandDataManager.GetCalorieConsumedItemsDeleted (userId);
			if (calsConsumedItems.Count > 0) {
				Logger.L ("FitnessBandSyncer", "set to device calsConsumedItems.Count > 0");
			}
			if (calsConsumedItemsDeleted.Count > 0) {
				Logger.L ("FitnessBandSyncer", "set to device calsConsumedItemsDeleted.Count > 0");
			}
			return calsConsumedItems.Count > 0 || calsConsumedItemsDeleted.Count > 0;
		}

		public bool ShouldSetCaloriesBurnedOnDevice ()
		{
			if (!IsAuthenticated () || UserSession.User == null || String.IsNullOrEmpty(UserSession.UserId))
            { 	
				return false;
			}
			string userId = UserSession.UserId;
			var calsBurnedItems = FitnessBandDataManager.GetCalorieBurnedItemsUnsyncedToDevice (userId);
			var calsBunnedItemsDeleted = FitnessBandDataManager.GetCalorieBurnedItemsDeleted (userId);
			if (calsBurnedItems.Count > 0) {
				Logger.L ("FitnessBandSyncer", "set to device calsBurnedItems.Count > 0");
			}
			if (calsBunnedItemsDeleted.Count > 0) {
				Logger.L ("FitnessBandSyncer", "set to device calsBurnedItemsDeleted.Count > 0");
			}
			return calsBurnedItems.Count > 0 || calsBunnedItemsDeleted.Count > 0;
		}

		public bool ShouldSetDistanceMetersOnDevice ()
		{
			if (!IsAuthenticated () || UserSession.User == null || String.IsNullOrEmpty(UserSession.UserId))
            {
				return false;
			}
			string userId = UserSession.UserId;
			var distanceItems = FitnessBandDataManager.GetDistanceItemsUnsyncedToDevice (userId);
			var distanceItemsDeleted = FitnessBandDataManager.GetDistanceItemsDeleted (userId);
			if (distanceItems.Count > 0) {
				Logger.L ("FitnessBandSyncer", "set to device distanceItems.Count > 0");
			}
			if (distanceItemsDeleted.Count > 0) {
				Logger.L ("FitnessBandSyncer", "set to device distanceItemsDeleted.Count > 0");
			}
			return distanceItems.Count > 0 || distanceItemsDeleted.Count > 0;
		}

		public bool ShouldSetStepsOnDevice ()
		{
			if (!IsAuthenticated () || UserSession.User == null || String.IsNullOrEmpty(UserSession.UserId))
            {
				return false;
			}
			string userId = UserSession.UserId;
			var stepItems = FitnessBandDataManager.GetStepItemsUnsyncedToDevice (userId);
			var stepItemsDeleted = FitnessBandDataManager.GetStepItemsDeleted (userId);
			if (stepItems.Count > 0) {
				Logger.L ("FitnessBandSyncer", "set to device stepItems.Count > 0");
			}
			if (stepItemsDeleted.Count > 0) {
				Logger.L ("FitnessBandSyncer", "set to device stepItemsDeleted.Count > 0");
			}
			return stepItems.Count > 0 || stepItemsDeleted.Count > 0;
		}

		/// <summary>
		/// Wraps locally made notification fields in a model and saves it for the current user; the
		/// data manager's result is returned, or 0 without a valid user.
		/// </summary>
		public int CreateAndSaveNonWebNotification (string iconResource, string title, string msg, string timeStamp, bool hasBeenViewed, bool isSettings, bool isHelp)
		{
			NotificationListItemModel itemModel = new NotificationListItemModel (iconResource, title, msg, timeStamp, hasBeenViewed);
			itemModel.IsSettings = isSettings;
			itemModel.IsHelp = isHelp;
			return SaveNotification (itemModel);
		}

		/// <summary>
		/// Saves a web notification document for the current user and returns the stored model;
		/// null without a valid user, which RefreshNotifications treats as a signal to stop.
		/// </summary>
		public NotificationListItemModel SaveNotification (NotificationResponse.Docs doc)
		{
			if (UserIdIsValid()) {
				return FitnessBandDataManager.SaveNotification (UserSession.UserId, doc);
			}

			return null;
		}

		/// <summary>
		/// Stamps the current user id onto the model before saving; returns 0 without a valid user.
		/// </summary>
		public int SaveNotification (NotificationListItemModel itemModel)
		{
			if (UserIdIsValid()) {
				itemModel.UserId = UserSession.UserId;
				return FitnessBandDataManager.SaveNotification (itemModel);
			}

			return 0;
		}

		public int SaveMessage (MessagesItem itemModel)
		{
			if (UserIdIsValid()) {
				itemModel.UserId = UserSession.UserId;
				return FitnessBandDataManager.SaveMessage (itemModel);
			}
			
			return 0;
		}

		/// <summary>
		/// Gives an empty list without a valid user, while GetMessage below gives null in that
		/// case.
		/// </summary>
		public IEnumerable<MessagesItem> GetMessages()
		{
			if (UserIdIsValid()) {
				var items = FitnessBandDataManager.GetMessages(UserSession.UserId);
				return items;
			} else {
				return new List<MessagesItem>();
			}
		}

		public IEnumerable<MessagesItem> GetMessage (string discussionId)
		{
			if (UserIdIsValid()) {
				return FitnessBandDataManager.GetMessage (UserSession.UserId, discussionId);
			}
			return null;
		}

		public List<NotificationListItemModel> GetNotificationsNotDeleted ()
		{
			if (UserIdIsValid()) {
				return FitnessBandDataManager.GetNotificationsNotDeleted (UserSession.UserId);
			}
			return new List<NotificationListItemModel>();
		}

		public List<NotificationListItemModel> GetNotificationsNotFromWeb ()
		{
			if (UserIdIsValid()) {
				return FitnessBandDataManager.GetNotificationsNotFromWeb (UserSession.UserId);
			}
			return new List<NotificationListItemModel>();
		}

		/// <summary>
		/// Stricter than IsAuthenticated: also requires the user record and a non-empty user id.
		/// </summary>
		public bool UserIdIsValid ()
		{
			return IsAuthenticated() && UserSession.User != null && !String.IsNullOrEmpty (UserSession.UserId);
		}

		/// <summary>
		/// Mirrors one leaderboard type and category from a server response: each item is saved,
		/// then local items of that type and category whose user, type and category do not appear
		/// in the response are deleted. An empty list deletes all of them; null changes nothing.
		/// </summary>
		public void UpdateLocalLeaderboard (string recordType, string recordCategory, List<LeaderBoardItem> leaderBoardItems)
		{
			if(leaderBoardItems==null) { return; }
			
			leaderBoardItems.ForEach(i=>FitnessBandDataManager.SaveLeaderBoardItem(i));

			// ToList materialises the stale items before any deletion, so the query is not
			// enumerated while rows are removed.
			var itemsNotInResponse = GetLeaderBoardItems(recordType, recordCategory).Where(i=>!leaderBoardItems.Any(i2=> i.UserId==i2.UserId && i2.RecordType==i.RecordType && i2.RecordCategory==i.RecordCategory))
				.ToList();
			itemsNotInResponse.ForEach(i=>FitnessBandDataManager.DeleteLeaderBoardItem(i));
		}

		public List<LeaderBoardItem> GetLeaderBoardItems(string recordType = null, string recordCategory = null)
		{
			return FitnessBandDataManager.GetLeaderBoardItems (recordType, recordCategory);
		}

		/// <summary>
		/// Writes the access token into the caller's body before sending; when not signed in
		/// nothing is sent and the callback is never called.
		/// </summary>
		public void GetLeaderboardInformation (LeaderboardRequestBody body, Action<LeaderboardResponse> callback)
		{
			if (IsAuthenticated ()) {
				body.access_token = UserSession.AccessToken;
				var request = new LeaderboardRequest (body);
				request.ExecuteWithoutLock (callback);
			}
		}
		
		public List<FriendsItem> GetLocalFriends ()
		{
			return FitnessBandDataManager.GetFriends ();
		}
		
		/// <summary>
		/// Same mirroring as UpdateLocalLeaderboard, keyed on UserId alone over all stored friends:
		/// friends absent from the response are deleted.
		/// </summary>
		public void UpdateLocalFriends (List<FriendsItem> friendItems)
		{
			if (friendItems == null) {
				return;
			}

			friendItems.ForEach (i => FitnessBandDataManager.SaveFriend (i));
			
			var itemsNotInResponse = GetLocalFriends ().Where (i => 
				!friendItems.Any (i2 => i2.UserId == i.UserId)
				).
				ToList ();
			itemsNotInResponse.ForEach(i=>FitnessBandDataManager.DeleteFriend(i));
		}

        public List<SimpleMessageItem> GetLocalSimpleMessageItems(string conversationId)
		{
            return FitnessBandDataManager.GetSimpleMessageItems(conversationId);
		}

        public int SaveSimpleMessageItem(SimpleMessageItem item)
		{
            return FitnessBandDataManager.SaveSimpleMessageItem(item);
		}

		/// <summary>
		/// Chooses how far back a web pull starts. For today it goes back two days, or to a day
		/// before the latest WebSyncLog if that is older, or to a fixed early UTC date when no log
		/// exists. For another day it starts 12 hours before that day's local midnight.
		/// </summary>
		private DateTime GetWebSyncDate (DateTime dateToSync)
		{
			DateTime webSyncDate;
			if (DateTimeUtils.IsSameDate (dateToSync, DateTime.Now)) {
				webSyncDate = DateTime.Now.AddDays (-2);
				
				WebSyncLog log = FitnessBandDataManager.GetLatestWebSyncLog (UserSession.UserId);
				if (log != null) {
					DateTime latestSyncDate = DateTimeUtils.UnixTimeToDateTime (log.SyncTime).ToLocalTime ();
					// Example: a latest log five days ago gives six days ago; a latest log
					// yesterday keeps two days ago.
					if (latestSyncDate < webSyncDate) {
						webSyncDate = latestSyncDate.AddDays (-1);
					}
				}
				else {
					webSyncDate = new DateTime (2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				}
			}
			else {
				webSyncDate = new DateTime (dateToSync.Year, dateToSync.Month, dateToSync.Day, 0, 0, 0, 0, DateTimeKind.Local);
				// AddDays(-.5) moves back 12 hours, to noon of the previous day.
				webSyncDate = webSyncDate.AddDays(-.5);
			}
			return webSyncDate;
		}

		public void SyncDeviceData ()
		{
			SyncDeviceData(DateTime.Now, SyncTimeFrame.SINCE_DAY);
		}

		/// <summary>
		/// Runs a web-only sync starting from GetWebSyncDate for today, when SyncStateManager
		/// allows another sync. The callback runs after FinishSyncingWeb, also when
		/// ShouldStartAWebSync declines, and announces chart updates with the start date attached
		/// to REFRESH_DATA_CACHE.
		/// </summary>
		public void StandaloneWebSync(bool skipCoreChecks = false)
		{
			DateTime webSyncDate = GetWebSyncDate(DateTime.Now);
			var timeFrame = SyncTimeFrame.SINCE_DAY;
			if (SyncStateManager.ShouldStartAnotherSync()) {
                Instance.SyncAllWeb(() => {
					MessageManager.SendMessage("STARTED_UPDATING_CHART_DATA");
					MessageManager.SendMessage("REFRESH_DATA_CACHE", webSyncDate);
				}, webSyncDate, timeFrame);
			}
		}

		/// <summary>
		/// Entry point for a sync. It ensures a user exists, then runs web-only in without-wearable
		/// mode, tries to connect when the band is absent, or cancels any running syncer and starts
		/// a full band sync. Being async void, it may return to the caller at the Bluetooth wait,
		/// and exceptions after that point do not reach the caller.
		/// </summary>
		public async void SyncDeviceData(DateTime start, SyncTimeFrame timeFrame = SyncTimeFrame.SINCE_DAY, bool forceWebSync = false)
		{
			if (UserSession.User == null)
			{
				Logger.L("SyncingLayer", "User was null, setting up user again.");
				
				// Retries once the model has set the user up, and only if a user now exists, so a
				// failed setup does not loop; the retry passes start and timeFrame but not
				// forceWebSync.
				syncAppModel.SetupUser(delegate(Type t) {
					if (UserSession.User != null) {
						SyncDeviceData(start, timeFrame);
					}
				});
				return;
			}

			DateTime dateToSyncFromWeb = GetWebSyncDate(start);
			Logger.L("FitnessBandService", string.Concat("App Version: ", AppUtil.GetVersion()));

			if (!hasCompletedSetup)
			{
				Logger.L("SyncingLayer", "SyncDeviceData - !hasCompletedSetup return");
				return;
			}
            
			Logger.L("SyncingLayer", "DEBUG SYNC - SyncDeviceData");
			
			if (CrossPrefs.getBool(WITHOUT_WEARABLE_PREF))
			{
				Logger.L("SyncingLayer", "SyncDeviceData -- WITHOUT WEARABLE");
				if (SyncStateManager.ShouldStartAnotherSync())
				{
					// In this mode the band is never contacted: the syncer only runs its web half,
					// and is created only when SyncStateManager allows another sync.
					syncer = new FitnessBandSyncer(FitnessBandConnection, this, dateToSyncFromWeb, timeFrame);
                    syncer.SyncWithWeb();
				}
				return;
			}
			
			if (!IsFitnessBandConnected())
			{
				Logger.L("SyncingLayer", "DEBUG SYNC - SyncDeviceData not fitnessbandconnected");

				// Wait for Bluetooth to be enabled.
				await FitnessBandConnection.WaitForBluetoothEnabledFor(30);

                // After the wait, at most one connection strategy is tried, in priority order:
                // recover from DFU mode unless the last device was "axis", reconnect a known
                // device without scanning, auto-connect, or scan when signed in.
                if (UserPrefs.GetBool (PrefConsts.DEVICE_IN_DFU_MODE) && FitnessBandConnection.GetLastDeviceType() != "axis") {
                    Logger.L ("SyncDeviceData - device is in dfu mode.", "SyncDeviceData");
                    FitnessBandConnection.HandleDeviceStuckInDfuMode ();
                } else if (FitnessBandConnection.TryConnectToKnownDeviceWithoutScanning ()) {
					Logger.L ("FitnessBandSyncer", "Found a known or connected device. Attempting to connect.");
				} else if (FitnessBandConnection.ShouldAutoConnect ()) {
					FitnessBandConnection.AutoConnect ();
				} else if (IsAuthenticated ()) {
					FitnessBandConnection.StartScan ();
				}
				// forceWebSync lets the web half run even though the band is not connected yet.
				if (forceWebSync && SyncStateManager.ShouldStartAnotherSync()) {
					syncer = new FitnessBandSyncer(FitnessBandConnection, this, dateToSyncFromWeb, timeFrame);
					syncer.SyncWithWeb();
				}
				return;
			}
			
			// This gate comes after the connection branch, so connecting is still attempted when
			// another sync is not allowed.
			if (!SyncStateManager.ShouldStartAnotherSync())
			{
				Logger.L("SyncingLayer", "DEBUG SYNC - Should NOT start another sync - returning.");
				return;
			}

			// A running syncer is cancelled and the web flag cleared before it is replaced, so two
			// band syncs do not run at once.
			if (syncer != null && syncer.isSyncing)
			{
				Logger.L("DEBUG SYNC - SyncDeviceData syncer != null && syncer.isSyncing", "SyncDeviceData");
				Logger.L("SyncingLayer", "SyncDeviceData -- Is Syncer null? -" + (syncer == null ? "yes" : "no") + "- syncer.isSyncing = " + (syncer.isSyncing ? "true" : "false"));
				isSyncingAllWeb = false;
				syncer.Cancel(null);
			}

			// When not signed in the method ends here, after any cancellation, without starting a
			// sync.
			if (IsAuthenticated())
			{
				Logger.L("SyncingLayer", "DEBUG SYNC - SyncDeviceData IsAuthenticated");
				MessageManager.SendMessage("STARTED_SYNC_WITH_CONNECTED_DEVICE");
				syncer = new FitnessBandSyncer(FitnessBandConnection, this, dateToSyncFromWeb, timeFrame);
				syncer.Sync();
			}
		}

		/// <summary>
		/// Returns TrackUtils.CanOpenTrack, sending ShowCoreInstalledDialog on the way when
		/// DialogShown is false and a device type is stored. DialogShown is not changed here.
		/// </summary>
		protected bool CheckForTrackInstall() {
            if (TrackUtils.CanOpenTrack()) {
                if (!DialogShown && !String.IsNullOrEmpty(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE))) {
                    MessageManager.SendMessage(ShowCoreInstalledDialog); 
                }

                return true;
            }

            return false;
		}

		/// <summary>
		/// Returns true when the stored device type is "axis", sending HandleAxisConnected unless
		/// DialogShown is set.
		/// </summary>
		protected bool CheckForAxisConnected()
		{
			if ("axis".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
			{
				if (!DialogShown)
				{
					MessageManager.SendMessage(HandleAxisConnected);
				}

				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Reconciles the band's calorie intake total with the sum of items already synced to the
		/// device. A higher band total is saved as one new band item for the difference; a lower
		/// total, for "axis" only, is taken off band items newest first and the syncer is told to
		/// write values back. Example: band 1500, stored 1800, band items newest 200 then 250: the
		/// 200 goes to 0 and the 250 to 150.
		/// </summary>
		public void SaveCurrentCaloriesIn (int currentCaloriesIn)
		{
            if (UserSession.User == null || string.IsNullOrEmpty(UserSession.UserId))
            { 
                return;
            }

			string userId = UserSession.UserId;
			List<CalorieConsumedItem> syncedItems = FitnessBandDataManager.GetCalorieConsumedItemsSyncedToDevice (userId);
			int sumCalsInOnDevice = 0;
			foreach (CalorieConsumedItem cItem in syncedItems) {
				sumCalsInOnDevice += cItem.Calories;
			}
			int diffval = currentCaloriesIn - sumCalsInOnDevice;
			Logger.L ("SyncingLayer", string.Format ("SaveCurrentCaloriesIn - sumCalsInOnDevice: {0}, diffval: {1}", sumCalsInOnDevice, diffval));

			//if the density array has a larger sum than the existing array. Insert/Update with the sum of the values into calconsumed table.
			if (diffval > 0) {
				Logger.L ("SyncingLayer", "SaveCurrentCaloriesIn - cals in on device was greater than what we have in the database. Creating a new item.");
				CalorieConsumedItem cItem = new CalorieConsumedItem ();
				cItem.Time = DateTimeUtils.UnixTimeNow ();
				cItem.Calories = diffval;
				cItem.UserId = userId;
				cItem.SyncedToWeb = false;
				cItem.SyncedToDevice = true;
				cItem.FromBand = true;
				FitnessBandDataManager.SaveCalorieConsumedItem (cItem);
			}
			
			//if the density array has a smaller sum than the existing array. 
			//Loop through the database and insert/update with the db changed values. Save the items to the db.
			if (diffval < 0 && "axis".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE))) {
				Logger.L ("SyncingLayer", "SaveCurrentCaloriesIn - cals in on device was less than what we have in the database. Deleting cals from cals consumed items from band.");
				// This path uses syncer, so a FitnessBandSyncer must have been created by an
				// earlier sync.
				syncer.shouldSetValuesBackToDevice = true;
				int remainingCals = -diffval;
				// Only FromBand items are reduced; if they hold less than the shortfall, the
				// remainder is dropped. Each reduced item is marked unsynced both ways so the new
				// value goes to the band and the web.
				IOrderedEnumerable<CalorieConsumedItem> descendingByTime = syncedItems.Where (x => x.FromBand).OrderByDescending (x => x.Time);				
				
				foreach (CalorieConsumedItem item in descendingByTime) {
					// Math.Min keeps an item from going below zero: with 100 remaining and an item
					// of 250, 100 is removed and the loop ends.
					int amount = Math.Min(remainingCals, item.Calories);
					item.Calories -= amount;
					item.SyncedToWeb = false;
					item.SyncedToDevice = false;
					FitnessBandDataManager.SaveCalorieConsumedItem (item);
					remainingCals -= amount;
					if (remainingCals <= 0) {
						break;
					}
				}
			}
		}

        /// <summary>
        /// Runs the web half of a sync: pull daily activities, push unsynced local items, then
        /// workouts and goals, and finally FinishSyncingWeb, which calls the callback. If
        /// SyncStateManager refuses a web sync, it finishes at once, which still records the sync
        /// time and sends FINISHED_WEB_SYNC.
        /// </summary>
        public void SyncAllWeb(Action callback, DateTime dateToSyncFromWeb, SyncTimeFrame timeFrame = SyncTimeFrame.SINCE_DAY)
        {
			if (!SyncStateManager.ShouldStartAWebSync()) {
				FinishSyncingWeb(callback);
				return;
			}

			isSyncingAllWeb = true;
			lastIsSyncingAllWeb = DateTime.Now;

			SyncDataFromWeb(
				(DailyActivitiesResponse fromResp) => {   // SyncDataFromWeb callback
					if (fromResp == null)
					{
                        // invalid response, just finish
						isSyncingAllWeb = false;
						FinishSyncingWeb(callback);
					}
					else
					{
						// Any non-null pull response leads to the push; its content is not
						// inspected.
						SyncDataToWeb(
								delegate(FenrevioResponse toResp) {
							SyncDataToWebCallback(callback);
						});
					}
				}, dateToSyncFromWeb, timeFrame);
        }

		/// <summary>
		/// SyncWorkoutsWithWeb starts its own background work and is not waited for. If
		/// newGoalsAction is set, finishing happens in the continuation it receives.
		/// </summary>
		private void SyncDataToWebCallback(Action callback = null) {
			SyncWorkoutsWithWeb();

			if (newGoalsAction == null) {
				isSyncingAllWeb = false;
				FinishSyncingWeb(callback);
			}
			else {
				newGoalsAction(delegate{
						isSyncingAllWeb = false;
						FinishSyncingWeb(callback);
				});
			}
		}

		/// <summary>
		/// Stores the daily resting rate from a non-null response and backfills burned calories
		/// when no device type is stored and TrackUtils.CanOpenTrack is false; the push to the web
		/// runs whether or not the response was null.
		/// </summary>
		private void UserRestingMetabolicRateRequestCallback(UserRestingMetabolicRateResponse response, Action callback = null) {
            // check resting metabolic rate response
            if (response != null) {
                totalDayRestingMetabolicRate = response.daily_resting_metabolic_rate;

                if (String.IsNullOrEmpty(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)) && !TrackUtils.CanOpenTrack()) {
                    Logger.L("SyncingLayer", "Running Web Backfill Logic");
                    BackfillNonBandRestingMetabolicRate();
                }
            }

            SyncDataToWeb(delegate(FenrevioResponse toResp) { 
                SyncDataToWebCallback(callback); 
            });
		}
		
        /// <summary>
        /// Chooses the first day to backfill: normally the later of six days ago and the last web
        /// sync date, through today; with no recorded web sync and no burned items today, only
        /// today. Example: a last sync two days ago backfills three days including today.
        /// </summary>
        private void BackfillNonBandRestingMetabolicRate() {
            DateTime startDate = DateTime.Now.Date.AddDays(-6);

            // check if we synced data from web today
            DateTime lastSyncDate = GetLastWebSyncDate();

            // default(DateTime) is GetLastWebSyncDate's value for never synced.
            if(lastSyncDate.Equals(default(DateTime))
                && Instance.FitnessBandDataManager.GetCalorieBurnedItemsCount(Instance.UserSession.UserId, DateTime.Now.Date) == 0)
            {
                Logger.L("SyncingLayer", "Only Backfilling For Today");
                startDate = DateTime.Now.Date;
            }
            else
            {
                if(lastSyncDate > startDate)
                {
                    startDate = lastSyncDate.Date;
                }

                Logger.L("SyncingLayer", string.Format("Backfilling {0}", ((DateTime.Now.Date - startDate).Days == 0 ? "Today" : (DateTime.Now.Date - startDate).Days + " Days")));
            }

            BackfillCaloriesWithWebValue(startDate);
        }

        /// <summary>
        /// Raises low hourly burned-calorie items to the web resting rate for every day from the
        /// given date through today. The hourly rate is the daily rate / 24 rounded, so 1800 gives
        /// 75. Items at or above the rate minus 5 are kept; lower ones become the rate, prorated
        /// for the current hour.
        /// </summary>
        private void BackfillCaloriesWithWebValue(DateTime dateToBackfillTo) {
            int hourlyRestingMetabolicRate = Convert.ToInt32(Math.Round(totalDayRestingMetabolicRate / 24.0));

            for (; dateToBackfillTo.Date <= DateTime.Now.Date; dateToBackfillTo = dateToBackfillTo.AddDays(1))
            {
                Logger.L("SyncingLayer", string.Format("Backfilling Non Band RMR for {0}...", dateToBackfillTo.ToString("MM/dd/yyyy")));

                // Checked for each day; if the user disappears mid-run, the remaining days are
                // skipped.
                if (Instance.UserSession.User == null) {
                    Logger.L("SyncingLayer", "User is null, can't backfill.");
                    return;
                }

                // get a list of the hourly items for the current date.
                var items = GetHourlyCalorieBurnedItemsForDate(dateToBackfillTo);

                // find all the current hourly calorie items that are 
                // 5 calories under the web resting metabolic rate
                foreach (var item in items.Where(x => x.Calories < hourlyRestingMetabolicRate - RestingMetabolicRateThreshold))
                {
                    int rmrHourlyValue = hourlyRestingMetabolicRate;

                    // calculate hourly value for current hour
                    if (item.IsCurrentHour) {
                        // The current hour is prorated by minutes elapsed: a rate of 75 at minute
                        // 20 gives round(75 / 60 * 20) = 25.
                        rmrHourlyValue = Convert.ToInt32(Math.Round((rmrHourlyValue / 60.0) * DateTime.Now.Minute));
                    }

                    // set the calories from the anchor to the hourly calories
                    Logger.L("SyncingLayer", string.Format("Modifying Hour {0}: Web RMR: {1}, previous value: {2}", 
                        DateTimeUtils.UnixTimeToDateTime(item.StartTime).ToLocalTime().Hour,
                        rmrHourlyValue,
                        item.Calories));

                    item.Calories = rmrHourlyValue;
                    // UpdateWeb true with SyncedToWeb false makes SyncDataToWeb send a past hour
                    // in its update body; a current-hour item, being unsynced, goes in the log
                    // body.
                    item.UpdateWeb = true;
                    item.SyncedToWeb = false;
                    item.IsWebRestingMetabolicRate = true;
					// Copies made for hours with no stored item have an empty UserId, so the user
					// id is set here before saving.
					item.UserId = UserSession.UserId;

                    // if this item was converted from a different item burn type to metabolic
                    // lets mark it as mixed values.  A mixed value type is when a item with a burn type 
                    // that is not metabolic is converted to a metabolic item (like if we get two
                    // hours worth of data from the band when it was off, one walking exercise, one resting)
                    if (!CalorieBurnedItem.TYPE_METABOLIC.Equals(item.BurnType)) {
                        item.HasMixedValues = true;
                    }

                    FitnessBandDataManager.SaveCalorieBurnedItem(item, true, isFromDevice: false);
                }
            }
		}

        /// <summary>
        /// Builds one working copy per hour from local midnight of the date: 24 for a past day, and
        /// hours 0 through the current one for today, so at 14:05 there are 15. A stored item is
        /// copied field by field; an hour without one gets a zero-calorie metabolic item. Nothing
        /// is saved here.
        /// </summary>
        private List<CalorieBurnedItem> GetHourlyCalorieBurnedItemsForDate(DateTime date) {
            List<CalorieBurnedItem> itemArray = new List<CalorieBurnedItem>();

            // get the unix time start of day for date
            int startOfDay = DateTimeUtils.BeginningOfDayLocal(date);

            bool isToday = date.Date.Equals(DateTime.Now.Date);

            // define how many hours to look at
            // if it is not today, get items up until 24 hours.
            // otherwise get up until the current hour
            int totalHours = isToday ? DateTime.Now.Hour + 1 : 24;

            for (int x = 0; x < totalHours; x++) {
                // get the start of the hour
                int hourTime = startOfDay + (x * DateTimeUtils.SECONDS_PER_HOUR);

                // get the end time for the hour
                int hourEndTime = hourTime + DateTimeUtils.SECONDS_PER_HOUR;

                // convert start time to date time for use in the get item method
                DateTime hourTimeDate = DateTimeUtils.UnixTimeToDateTime(hourTime);
                DateTime hourEndTimeDate = DateTimeUtils.UnixTimeToDateTime(hourEndTime);

                // get the existing hourly item or create a new one with specifications
                CalorieBurnedItem existingHourItem = Instance.FitnessBandDataManager.GetCalorieBurnedItem(Instance.UserSession.UserId, hourTimeDate, hourEndTimeDate);

                // if we already have an item for this hour, lets use it to not accidently overwrite any values
                // if not, lets create a new one 
                // copy over the item to erase any references and keep a record of what is in the database that
                // we don't want to write over
                var item = new CalorieBurnedItem
                {
                    UserId = existingHourItem == null ? String.Empty : existingHourItem.UserId,
                    SyncedToWeb = existingHourItem == null ? false : existingHourItem.SyncedToWeb,
                    SyncedFromWeb = existingHourItem == null ? false : existingHourItem.SyncedFromWeb,
                    SyncedToDevice = existingHourItem == null ? false : existingHourItem.SyncedToDevice,
                    SyncedFromDevice = existingHourItem == null ? false : existingHourItem.SyncedFromDevice,
                    HasMixedValues = existingHourItem == null ? false : existingHourItem.HasMixedValues,
                    UpdateWeb = existingHourItem == null ? true : existingHourItem.UpdateWeb,
                    IsCurrentHour = existingHourItem == null ? IsCurrentHour(date, x) : existingHourItem.IsCurrentHour,
                    BurnType = existingHourItem == null ? CalorieBurnedItem.TYPE_METABOLIC : existingHourItem.BurnType,
                    Calories = existingHourItem == null ? 0 : existingHourItem.Calories,
                    CaloriesMissingFromHourOnBand = existingHourItem == null ? 0 : existingHourItem.CaloriesMissingFromHourOnBand,
                    StartTime = existingHourItem == null ? hourTime : existingHourItem.StartTime,
                    EndTime = existingHourItem == null ? hourEndTime : existingHourItem.EndTime,
                    WebDiffValue = existingHourItem == null ? 0 : existingHourItem.WebDiffValue,
                    Deleted = existingHourItem == null ? false : existingHourItem.Deleted,
                    IsWebRestingMetabolicRate = existingHourItem == null ? false : existingHourItem.IsWebRestingMetabolicRate,
                    RelatedId = existingHourItem == null ? null : existingHourItem.RelatedId
                };

                // For a stored hour, IsCurrentHour comes from the stored flag rather than being
                // recomputed, so BackfillCaloriesWithWebValue prorates items flagged in the
                // database and new items for the hour now running.
                itemArray.Add(item);
            }

            return itemArray;
        }

        /// <summary>
        /// Compares the hour index from GetHourlyCalorieBurnedItemsForDate with the local clock
        /// hour, and only for today's date.
        /// </summary>
        private bool IsCurrentHour(DateTime date, int hour) {
            DateTime justDate = date.Date;

            return justDate.Equals(DateTime.Now.Date) && DateTime.Now.Hour.Equals(hour);
        }

		/// <summary>
		/// Converts the stored Unix seconds to local time; a stored 0 gives default(DateTime),
		/// meaning no web sync has been recorded.
		/// </summary>
		public DateTime GetLastWebSyncDate()
		{
			int rawLastSyncDate = UserPrefs.GetInt(LastWebSyncTime);
			if (rawLastSyncDate == 0) {
				return default(DateTime);
			}
			DateTime lastSyncDate = DateTimeUtils.UnixTimeToDateTime(rawLastSyncDate).ToLocalTime();
			return lastSyncDate;
		}

		/// <summary>
		/// Stores the given date as Unix seconds in an int preference.
		/// </summary>
		public void SetLastWebSyncDate(DateTime date)
		{
			Logger.L("FitnessBandSyncer", "Setting new last web sync time " + DateTime.Now.ToString("d"));
			int unixTimeAsInt = DateTimeUtils.DateTimeToUnixTime(date);
			UserPrefs.PutInt(LastWebSyncTime, unixTimeAsInt);
		}

		/// <summary>
		/// The sync time is recorded and FINISHED_WEB_SYNC sent before the callback runs, so the
		/// callback already sees the new last-sync time.
		/// </summary>
		private void FinishSyncingWeb(Action callback)
		{
			SetLastWebSyncDate(DateTime.Now);
			MessageManager.SendMessage("FINISHED_WEB_SYNC");
			Logger.L("SyncingLayer", "SENDING FINISHED_WEB_SYNC");
			if (callback != null) {
				callback();
			}
		}

		/// <summary>
		/// Stamps the current local time on the band setting and pushes it. The sleep-window check
		/// is done first here and again inside SetFitnessBandWatchSetting, which also re-stamps the
		/// time; false means the setting was not sent.
		/// </summary>
		public bool SyncDeviceTimeToPhoneTime()
		{
			FitnessBandSetting setting = GetFitnessBandSetting();
			if (setting != null && ShouldSendSettingsToBand(setting))
			{
				DateTime now = DateTime.Now;
				setting.YearSince2000 = now.Year - 2000;
				setting.Month = now.Month;
				setting.Day = now.Day;
				setting.Hour = now.Hour;
				setting.Minute = now.Minute;
				setting.Second = now.Second;
				
				Logger.L("SyncingLayer", "FitnessBandService: SyncDeviceTimeToPhoneTime");
				return SetFitnessBandWatchSetting(setting);
			}
			return false;
		}

		// Something that both SetFitnessBandWatchSetting and 
		// SyncDeviceTimeToPhoneTime need to check.
		private bool ShouldSendSettingsToBand(FitnessBandSetting setting)
		{
			// Decides whether a setting may be pushed now. Times are minutes since midnight: bed
			// 22:30 is 1350, wake 06:45 is 405. When bed is later than wake the window wraps
			// midnight, so now counts as sleeping at or after 1350 or at or before 405; otherwise
			// sleeping means between the two inclusive, and equal times never count. Sending is
			// refused only for a clean setting in automatic sleep mode during the window.
			int secondsSinceToBed = setting.ToBedHour * 60 + setting.ToBedMinute;
			int secondsSinceWakeUp = setting.WakeUpHour * 60 + setting.WakeUpMinute;

			DateTime now = DateTime.Now;
			int secondsSinceNow = now.Hour * 60 + now.Minute;
			
			bool inTheMiddleOfSleeping = false;
			if (secondsSinceToBed > secondsSinceWakeUp)
			{
				if (secondsSinceNow >= secondsSinceToBed || secondsSinceNow <= secondsSinceWakeUp)
				{
					inTheMiddleOfSleeping = true;
				}
				else
				{
					inTheMiddleOfSleeping = false;
				}
			}
			else if (secondsSinceToBed < secondsSinceWakeUp)
			{
				if (secondsSinceNow >= secondsSinceToBed && secondsSinceNow <= secondsSinceWakeUp)
				{
					inTheMiddleOfSleeping = true;
				}
				else
				{
					inTheMiddleOfSleeping = false;
				}
			}
			else
			{
				inTheMiddleOfSleeping = false;
			}
			
			if (!setting.SettingsDirty && !setting.IsManualSleep && inTheMiddleOfSleeping)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the current setting and pushes it; false when it cannot be read or
		/// SetFitnessBandWatchSetting declines.
		/// </summary>
		public bool SetFitnessBandWatchSetting ()
		{
			FitnessBandSetting setting = GetFitnessBandSetting ();
			if (setting != null)
				return SetFitnessBandWatchSetting (setting);
			return false;
		}

		/// <summary>
		/// Pushes a band setting, but only while connected. It makes sure a valid stored user
		/// exists, checks the sleep window, stamps time and language, overwrites body and unit
		/// fields from the user and goals from GetDeviceGoals, forces DisplayTimeout to 10, saves
		/// and logs the setting, then returns the connection's result. False means nothing was
		/// sent.
		/// </summary>
		public bool SetFitnessBandWatchSetting (FitnessBandSetting setting, bool skipToFrontOfQueue = false)
		{
			if (setting == null) {
				return false;
			}
			
			if (FitnessBandConnection.IsConnected ())
			{
				UserDetailsResponse.User user = GetCurrentUser();

				if (user == null || user.personal == null)
				{
					Logger.L("SyncingLayer", "Auth chain / User object: Something was wrong with the user when trying to set the FitnessBandWatchSetting, refreshing user details....");

					// Blocks the calling thread until RenewAccessTokenAsync releases the
					// semaphore, after the renewal finishes or its timeout passes.
					Semaphore semaphore = new Semaphore(0, 1);
					RenewAccessTokenAsync(semaphore);
					semaphore.WaitOne();

					user = GetCurrentUser();

					if (user == null || user.personal == null)
					{
						Logger.L("SyncingLayer", "Auth chain / User object: User was null when setting FitnessBandWatchSetting and renewing access token did not fix it.");
						GAUtil.LogEvent("Auth chain / User object: User was null when setting FitnessBandWatchSetting and renewing access token did not fix it. Logging user out.");
						// A user still missing after renewal sends the logout message, and nothing
						// is pushed.
						LogoutCleanupGoToPreLogin();
						return false;
					}

					Logger.L("SyncingLayer", "Auth chain / User object: Something was wrong with the user when trying to set the FitnessBandWatchSetting, refreshing user details WORKED woohoo!");
				}
				
				if (!ShouldSendSettingsToBand(setting)) {
					return false;
				}
				
				DateTime now = DateTime.Now;
				setting.YearSince2000 = now.Year - 2000;
				setting.Month = now.Month;
				setting.Day = now.Day;
				setting.Hour = now.Hour;
				setting.Minute = now.Minute;
				setting.Second = now.Second;
				
				// Java.Util.Locale.Default supplies the device language, so this member depends on
				// the Android runtime.
				string language = Java.Util.Locale.Default.Language;
				setting.SetLanguage (language);

    if (user != null)
				{
					setting.IsMetricUnits = IsUserMetric();
					// Weight is truncated to whole kilograms, and height, held in metres, becomes
					// centimetres: 1.755 m gives 175.
					setting.WeightKg = (int)(user.personal.weightKg);
					setting.HeightCm = (int)(user.personal.height * 100);
					setting.IsMale = "male".Equals (user.Gender);
					setting.UserId = user.UserId;

					// Calculate the birthday.
					DateTime birthday = DateTimeUtils.BirthdayParse(user.personal.birthday);
					DateTime zero = new DateTime (1, 1, 1);
					if (birthday.Year >= DateTime.Now.Year) {
						setting.Age = 18;
					}
					else {
						// Age is completed years: the elapsed span is added to year 1 and one is
						// subtracted, so someone 30 years and 2 days old gives year 31 and age 30.
						// A birth year in the current year or later gives 18.
						setting.Age = (zero + (now - birthday)).Year - 1;
					}
				}

				setting.DisplayTimeout = 10;

				// GetDeviceGoals may create and save default goals as a side effect.
				DeviceGoals deviceGoals = GetDeviceGoals();
				if (deviceGoals != null)
				{
					setting.GoalStep = deviceGoals.Steps;
					setting.GoalCaloriesBurned = deviceGoals.CaloriesBurned;
					setting.GoalCaloriesConsumed = deviceGoals.CaloriesConsumed;
					setting.GoalDistanceMeters = deviceGoals.Meters;
				}

				if (FitnessBandDataManager != null)
				{
					// The setting is saved locally before being queued to the band, so the stored
					// copy is updated whatever the send returns.
					FitnessBandDataManager.SaveFitnessBandSetting(setting);
				}
				LogSetSetting(setting);
				return FitnessBandConnection.SetWatchSetting(setting, skipToFrontOfQueue);
			}
			return false;
		}
		
		/// <summary>
		/// Adds up CaloriesBurned of the workouts in the given local day; 0 without a user id.
		/// </summary>
		public int GetWorkoutCalsBurnedForDay (DateTime date)
		{
			if (String.IsNullOrEmpty(UserSession.UserId))
			{
				return 0;
			}
			int beginningOfDay = DateTimeUtils.BeginningOfDayLocal(date);
			int endOfDay = DateTimeUtils.EndOfDayLocal(date);
			IList<WorkoutItem> workoutItems = FitnessBandDataManager.GetWorkoutItems(UserSession.UserId, beginningOfDay, endOfDay, false);
			int sumWorkoutCalsBurned = 0;
			
			foreach (WorkoutItem itm in workoutItems)
			{
				sumWorkoutCalsBurned += itm.CaloriesBurned;
			}
			return sumWorkoutCalsBurned;
		}

		public int GetWorkoutDurationForDay (DateTime date)
		{
			if (String.IsNullOrEmpty(UserSession.UserId))
			{
				return 0;
			}
			int beginningOfDay = DateTimeUtils.BeginningOfDayLocal(date);
			int endOfDay = DateTimeUtils.EndOfDayLocal(date);
			IList<WorkoutItem> workoutItems = FitnessBandDataManager.GetWorkoutItems(UserSession.UserId, beginningOfDay, endOfDay, false);
			int sumWorkoutDuration = 0;
			
			foreach (WorkoutItem itm in workoutItems)
			{
				sumWorkoutDuration += itm.Duration;
			}
			return sumWorkoutDuration;
		}

		// Used for widgets
		public DailyData GetTodaysDailyData()
		{
			return FitnessBandDataManager.GetDailyDataTodaysItem(UserSession.UserId);
		}

		public List<DailyData.HourlyData> GetTodaysHourlies()
		{
			return FitnessBandDataManager.GetTodaysHourlies(UserSession.UserId);
		}

		public int GetFitnessBandWalkStride() {
			return FitnessBandConnection.GetWalkStride();
		}

		public int GetFitnessBandRunStride() {
			return FitnessBandConnection.GetRunStride();
		}

        /// <summary>
        /// On FINISHED_SYNC, logs the sync for the connected device and then runs
        /// GiantNegativeValuesPastDataFixer over the signed-in user's stored data.
        /// </summary>
        public void OnFitnessBandSyncFinished(object message)
        {
            LogSyncFinished(message);

            if(!string.IsNullOrEmpty(this.UserSession.UserId))
            {
                var saver = new GiantNegativeValuesPastDataFixer(this.FitnessBandDataManager, this.UserSession.UserId);
                saver.FixPastData();
            }
        }

		public void LogSyncFinished (object message)
		{
			
			string deviceName = FitnessBandConnection.ConnectedDeviceName ();
			string deviceIdentifier = FitnessBandConnection.ConnectedDeviceIdentifier ();
			FitnessBandDataManager.LogDeviceSync (deviceName, deviceIdentifier);
		}

		public void LogIssue (string issue)
		{
			string deviceName = FitnessBandConnection.ConnectedDeviceName ();
			string deviceIdentifier = FitnessBandConnection.ConnectedDeviceIdentifier ();
			FitnessBandDataManager.LogIssue (issue, deviceName, deviceIdentifier);
		}

		/// <summary>
		/// LogGetSetting and LogSetSetting mark the direction on the setting itself before
		/// LogSetting saves a history copy stamped with the current UTC Unix time; the caller's
		/// object is changed too.
		/// </summary>
		public void LogGetSetting (FitnessBandSetting setting)
		{
			setting.IsGettingFromDevice = true;
			LogSetting (setting);
		}

		public void LogSetSetting (FitnessBandSetting setting)
		{
			setting.IsGettingFromDevice = false;
			LogSetting (setting);
		}

		public void LogSetting (FitnessBandSetting setting)
		{
			setting.TimeSaved = DateTimeUtils.DateTimeToUnixTime (System.DateTime.Now.ToUniversalTime());
			FitnessBandDataManager.SaveSetting (setting);
		}

		/// <summary>
		/// On BLE_DEVICE_CONNECTED, refreshes the battery level, logs the connection and, when
		/// signed in, delivers a pending message and starts a sync.
		/// </summary>
		public void OnDeviceConnected (object message)
		{
			FitnessBandConnection.GetBatteryLevelAgain ();

			LogDeviceConnected (message);

			if (IsAuthenticated()) {
				if (newMsgForDevice != null && newMsgForDevice.Length > 0) {
					// Only a message queued within the last 15 minutes is sent: one queued 14
					// minutes earlier goes out, while one queued 16 minutes earlier stays in
					// newMsgForDevice and is never sent unless replaced.
					if (newMsgForDeviceDate > DateTime.Now.AddMinutes(-15)) {
						PushMessageToFitnessBand (newMsgForDevice);
						newMsgForDevice = null;
					}
				}
				SyncDeviceData();
			}
		}

        /// <summary>
        /// Only broadcasts LOGOUT_CLEANUP_PRELOGIN; it does not call Logout itself.
        /// </summary>
        void LogoutCleanupGoToPreLogin()
		{
			MessageManager.SendMessage("LOGOUT_CLEANUP_PRELOGIN");
		}

		/// <summary>
		/// Turns the callback-based RenewAccessToken into a task, without a follow-up sync. A
		/// timeout is logged and swallowed, so the task completes either way; ConfigureAwait(false)
		/// lets it finish without returning to the caller's context, which matters because
		/// SetFitnessBandWatchSetting blocks a thread while waiting for it.
		/// </summary>
		private async Task RenewAccessTokenAsync()
		{
			var tcs = new TaskCompletionSource<bool>();
			RenewAccessToken(() =>
			{
				tcs.TrySetResult(true);
			}, false);

			try
			{
				await tcs.Task.TimeoutAfter(10000).ConfigureAwait(false);
			}
			catch (TimeoutException)
			{
				APIRequest.LogTimeout("RenewAccessToken", 10000);
			}
		}

		/// <summary>
		/// async void wrapper that releases the semaphore once the renewal task completes, letting
		/// a blocked SetFitnessBandWatchSetting continue.
		/// </summary>
		public async void RenewAccessTokenAsync(Semaphore semaphore)
		{
			await RenewAccessTokenAsync().ConfigureAwait(false);
			semaphore.Release();
		}

		public void RenewAccessToken (Action callback)
		{
			RenewAccessToken (callback, true);
		}

		/// <summary>
		/// Re-authenticates with the strongest stored credential: refresh token plus password, then
		/// password alone, then the third-party tokens in order, and otherwise just calls back. A
		/// refresh token without a password is not used. A stored list holding a null user sends
		/// the logout message. Each branch passes the callback on or calls it directly.
		/// </summary>
		public void RenewAccessToken (Action callback, bool shouldSync)
		{
			Logger.L("SyncingLayer", "Auth chain / User object: RenewAccessToken() called.");
			
			IList<UserDetailsResponse.User> userList = FitnessBandDataManager.GetUsers();
			if (userList.Count == 0)
			{
				Logger.L("SyncingLayer", "Auth chain / User object: RenewAccessToken() - No users in database.");
				if (callback != null) {
					callback();
				}
				return;
			}
			
			var user = userList[0];
			if (user != null)
			{
				string refreshToken = UserSession.RefreshToken;
				string username = UserSession.Username;
				string password = UserSession.Password;
				string fbAccessToken = UserSession.FacebookAccessToken;
				string googlePlusToken = UserSession.GooglePlusAccessToken;
				
				if (!String.IsNullOrEmpty(refreshToken) && !String.IsNullOrEmpty(password))
				{
                    RefreshUser (username, password, refreshToken, response => {
						if (callback != null) {
                            callback();
						}
					}, shouldSync);
				}
				else if (!String.IsNullOrEmpty (password))
				{
                    LoginUser (username, password, response => {
						if (callback != null) {
                            callback();
						}
					});
				}
                else if (!String.IsNullOrEmpty (fbAccessToken))
                {
                    LoginUserWithFacebook (fbAccessToken, response => {
                        if (callback != null) {
                            callback();
                        }
                    });
                }
                else if (!String.IsNullOrEmpty (googlePlusToken))
                {
                    LoginUserWithGooglePlus (googlePlusToken, response => {
						if (callback != null) {
                            callback();
						}
					});
				}
				else
				{
					if (callback != null) {
						callback();
					}
				}
			} else {
				Logger.L("SyncingLayer", "Auth chain / User object: User is null when trying to renew access token.");
				GAUtil.LogEvent("Auth chain / User object: User is null when trying to renew access token. Logging user out.");
				LogoutCleanupGoToPreLogin();
				if (callback != null) {
					callback();
				}
			}
		}

		/// <summary>
		/// Turns a time frame into the end of the web pull: a week adds 8 days, a month adds that
		/// month's length plus one (31 for a 30-day month), a day adds 2, and SINCE_DAY or any
		/// other value ends 4 hours after now.
		/// </summary>
		public void SyncDataFromWeb (Action<DailyActivitiesResponse> callback, DateTime dateToSync, SyncTimeFrame timeFrame = SyncTimeFrame.SINCE_DAY)
		{
			MessageManager.SendMessage("SYNCING_FROM_WEB");
			Logger.L("SyncingLayer", "SENDING SYNCING_FROM_WEB");

			DateTime end;
			switch (timeFrame) {
				case SyncTimeFrame.BY_WEEK:
					end = dateToSync.AddDays(8);
					break;
				case SyncTimeFrame.BY_MONTH:
					end = dateToSync.AddDays(DateTime.DaysInMonth(dateToSync.Year, dateToSync.Month) + 1);
					break;
				case SyncTimeFrame.BY_DAY:
					end = dateToSync.AddDays(2);
					break;
				case SyncTimeFrame.SINCE_DAY:
				default:
					end = DateTime.Now.AddHours(4);
					break;
			}
			SyncDataFromWeb(dateToSync, end, callback);
		}

		/// <summary>
		/// Not signed in gives callback(null), which SyncAllWeb treats as a failed pull and
		/// finishes.
		/// </summary>
		public void SyncDataFromWeb (DateTime start, DateTime end, Action<DailyActivitiesResponse> callback)
		{
			if (!IsAuthenticated())
			{
				if (callback != null)
				{
					callback(null);
				}
				return;
			}

			var dailyActivities = new DailyActivitiesHelper(start, end);
			dailyActivities.GetAndSaveDailyActivitiesAsync(callback);
        }

		/// <summary>
		/// Exchanges the refresh token for a new one; the response goes through
		/// HandleNewAuthResponse with the given shouldSync and the stored password.
		/// </summary>
		public void RefreshUser (string username, string password, string refreshToken, Action<AuthResponse> callback, bool shouldSync)
		{
			Logger.L("SyncingLayer", "Auth chain / User object: RefreshUser() called.");

            var request = new FitnessBandRefreshAccessRequest(refreshToken);
            request.Execute(newResponse => {
				HandleNewAuthResponse(username, password, newResponse, callback, shouldSync);
            });
		}

		/// <summary>
		/// Password login; with firstTimeLogin the response is handled without a device sync and
		/// with the first-login goals hook, otherwise with a sync.
		/// </summary>
		public void LoginUser (string username, string password, Action<AuthResponse> callback, bool firstTimeLogin = false)
		{
			Logger.L("SyncingLayer", "Auth chain / User object: LoginUser() called.");

			var request = new FitnessBandAuthRequest(username, password, false);
            request.Execute(newResponse => {
				if (firstTimeLogin) 
				{
					HandleFirstLoginAuthResponse(firstTimeLogin, username, password, newResponse, callback);
				}
				else 
				{
					HandleNewAuthResponse(username, password, newResponse, callback);
				}
            });
		}

		public void LoginUserWithGooglePlus (string googleAccessToken, Action<FacebookAuthResponse> callback)
		{
			LoginUserWithThirdParty (GOOGLE_PLUS_TYPE, googleAccessToken, callback);
		}
		
		public void LoginUserWithFacebook (string facebookAccessToken, Action<FacebookAuthResponse> callback)
		{
			LoginUserWithThirdParty (FACEBOOK_TYPE, facebookAccessToken, callback);
		}
		
		/// <summary>
		/// Signs in with a third-party token. A null response gives callback(null). An empty server
		/// token reports a success carrying the third-party token back to the caller, then signs
		/// out. Otherwise the user profile is fetched, the session tokens, user id and premium flag
		/// are stored, user details and goals are awaited, and a band sync starts unless the device
		/// type is "act", before the callback.
		/// </summary>
		private void LoginUserWithThirdParty (string thirdPartyType, string thirdPartyAccessToken, Action<FacebookAuthResponse> callback)
		{
			Logger.L("SyncingLayer", "Auth chain / User object: LoginUserWithThirdParty() called. - " + thirdPartyType);

			var request = new FitnessBandAuthRequest(thirdPartyType, thirdPartyAccessToken, true);
            request.Execute(newResponse => {
				
				if (newResponse == null)
				{
					callback (null);
                    return;
				}
				else if (newResponse.access_token == null || newResponse.access_token.Length == 0)
				{
					if (callback != null) {
						var thirdPartyResponse = new FacebookAuthResponse ();
						thirdPartyResponse.success = true;
						thirdPartyResponse.access_token = thirdPartyAccessToken;
						callback (thirdPartyResponse);
					}
					
					if (UserSession.IsSignedIn) {
						Logger.L ("SyncingLayer", "LoginUserWithFacebook, newResponse.access_token is null or empty. - " + thirdPartyType);
						GAUtil.LogEvent ("Auth chain / User object: LoginUserWithFacebook, newResponse.access_token is null or empty. Logging user out. - " + thirdPartyType);
						LogoutCleanupGoToPreLogin ();
					}

					UserSession.IsSignedIn = false;
					return;
				}

				var newMeRequest = new NewMeRequest(newResponse.access_token);
                newMeRequest.Execute(async meResponse => {
					// Null when either response is missing, the server token is empty or the
					// profile id is missing.
					var fbResponse = MakeOldFacebookAuthResponse(newResponse, meResponse);
					
					if (fbResponse == null)
					{
						if (callback != null) {
							callback (null);
						}
						UserSession.IsSignedIn = false;
						return;
					}

					UserSession.IsSignedIn = true;

					ExtendFacebookToken(thirdPartyAccessToken);

					if (!String.IsNullOrEmpty(newResponse.refresh_token))
					{
						UserSession.RefreshToken = newResponse.refresh_token;
					}

					if (!String.IsNullOrEmpty(fbResponse.access_token))
					{
						UserSession.AccessToken = fbResponse.access_token;
					}

					if (!String.IsNullOrEmpty(fbResponse.user_id))
					{
						UserSession.UserId = fbResponse.user_id;
						UserIsPremium = meResponse.premium;
					}

					if (fbResponse.access_token == null) {
						Logger.L("SyncingLayer", "11/24/15 User Object error - User access token is null when getting data from FB - " + thirdPartyType);
						GAUtil.LogCrash("USER_OBJECT", "11/24/15 FROM FB - User access token null - " + thirdPartyType);
					}
					else if (fbResponse.access_token == String.Empty) {
						Logger.L("SyncingLayer", "User Object error - User access token is empty when getting data from FB - " + thirdPartyType);
						GAUtil.LogCrash("USER_OBJECT", "11/24/15 FROM FB - User access token empty string - " + thirdPartyType);
					}
					
					// Swaps the pending credentials so GetUserDetails copies the third-party token
					// into the session and no old password.
					tmpPassword = null;
					if(thirdPartyType == FACEBOOK_TYPE)
					{
						tmpFacebookToken = thirdPartyAccessToken;
					}
					else if(thirdPartyType == GOOGLE_PLUS_TYPE)
					{
						tmpGooglePlusToken = thirdPartyAccessToken;
					}

					// Awaited so user details and goals are loaded before the band sync and the
					// callback.
					await SyncUserDataWithWeb ();

					// Plugging in a new device before logging in shouldn't trigger a sync at this step.
					if (!"act".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
					{
						SyncDeviceData();
					}
					if (callback != null)
					{
						callback(fbResponse);
					}
				});
            });
		}

		/// <summary>
		/// Fire-and-forget token extension with this app's id and secret; the response is only
		/// logged.
		/// </summary>
		public void ExtendFacebookToken (string fbToken)
		{
			var fbRequest = new FacebookTokenExtensionRequest(
								SyncingLayer.FacebookAppId,
								SyncingLayer.FacebookClientSecret,
								fbToken);
			fbRequest.Execute((Action<FenrevioResponse>)(response => {
				Logger.L("SyncingLayer", "ExtendFacebookToken");
			}));
		}

		/// <summary>
		/// Refreshes user details, then goals through one of three routes: the built-in request
		/// when newGoalsTask is null, newLoginGoalsTask on first login, otherwise newGoalsTask.
		/// Nothing happens when not signed in.
		/// </summary>
		public async Task SyncUserDataWithWeb (bool firstLogin = false)
		{
			Logger.L("SyncingLayer", "Auth chain / User object: Updating user details and goals");
			if (IsAuthenticated ()) {
				await APIRequest.GetUserDetailsAsync();
           	    if (newGoalsTask == null) {
					await APIRequest.GetUserGoalsFromWebAsync();
				}
				else if (firstLogin)
            	{
					await newLoginGoalsTask();
				}
				else 
				{
					await newGoalsTask();
				}
			}
		}

		/// <summary>
		/// Signs out locally. The push id is deregistered first because that request is only sent
		/// while IsAuthenticated holds. Then the session and stored users are cleared,
		/// hasCompletedSetup is reset so SyncDeviceData stops, scanning stops, chart data is
		/// replaced, and USER_SIGNED_OUT is sent.
		/// </summary>
		public void Logout (bool userInitiated = false)
		{
			Logger.L("SyncingLayer", $"Auth chain / User object: Logout(). User initiated logout = {userInitiated}");

			DeregisterPushNoteId ();
			GAUtil.LogLogoutToGA (userInitiated);
			UserSession.Reset ();
			FitnessBandDataManager.DeleteUsers ();
			hasCompletedSetup = false;
			FitnessBandConnection.StopScan ();
			chartDataManager = new ChartDataManager ();
			
			MessageManager.SendMessage("USER_SIGNED_OUT");
		}

        /// <summary>
        /// Registers and, when the server returns an id, logs in with the same username and
        /// password; the caller gets the registration response, not the login result, once login
        /// answers. Other responses go straight to the callback.
        /// </summary>
        public void NewCreateAccount (string email, string username, string password, string firstname, string lastname, String birthday, Action<NewUserInfoGetResponse> callback, string facebookToken = null)
		{
			var registerRequest = new NewUserRegistrationRequest(email, username, firstname, lastname, password, birthday, facebookToken);
            registerRequest.Execute(response => {

				if (response == null) {
					if (callback != null) {
						callback(null);
					}
					return;
				}
				
				if (response != null && response.id != null) {
					LoginUser (username, password, authResponse => {
						if (callback != null) {
							callback(response); // return the response data for user details or other errors
						}
                    });
				}
				else if (callback != null)
				{
					callback(response);
				}
            });
		}

		/// <summary>
		/// Older registration flow with the same pattern, keyed on the success flag.
		/// </summary>
		public void CreateAccount (string username, string email, string password, string firstname, string lastname, Action<UserRegistrationResponse> callback)
		{
			var request = new UserRegistrationRequest(username, email, password, firstname, lastname);
            request.Execute(response => {
				if (response == null) {
					if (callback != null) {
						callback(null);
					}
					return;
				}
				
				if (response.success) {
					LoginUser (username, password, authResponse => {
						if (callback != null) {
							callback(response);
						}
                    });
				}
				else if (callback != null)
				{
					callback(response);
				}
            });
		}

		/// <summary>
		/// Counts success or an empty error string as registered, extends the third-party token and
		/// logs in with the registration's username and password before returning the registration
		/// response.
		/// </summary>
		public void CreateAccountWithFacebook (NewUserRegistrationInfo registrationInfo, Action<NewMeResponse> callback)
		{
			var request = new NewFacebookRegistrationRequest(registrationInfo);
            request.Execute(response => {

				if (response == null) {
					if (callback != null) {
						callback(null);
					}
					return;
				}
				// success flag or empty error string for a facebook account eliminating the need for username/password
				if (response.success || string.IsNullOrEmpty(response.error)) {
					ExtendFacebookToken(registrationInfo.facebook);
					LoginUser (registrationInfo.username, registrationInfo.password, authResponse => {
						if (callback != null) {
							callback(response);
						}
					});
				}
				else if (callback != null)
				{
					callback (response);
				}
            });
		}

		/// <summary>
		/// Adapts the new token response and profile response into the AuthResponse shape the
		/// callers use; null if either is missing, the token is empty or the profile id is empty.
		/// </summary>
		private AuthResponse MakeOldAuthResponse (NewAuthResponse newResponse, NewMeResponse meResponse)
		{
			if (newResponse == null || meResponse == null || 
			    newResponse.access_token == null || newResponse.access_token.Length == 0 ||
			    meResponse.id == null || meResponse.id.Length == 0)
			{
				return null;
			}
			
			var oldAuthResponse = new AuthResponse();
			oldAuthResponse.access_token = newResponse.access_token;
			oldAuthResponse.user_id = meResponse.id;
			oldAuthResponse.expires_in = newResponse.expires_in;
			oldAuthResponse.success = true;
			
			return oldAuthResponse;
		}

		/// <summary>
		/// Same adaptation for third-party sign-in, without expires_in.
		/// </summary>
		private FacebookAuthResponse MakeOldFacebookAuthResponse (NewAuthResponse newResponse, NewMeResponse meResponse)
		{
			if (newResponse == null || meResponse == null || 
			    newResponse.access_token == null || newResponse.access_token.Length == 0 ||
			    meResponse.id == null || meResponse.id.Length == 0)
			{
				return null;
			}
			
			var oldAuthResponse = new FacebookAuthResponse();
			oldAuthResponse.access_token = newResponse.access_token;
			oldAuthResponse.user_id = meResponse.id;
			oldAuthResponse.success = true;
			
			return oldAuthResponse;
		}
		
		/// <summary>
		/// Regular logins and refreshes sync the band afterwards; first logins, through
		/// HandleFirstLoginAuthResponse, do not and use the first-login goals hook.
		/// </summary>
		public void HandleNewAuthResponse (string username, string password, NewAuthResponse newResponse, Action<AuthResponse> callback)
		{
			HandleNewAuthResponse (username, password, newResponse, callback, true);
		}

		public void HandleFirstLoginAuthResponse (bool firstLogin, string username, string password, NewAuthResponse newResponse, Action<AuthResponse> callback) 
		{
			HandleNewAuthResponse (username, password, newResponse, callback, false, firstLogin);
		}

		/// <summary>
		/// Completes a login or refresh. A null or tokenless response ends with callback(null), the
		/// latter also signing out. Otherwise optional account links are sent, the profile is
		/// fetched, and on success the tokens, user id and premium flag go into UserSession,
		/// details and goals are awaited, a band sync runs when asked and connected with a type
		/// other than "act", and the callback gets the adapted response.
		/// </summary>
		public void HandleNewAuthResponse (string username, string password, NewAuthResponse newResponse, Action<AuthResponse> callback, bool shouldSync, bool firstLogin = false)
		{
			if (newResponse == null)
			{
				Logger.L("SyncingLayer", "Auth chain / User object: NewAuthResponse was null.");
				if(callback != null)
				{
					callback(null);
				}
				return;
			}
			
			if (String.IsNullOrEmpty(newResponse.access_token))
			{
				Logger.L("SyncingLayer", "Auth chain / User object: NewAuthResponse access token came back null or empty.");
				GAUtil.LogEvent("Auth chain / User object: NewAuthResponse access token came back null or empty.");
				if (callback != null)
				{
					callback(null);
				}
				if (UserSession.IsSignedIn)
				{
					LogoutCleanupGoToPreLogin();
				}
				UserSession.IsSignedIn = false;
				return;
			}

			// The link requests are not awaited; the profile request below runs alongside them,
			// and each link callback clears FBConnectToExistingAccount.
			if (FBConnectToExistingAccount) {
				if (!string.IsNullOrEmpty (Instance.UserSession.FacebookAccessToken)) {
					var request = new FacebookConnectRequest (newResponse.access_token, Instance.UserSession.FacebookAccessToken);
					request.Execute (fbConnectResponse => {
						FBConnectToExistingAccount = false;
						if (fbConnectResponse == null) {
							Logger.L("SyncingLayer", "Auth chain / FacebookConnectResponse is null");
						}
						else if (!fbConnectResponse.success) {
							Logger.L("SyncingLayer", "Auth chain / FacebookConnectRequest did not succeed.");
						}
					});
				}
				if (!string.IsNullOrEmpty (Instance.UserSession.GooglePlusAccessToken)) {
					var request = new GooglePlusConnectRequest (newResponse.access_token, Instance.UserSession.GooglePlusAccessToken);
					request.Execute (gpConnectResponse => {
						FBConnectToExistingAccount = false;
						if (gpConnectResponse == null) {
							Logger.L("SyncingLayer", "Auth chain / GooglePlusConnectResponse is null");
						}
						else if (!gpConnectResponse.success) {
							Logger.L("SyncingLayer", "Auth chain / GooglePlusConnectResponse did not succeed.");
						}
					});
				}
			}
			
			var meRequest = new NewMeRequest(newResponse.access_token);
			meRequest.Execute(async meResponse => {
				Logger.L("SyncingLayer", "Auth chain / User object: Making OldAuthResponse from NewAuthResponse and v1/me response.");
				
				AuthResponse oldResponse = MakeOldAuthResponse(newResponse, meResponse);
				
				if (oldResponse == null || !oldResponse.success)
				{
					Logger.L("SyncingLayer", "Auth chain / User object: Couldn't make OldAuthResponse. Check v1/oauth and v1/me responses in API logs for the problem.");
					if (callback != null)
					{
						callback(oldResponse);
					}
					
					// With the token already checked non-empty and a profile response present, the
					// adapted response can only be null because the profile id is missing, so the
					// user is signed out.
					if (meResponse != null)
					{
						Logger.L("SyncingLayer", "Auth chain / User object: OldAuthResponse is null, but meResponse/newResponse are not. This probably means that meResponse.id is null or empty.");
						GAUtil.LogEvent("Auth chain / User object: Old Auth Response is null, but meResponse/newResponse are not. This probably means that meResponse.id is null or empty.. Logging user out.");
						LogoutCleanupGoToPreLogin();
						UserSession.IsSignedIn = false;
					}
					else
					{
						Logger.L("SyncingLayer", "Auth chain / User object: OldAuthResponse is null. v1/me response is null.");
					}
					return;
				}
				
				if (!String.IsNullOrEmpty(newResponse.refresh_token))
				{
					UserSession.RefreshToken = newResponse.refresh_token;
				}
				
				UserSession.IsSignedIn = true;
				
				if (!String.IsNullOrEmpty(oldResponse.access_token))
				{
					UserSession.AccessToken = oldResponse.access_token;
				}
				
				if (!String.IsNullOrEmpty(oldResponse.user_id))
				{
					UserSession.UserId = oldResponse.user_id;
					UserIsPremium = meResponse.premium;
				}
				
				if (oldResponse.access_token == null) {
					Logger.L("SyncingLayer", "3/19/15 Auth chain / User object: OldAuthResponse access token is null.");
					GAUtil.LogCrash("USER_OBJECT", "3/19/15 FROM WEB - User access token null");
				}
				else if (oldResponse.access_token == String.Empty) {
					Logger.L("SyncingLayer", "3/19/15 Auth chain / User object: OldAuthResponse access token is empty.");
					GAUtil.LogCrash("USER_OBJECT", "3/19/15 FROM WEB - User access token empty string");
				}
				
				// Password logins keep the password pending for GetUserDetails and drop any
				// third-party tokens.
				tmpPassword = password;
				tmpFacebookToken = null;
				tmpGooglePlusToken = null;

                await SyncUserDataWithWeb (firstLogin);

				if (shouldSync) {
					string deviceType = CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE);
					bool isConnected = GetFitnessBandCommunicator().IsConnected();
					if (isConnected && !"act".Equals(deviceType)) {
						SyncDeviceData();
					}
				}

				if (callback != null) {
					callback(oldResponse);
				}
			});
		}
		
		/// <summary>
		/// Fetches the user record and saves it. Only one request runs at a time: a second caller
		/// with a callback waits for USER_DETAILS_RESPONSE and receives its payload, null on
		/// failure, and one without a callback simply returns. The finishing paths below send that
		/// message and clear the flag.
		/// </summary>
		public void GetUserDetails (Action<UserDetailsResponse> callback)
		{
			if (isUserDetailsInProgress)
			{
				if (callback == null) 
				{
					return;
				}
				
				Logger.L ("SyncingLayer", "GetUserDetails is already in progress, piggybacking off of that response....");
				// A fresh object is the listener's owner, so RemoveListener drops just this
				// one-shot subscription on its first delivery.
				var listener = new object ();
				MessageManager.AddListener (listener, 
				                            (obj) => {
					MessageManager.RemoveListener (listener, "USER_DETAILS_RESPONSE");
					Logger.L ("SyncingLayer", "GetUserDetails piggybacked!");
					if (obj == null) {
						callback (null);
					} else {
						callback ((UserDetailsResponse)obj);
					}
				}, 
				"USER_DETAILS_RESPONSE");
				
				return;
			}
			
			isUserDetailsInProgress = true;
			Logger.L ("SyncingLayer", "A new GetUserDetails has been started.");
			
			if (!IsAuthenticated () || String.IsNullOrEmpty (UserSession.UserId)) {
				Logger.L ("SyncingLayer", "Auth chain / User object: GetUserDetails(): We are not authenticated. Returning.");
				if (callback != null) {
					callback (null);
				}

				MessageManager.SendMessage("USER_DETAILS_RESPONSE");
				isUserDetailsInProgress = false;
				return;
			}
			
			var request = new UserDetailsRequest (UserSession.UserId);
            request.Execute(response => {
                if (response == null || !response.success || response.user == null) {
                    Logger.L ("SyncingLayer", "Auth chain / User object: GetUserDetails(): User details response was null.");
                    if (callback != null) {
                        callback (null);
                    }

					MessageManager.SendMessage("USER_DETAILS_RESPONSE");
					isUserDetailsInProgress = false;
				} else {
					// The server user replaces the session user before the weight fetch.
					UserSession.User = response.user;
					if (!String.IsNullOrEmpty (response.user.UserId)) {
						UserSession.UserId = response.user.UserId;
					}
					GetLastWeight (weightResponse => {

						// users don't really expect a response item to be null
						double weight = 0;
						// When the first weight entry is non-null, GetLastWeight has already
						// stored its parsed value in UserSession.User.WeightKg before this
						// callback runs.
						if (weightResponse != null && weightResponse.Count > 0) {
							Double.TryParse(weightResponse[0].value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out weight);
						}
						
						if (ShouldUseLastSavedWeight(weight)) {
							UserSession.User.WeightKg = weight;
						}

						// Copy these over to the user object
						if (!String.IsNullOrEmpty (tmpPassword)) {
							UserSession.Password = tmpPassword;
						}
						if (!String.IsNullOrEmpty (tmpFacebookToken)) {
							UserSession.FacebookAccessToken = tmpFacebookToken;
						}
						if (!String.IsNullOrEmpty (tmpGooglePlusToken)) {
							UserSession.GooglePlusAccessToken = tmpGooglePlusToken;
						}
						if (!String.IsNullOrEmpty (UserSession.User?.UserName)) {
							UserSession.Username = UserSession.User.UserName;
						}

						Logger.L ("SyncingLayer", "Auth chain / User object: GetUserDetails(): Deleted users from db");
						// Deleting all users and saving only the current one keeps exactly one
						// stored user, which GetCurrentUser and MigrateToLatestUserSessionVersion
						// require.
						FitnessBandDataManager.DeleteUsers ();

						if (UserSession.AccessToken == null) {
						    Logger.L("SyncingLayer", "3/19/2015 Auth chain / User object: GetUserDetails(): Access token is null when trying to save user.");
						    GAUtil.LogCrash("USER_OBJECT", "3/19/2015  Save User access token null");
						}
						else if (UserSession.AccessToken == string.Empty) {
						    Logger.L("SyncingLayer", "3/19/2015 Auth chain / User object: GetUserDetails(): Access token is empty when trying to save user.");
						    GAUtil.LogCrash("USER_OBJECT", "3/19/2015  Save User access token empty string");
						}

						FitnessBandDataManager.SaveUser (UserSession.User);
						Logger.L ("SyncingLayer", "Auth chain / User object: GetUserDetails(): Saved user to db");

						// Pushes a setting built from the new user data, when connected.
						SetFitnessBandWatchSetting();

						// The profile picture is fetched separately and saved whenever it arrives,
						// possibly after the callback below.
						GetUserProfile (UserSession.UserId, "large", (user, url) => {
							if (url != null) {
								SaveUserProfilePic(url.ToString());
							}
						});

						if (callback != null) {
							callback (response);
						}
						
						// Passing null resends any push id remembered before sign-in, now that a
						// token exists.
						SendPushNoteId (null);
						MessageManager.SendMessage("USER_DETAILS_RESPONSE", response);
						isUserDetailsInProgress = false;
					});
				}
			});
		}
		
		/// <summary>
		/// True only when the session user's weight equals that exact literal and the fetched
		/// weight is positive; a missing user compares as not equal.
		/// </summary>
		public bool ShouldUseLastSavedWeight(double weightValue)
		{
			if (UserSession.User?.WeightKg == 54.4123456789 
            && weightValue > 0) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uploads user changes and adopts the server copy. The time zone is forced to the device's
		/// before sending and the caller's profile picture URL is kept over the server's; then the
		/// user is saved, the band setting pushed, the weight logged and read back, and only then
		/// does the callback run. Not signed in or a missing response gives callback(null).
		/// </summary>
		public void UpdateUserDetails (UserDetailsResponse.User user, Action<UserDetailsResponse> callback)
		{
			if (!IsAuthenticated())
			{
				if (callback != null) {
					callback(null);
				}
				return;
			}

			// This will always update the user's timezone.
			// It has been observed that their timezone can change inexplicably and break things.
			user.personal.tz = TimeZoneInfo.Local.Id;

			var request = new UserUpdateRequest(user, UserSession.AccessToken);
            request.Execute(response => {
				if (response == null || response.user == null) {
					if (callback != null) {
						callback (null);
					}
					return;
				}

				// Read from the caller's object before UserSession.User is replaced, then restored
				// onto the server copy.
				string profilePicUrl = user.ProfilePicUrl;
				if (response.user != null)
				{
				    UserSession.User = response.user;
				}

				UserSession.User.ProfilePicUrl = profilePicUrl;
				FitnessBandDataManager.SaveUser (UserSession.User);
				SetFitnessBandWatchSetting ();

				LogWeight (user.personal.weightKg, logResponse => {
					 GetLastWeight (weightResponse => {
						if (callback != null) {
							callback (response);
						}
					});
				});
			});
		}

		/// <summary>
		/// Logs a weight at the given time, now by default, as a millisecond timestamp. A weight of
		/// zero or less sends nothing and reports success at once. When not signed in the callback
		/// is never called.
		/// </summary>
		public void LogWeight(double kg, Action<FenrevioResponse> callback, DateTime? dateLogged = null)
		{
			if(IsAuthenticated())
			{
				string accessToken = UserSession.AccessToken;
			    string userId = UserSession.UserId;
                DateTime date = dateLogged.HasValue ? dateLogged.Value : DateTime.Now;

                if (kg > 0)
                {
                    new NewUserLogRequest(
                        accessToken,
                        NewUserLogRequest.Type.Weight,
                        (ulong) DateTimeUtils.DateTimeToUnixTimeMilli(date),
                        kg).Execute(callback);
                }
                else if (callback != null)
                {
                    callback(new FenrevioResponse { success = true });
                }
			} 
		}

		public bool SaveUserProfilePic(string profilePicUrl)
		{
			if (IsAuthenticated() && UserSession.User != null)
			{
				UserSession.User.ProfilePicUrl = profilePicUrl;
				FitnessBandDataManager.SaveUser (UserSession.User);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uploads every unsynced item in two batches: new items go in a log request, items the
		/// server already has in an update request. Current-hour items go to update once synced and
		/// to log before; others go to update when UpdateWeb is set. Intake items with a food entry
		/// and sleep items without a type are left out. After both replies, each sent item's flags
		/// are recomputed and saved, and the callback gets the log response, or null if either
		/// reply is null or not signed in.
		/// </summary>
		public void SyncDataToWeb (Action<FenrevioResponse> callback)
		{
			MessageManager.SendMessage ("SYNCING_TO_WEB");
			Logger.L ("SyncingLayer", "SENDING SYNCING_TO_WEB");
			if (!IsAuthenticated()) {
				if (callback != null) {
					callback (null);
				}
				return;
			}

			var type = CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE);

			// Software number string sent with the batches, chosen by stored device type; null or
			// unlisted types keep the same value as "active".
			var softwareNumber = "700900";

			if (type != null) {
				switch (type) {
					case "act":
						softwareNumber = "700901";
						break;
					case "active":
						softwareNumber = "700900";
						break;
					case "classic":
						softwareNumber = "700904";
						break;
                    case "duo_round":
                    case "duo_square":
						softwareNumber = "700906";
						break;
					case "exec":
						softwareNumber = "700905";
						break;
					case "link":
						softwareNumber = "700903";
						break;
					case "vue":
						softwareNumber = "700902";
						break;
					case "axis":
						softwareNumber = "700907";
						break;
				}
			}

			var logReqBody = new DailyActivitiesLogBody (UserSession.AccessToken, softwareNumber);
			var updateBody = new DailyActivitiesLogBody (UserSession.AccessToken, softwareNumber);
			string userId = UserSession.UserId;



			IList<ActiveTimeItem> atis = FitnessBandDataManager.GetUnsyncedActiveTimeItems (userId);
			foreach (ActiveTimeItem ati in atis) {
				var updateItem = new DailyActivitiesLogBody.Active();
				updateItem.activeTime = ati.ActiveMinutes;
				// Seconds become milliseconds as long, since Unix seconds times 1000 do not fit in
				// an int.
				updateItem.endTime = ati.EndTime * 1000L;
				updateItem.startTime = ati.StartTime * 1000L;

				if (ati.IsCurrentHour) {
					if (ati.SyncedToWeb) {
						updateBody.active.Add(updateItem);
					} else {
						logReqBody.active.Add(updateItem);
					}
				} else if (ati.UpdateWeb) {
					updateBody.active.Add(updateItem);
				} else {
					logReqBody.active.Add(updateItem);
				}
			}
			
			IList<CalorieBurnedItem> calBurns = FitnessBandDataManager.GetUnsyncedCalorieBurnedItems (userId);
			foreach (CalorieBurnedItem cbi in calBurns) {
				var updateItem = new DailyActivitiesLogBody.CaloriesBurned();
				updateItem.activity = cbi.BurnType;
				updateItem.amount = cbi.Calories;
				updateItem.endTime = cbi.EndTime * 1000L;
				updateItem.startTime = cbi.StartTime * 1000L;

				if (cbi.IsCurrentHour) {
					if (cbi.SyncedToWeb) {
						updateBody.caloriesBurned.Add(updateItem);
					} else {
						logReqBody.caloriesBurned.Add(updateItem);
					}
				} else if (cbi.UpdateWeb) {
					updateBody.caloriesBurned.Add(updateItem);
				} else {
					logReqBody.caloriesBurned.Add(updateItem);
				}
				
			}

			IList<CalorieConsumedItem> calCons = FitnessBandDataManager.GetUnsyncedCalorieConsumeItems (userId);
			// only these are marked sent: an item with a food is left to the food sync
			var sentCalCons = new List<CalorieConsumedItem> ();
			foreach (CalorieConsumedItem cci in calCons) {
				// If there is an associated food item skip syncing this calorie consumed item
				FoodItem food = FitnessBandDataManager.GetFoodItem (cci.Id);
				if (food == null) {
					var updateItem = new DailyActivitiesLogBody.CaloriesConsumed();
					updateItem.amount = cci.Calories;
					updateItem.timeStamp = cci.Time * 1000L;
					sentCalCons.Add (cci);

					if (cci.UpdateWeb) {
						updateBody.caloriesConsumed.Add(updateItem);
					} else {
						logReqBody.caloriesConsumed.Add(updateItem);
					}
				}
			}

			IList<DistanceItem> distances = FitnessBandDataManager.GetUnsyncedDistanceItems (userId);
			foreach (DistanceItem di in distances) {
				var updateItem = new DailyActivitiesLogBody.Distance();
				updateItem.amount = di.Meters;
				updateItem.endTime = di.EndTime * 1000L;
				updateItem.startTime = di.StartTime * 1000L;

				if (di.IsCurrentHour) {
					if (di.SyncedToWeb) {
						updateBody.distance.Add(updateItem);
					} else {
						logReqBody.distance.Add(updateItem);
					}
				} else if (di.UpdateWeb) {
					updateBody.distance.Add(updateItem);
				} else {
					logReqBody.distance.Add(updateItem);
				}
			}
			
			IList<SleepItem> sleeps = FitnessBandDataManager.GetUnsyncedSleepItems (userId);
			foreach (SleepItem si in sleeps) {
				if (si.Type == null) {
					continue;
				}

				var updateItem = new DailyActivitiesLogBody.Sleep();
				updateItem.endTime = si.EndTime * 1000L;
				updateItem.startTime = si.StartTime * 1000L;
				updateItem.type = si.Type;

				if (si.IsCurrentHour) {
					if (si.SyncedToWeb) {
						updateBody.sleep.Add(updateItem);
					} else {
						logReqBody.sleep.Add(updateItem);
					}
				} else if (si.UpdateWeb) {
					updateBody.sleep.Add(updateItem);
				} else {
					logReqBody.sleep.Add(updateItem);
				}
			}
			
			IList<StepItem> steps = FitnessBandDataManager.GetUnsyncedStepItems (userId);
			foreach (StepItem si in steps) {
				var updateItem = new DailyActivitiesLogBody.Steps();
				updateItem.endTime = si.EndTime * 1000L;
				updateItem.startTime = si.StartTime * 1000L;
				updateItem.steps = si.Steps;

                if (si.IsCurrentHour) {
					if (si.SyncedToWeb) {
						updateBody.steps.Add(updateItem);
					} else {
						logReqBody.steps.Add(updateItem);
					}
				} else if (si.UpdateWeb) {
					updateBody.steps.Add(updateItem);
				} else {
					logReqBody.steps.Add(updateItem);
				}
			}

			IList<HeartRateItem> heartRate = FitnessBandDataManager.GetUnsyncedHeartRateItems (userId);
			foreach (HeartRateItem hri in heartRate) {
                var updateItem = new DailyActivitiesLogBody.HeartRate();
                updateItem.endTime = hri.EndTime * 1000L;
                updateItem.startTime = hri.StartTime * 1000L;
                updateItem.heartRate = hri.HeartRateBpm;

                if (hri.UpdateWeb) {
					updateBody.heartRate.Add(updateItem);
				} else {
					logReqBody.heartRate.Add(updateItem);
				}
			}

			// The update request is sent only after the log request answers, whatever that answer
			// was; both results are checked together.
			new DailyActivityLogRequest (logReqBody).Execute (logResponse => {
				new DailyActivitiesUpdateRequest (updateBody).Execute (updateResponse => {
					if (logResponse == null || updateResponse == null) {
						if (callback != null) {
							callback (null);
						}
						return;
					}

					foreach (ActiveTimeItem ati in atis) {
						// SyncedToWeb is true when a new item's log request succeeded or the
						// update succeeded. UpdateWeb stays true if the update failed and is
						// always true for a current-hour item. Example: a current-hour step item
						// sent by log with success becomes synced with UpdateWeb true, so its next
						// send is an update.
						ati.SyncedToWeb = (!ati.UpdateWeb && logResponse.success) || updateResponse.success;
						ati.UpdateWeb = (ati.UpdateWeb && !updateResponse.success) || ati.IsCurrentHour;
						FitnessBandDataManager.SaveActiveTimeItem (ati);
					}
					foreach (CalorieBurnedItem cbi in calBurns) {
						cbi.SyncedToWeb = (!cbi.UpdateWeb && logResponse.success) || updateResponse.success;
						cbi.UpdateWeb = (cbi.UpdateWeb && !updateResponse.success) || cbi.IsCurrentHour;
						FitnessBandDataManager.SaveCalorieBurnedItem (cbi);
					}
					foreach (CalorieConsumedItem cci in sentCalCons) {
						cci.SyncedToWeb = (!cci.UpdateWeb && logResponse.success) || updateResponse.success;
						// Intake and heart-rate items have no current-hour rule, so UpdateWeb is
						// cleared once the update succeeds.
						cci.UpdateWeb = (cci.UpdateWeb && !updateResponse.success);
						FitnessBandDataManager.SaveCalorieConsumedItem (cci);
					}
					foreach (DistanceItem di in distances) {
						di.SyncedToWeb = (!di.UpdateWeb && logResponse.success) || updateResponse.success;
						di.UpdateWeb = (di.UpdateWeb && !updateResponse.success) || di.IsCurrentHour;
						FitnessBandDataManager.SaveDistanceItem (di);
					}
					foreach (SleepItem si in sleeps) {
						si.SyncedToWeb = (!si.UpdateWeb && logResponse.success) || updateResponse.success;
						si.UpdateWeb = (si.UpdateWeb && !updateResponse.success) || si.IsCurrentHour;
						FitnessBandDataManager.SaveSleepItem (si);
					}
					foreach (StepItem si in steps) {
						si.SyncedToWeb = (!si.UpdateWeb && logResponse.success) || updateResponse.success;
						si.UpdateWeb = (si.UpdateWeb && !updateResponse.success) || si.IsCurrentHour;
						FitnessBandDataManager.SaveStepItem (si);
					}
					foreach (HeartRateItem hri in heartRate) {
						hri.SyncedToWeb = (!hri.UpdateWeb && logResponse.success) || updateResponse.success;
						hri.UpdateWeb = (hri.UpdateWeb && !updateResponse.success);
						FitnessBandDataManager.SaveHeartRateItem (hri);
					}
					
					if (callback != null) {
						callback (logResponse);
					}
				});
			});
		}

		/// <summary>
		/// Pulls the last month of workouts from the web, then uploads local ones not yet synced.
		/// </summary>
		public void SyncWorkoutsWithWeb ()
		{
			SyncWorkoutsFromWeb (SyncUnsyncedWorkoutsToWeb);
		}

		/// <summary>
		/// Not signed in: the callback runs at once. Otherwise a background thread requests
		/// activity logs for the last month, saves each one not already stored and then calls the
		/// callback, on whatever thread the reply arrives.
		/// </summary>
		public void SyncWorkoutsFromWeb (Action callback)
		{
			if (!IsAuthenticated())
			{
				if (callback != null)
				{
					callback();
				}
				return;
			}

			var thread = new Thread(new ThreadStart(delegate {
				string userId = UserSession.UserId;
				DateTime endDate = DateTime.Now;
				DateTime startDate = DateTimeUtils.DatePlusMonths(endDate, -1);
				long startDateUnix = DateTimeUtils.DateTimeToUnixTime(startDate);

				// The start is passed in milliseconds.
				var request = new ActivityLogsRequestCore(UserSession.AccessToken, 0, startDateUnix * 1000, string.Empty, string.Empty);
				request.ExecuteList(response => {
					if (response == null || response.Count == 0) {
						// nothing to take from the web: the workouts not sent yet still go
						if (callback != null) {
							callback();
						}
						return;
					}

					IList<WorkoutItem> workoutItems = FitnessBandDataManager.GetWorkoutItems (userId, startDate, endDate, false);

					// && binds tighter than ||, so the filter drops walks lasting exactly
					// SECONDS_PER_HOUR * 1000 milliseconds and every sleep entry.
					foreach (var w in response.Where(x => !(x.type == "walk" && (x.duration == DateTimeUtils.SECONDS_PER_HOUR * 1000) || x.type == "sleep")))
					{
						// Web times are milliseconds; entries ending before the window start are
						// skipped.
						if ((w.end / 1000) < startDateUnix) {
							continue;
						}

						bool didExist = false;
						// Matching continues over every local item, so all items sharing the
						// entry's start and end receive its web id.
						foreach (WorkoutItem wi in workoutItems) {
							if (w.id == wi.WebWorkoutId) {
								didExist = true;
							// support old workouts without WebWorkoutId set, 
							// these old workouts were most likely generated on web so just set the WebWorkoutId now.
							} else if (wi.EndTime == w.end / 1000 && wi.StartTime == w.start / 1000) {
								didExist = true;
								wi.WebWorkoutId = w.id;
								wi.SyncedToWeb = true;
								FitnessBandDataManager.SaveWorkoutItem (wi);
							}
						}
						if (didExist) {
							Logger.L("SyncingLayer", "Got a workout from web that already exists in the database, not saving.");
							continue;
						}

						Logger.L("SyncingLayer", "Got a workout from web that doesn't exist in the database. Saving.");
						// Times and duration are converted from milliseconds to whole seconds, and
						// speed is kilometres over hours.
						var workout = new WorkoutItem();
						workout.Title = w.type;
						workout.CaloriesBurned = (int)w.summary.total_calories;
						workout.AverageSpeedKph = ((w.summary.total_meters / 1000) / (w.duration / 1000 / 3600));
						workout.Duration = (int)(w.duration / 1000);
						workout.EndTime = (int)(w.end / 1000);
						workout.MaxSpeedKph = 0;
						workout.Meters = (int)w.summary.total_meters;
						workout.RestDuration = 0;
						workout.StartTime = (int)(w.start / 1000);
						workout.Steps = 0;
						workout.TimesRested = 0;
						workout.UserId = userId;
						workout.SyncedToWeb = true;
						workout.WebWorkoutId = w.id;
						workout.ElevationGain = w.summary.total_elevation_gain;
						workout.AverageHeartRate = w.summary.average_bpm;
						workout.MaxHeartRate = w.summary.max_bpm;
						
						double maxBpm = 0;
						foreach (var stat in w.stats.bpm) {
							if (stat.value > maxBpm) {
								maxBpm = stat.value;
							}
						}
						
						double prevOffset = 0;
						double avgWatts = 0;
						foreach (var stat in w.stats.watts) {
							avgWatts += stat.value * (stat.offset - prevOffset);
							prevOffset = stat.offset;
						}
						if (prevOffset > 0) {
							avgWatts /= prevOffset;
						}
						
						FitnessBandDataManager.SaveWorkoutItem(workout);
					}

					if (callback != null) {
						callback();
					}
				});
			}));
			thread.Start ();
		}

		/// <summary>
		/// Uploads each unsynced workout as a "run" with per-minute stats, each request sent
		/// without waiting for the others; any non-null response marks that workout synced,
		/// whatever its success flag.
		/// </summary>
		public void SyncUnsyncedWorkoutsToWeb ()
		{
			if (!IsAuthenticated()) {
				return;
			}
			
			string accessToken = UserSession.AccessToken;
			string userId = UserSession.UserId;
			IList<WorkoutItem> unsyncedWorkouts = FitnessBandDataManager.GetUnsyncedWorkoutItems (userId, false);
			int count = unsyncedWorkouts.Count;
			foreach (WorkoutItem workout in unsyncedWorkouts) {
				// Breakdown items are loaded first because WorkoutItemToLogActivityStats reads
				// them and needs the list to be non-null.
				workout.BreakDownItems = 
					new List<WorkoutBreakDownItem>(FitnessBandDataManager.GetWorkoutBreakDownItems (workout.Id));

				var stats = WorkoutItemToLogActivityStats(workout);
				ulong startTime = ((ulong)workout.StartTime) * 1000;
				ulong endTime = ((ulong)workout.EndTime) * 1000;
				int duration = workout.Duration * 1000;
				var request = new ActivityLogRequest(accessToken, null, duration, "run", startTime, endTime, stats, true);
                request.Execute(response => {
					if (response != null)
					{
						workout.SyncedToWeb = true;
						FitnessBandDataManager.SaveWorkoutItem(workout);
					}
				});
			}
		}

        /// <summary>
        /// Turns per-minute breakdown items into speed controls at 60-second steps; when a step
        /// reaches the workout duration, a closing control at the duration is added and the loop
        /// stops. BreakDownItems must be non-null.
        /// </summary>
        public List<bellalio.NewWorkoutsResponse.Control> WorkoutItemToControls(WorkoutItem data)
        {
            var controls = new List<NewWorkoutsResponse.Control>();

            for (int i = 0; i < data.BreakDownItems.Count; i++)
            {
                var control = new NewWorkoutsResponse.Control();
                var seconds = i * 60;
                if (seconds >= data.Duration)
                {
                    control.type = NewWorkoutsResponse.Control.MPS;
                    control.at = data.Duration;
                    control.value = (data.BreakDownItems[data.BreakDownItems.Count - 1].AverageSpeedKph * 1000 / 3600);
                    controls.Add(control);
                    break;
                }

                control.type = NewWorkoutsResponse.Control.MPS;
                control.at = seconds;
                control.value = data.BreakDownItems[i].AverageSpeedKph;
                controls.Add(control);
            }

            return controls;
        }

		/// <summary>
		/// Builds the per-minute stats series in milliseconds. Each minute adds a speed point (kph
		/// * 1000 / 3600, so 12 kph is 3.33 m/s) and a heart rate; from the second minute, metres
		/// grow by the previous minute's speed * 60, capped at the workout total. Zero points at
		/// 0:00 open the metres, incline, steps and calories series, and closing points at the
		/// duration hold the totals and the last minute's speed and heart rate.
		/// </summary>
		public LogActivityStats WorkoutItemToLogActivityStats(WorkoutItem data) 
		{
			var stats = new LogActivityStats();

            // add default values for 0:00
            stats.meters.Add(new bellalio.LogActivityStats.Value(0, 0));
            stats.incline.Add(new bellalio.LogActivityStats.Value(0, 0));
            stats.steps.Add(new bellalio.LogActivityStats.Value(0, 0));
            stats.calories.Add(new bellalio.LogActivityStats.Value(0, 0));

            double metersTotal = 0;

			for (int i = 0; i < data.BreakDownItems.Count; i++)
			{
				var miliSeconds = i * 60 * 1000;

                if (miliSeconds >= data.Duration * 1000)
				{
					break;
				}

                // add the total meters to the total meters if we are over 0:00.
                if (i > 0)
                {
                    // mps has no 0:00 seed, so mps[i - 1] is the previous minute's speed; seeding
                    // it would shift this index. Example: 12 kph in minute 0 adds 200 m at 60000
                    // ms.
                    metersTotal += (stats.mps[i - 1].value * 60);
                    metersTotal = metersTotal > data.Meters ? data.Meters : metersTotal;
                    stats.meters.Add(new LogActivityStats.Value(miliSeconds, metersTotal));
                }

                double mps = (data.BreakDownItems[i].AverageSpeedKph * 1000) / 3600;
                stats.mps.Add(new LogActivityStats.Value(miliSeconds, mps));

                int heartRate = data.BreakDownItems[i].HeartRate;
				stats.bpm.Add(new LogActivityStats.Value(miliSeconds, heartRate));
			}

			stats.meters.Add(new LogActivityStats.Value(data.Duration * 1000, data.Meters));
			if (data.BreakDownItems.Count > 0)
			{
                stats.mps.Add(new bellalio.LogActivityStats.Value (data.Duration * 1000, (data.BreakDownItems[data.BreakDownItems.Count - 1].AverageSpeedKph * 1000) / 3600));
				stats.bpm.Add(new LogActivityStats.Value(data.Duration * 1000, data.BreakDownItems[data.BreakDownItems.Count - 1].HeartRate));
			}
			stats.incline.Add(new LogActivityStats.Value(data.Duration * 1000, 0));
            stats.steps.Add(new bellalio.LogActivityStats.Value (data.Duration * 1000, data.Steps));
            stats.calories.Add(new bellalio.LogActivityStats.Value(data.Duration * 1000, data.CaloriesBurned));

			return stats;
		}
		
		/// <summary>
		/// Builds a web WorkoutLog from a stored workout: millisecond start, end and duration, a
		/// software number chosen by whether the device type is "act", and meters, mps, incline and
		/// bpm summaries. Each breakdown minute adds its speed * 60 to the metres before its point
		/// is recorded, capped at the distance. A null BreakDownItems is allowed and gives only the
		/// opening and closing points.
		/// </summary>
		public static WorkoutLog WorkoutItemToWorkoutLog (WorkoutItem data) {
			var type = CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE);

			var softwareNumber = type == "act" ? "700901" : "700900";
			int swInt = 0;
			Int32.TryParse(softwareNumber, out swInt);

			WorkoutLog workoutLog = new WorkoutLog();
			workoutLog.log.calories = data.CaloriesBurned;
			workoutLog.log.distance = (double)data.Meters;
			workoutLog.log.startTime = ((long)data.StartTime) * 1000;
			workoutLog.log.endTime = ((long)data.EndTime) * 1000;
			workoutLog.log.duration = workoutLog.log.endTime - workoutLog.log.startTime;
			workoutLog.log.finished = true;
			workoutLog.log.title = FitnessBandService.ReplaceTextForProduct("Vendor Workout");
			workoutLog.log.type = "run";
			workoutLog.log.softwareNumber = swInt;
			
			double metersTotal = 0;
			
			var metersSummary = new WorkoutLog.Log.Summary();
			var metersPerSecondSummary = new WorkoutLog.Log.Summary();
			var inclineSummary = new WorkoutLog.Log.Summary();
			var heartRateSummary = new WorkoutLog.Log.Summary();
			metersSummary.type = "meters";
			metersPerSecondSummary.type = "mps";
			inclineSummary.type = "inc";
			heartRateSummary.type = "bpm";

            metersSummary.values.Add(new double[2] {workoutLog.log.startTime, 0});
            metersPerSecondSummary.values.Add(new double[2] { workoutLog.log.startTime, 0 });
            inclineSummary.values.Add(new double[2] { workoutLog.log.startTime, 0 });

			for (int i = 0; data.BreakDownItems != null && i < data.BreakDownItems.Count; i++) {
				long milliSeconds = workoutLog.log.startTime + ((i) * 60 * 1000);

				// prevent breakdown item milliseconds from exceeding the workout value
				if (milliSeconds > workoutLog.log.endTime) {
					break;
				}

				double meterPerSecond = (data.BreakDownItems [i].AverageSpeedKph * 1000) / 3600;

				metersTotal += (meterPerSecond * 60);
				metersTotal = metersTotal > workoutLog.log.distance ? workoutLog.log.distance : metersTotal;

				metersSummary.values.Add (new double[]{milliSeconds, metersTotal});
				metersPerSecondSummary.values.Add (new double[]{milliSeconds, meterPerSecond});
			}

            metersSummary.values.Add(new double[] { workoutLog.log.endTime, workoutLog.log.distance});

			if (data.BreakDownItems != null && data.BreakDownItems.Count > 0) {
				metersPerSecondSummary.values.Add (new double[]{workoutLog.log.endTime, (data.BreakDownItems [data.BreakDownItems.Count - 1].AverageSpeedKph * 1000) / 3600});
			}

            // we don't record incline, always record at 0
			inclineSummary.values.Add (new double[]{workoutLog.log.endTime, 0});

			workoutLog.AddSummary(metersSummary);
			workoutLog.AddSummary(metersPerSecondSummary);
			workoutLog.AddSummary(inclineSummary);
			workoutLog.AddSummary(heartRateSummary);

			return workoutLog;
		}

		/// <summary>
		/// Remembers a non-null id and registers the remembered one whenever signed in, so
		/// SendPushNoteId(null) after login resends it. The request has no callback.
		/// </summary>
		public void SendPushNoteId (string pushNoteId)
		{
			if (pushNoteId != null) {
				this.pushNoteId = pushNoteId;
			}
			if (this.pushNoteId != null && IsAuthenticated ()) {
				string language = string.Empty;
				bool isSandbox = false;
				isSandbox = true;
				var request = new NewRegisterPushNoteIdRequest(UserSession.AccessToken, UserSession.UserId, this.pushNoteId, isSandbox, language);
                request.Execute(null);
			}
		}

		/// <summary>
		/// Uses the remembered id and only while signed in, which is why Logout calls it before
		/// resetting the session.
		/// </summary>
		public void DeregisterPushNoteId ()
		{
			if (pushNoteId != null && IsAuthenticated ()) {
				string language = string.Empty;
				bool isSandbox = false;
				isSandbox = true;
				
                var request = new NewUnregisterPushNoteIdRequest(UserSession.AccessToken, UserSession.UserId, pushNoteId, isSandbox, language);
                request.Execute(null);
			}
		}

        private string GetiOSAppIdentifier ()
        {
            return "inhouse";
        }

		/**
		 * Calls a web service request asynchronously, distributing the result in a callback param,
		 *
		 * @param callback
		 * List<NewUserLogResponse>[0]
		 */
		public void GetLastWeight (Action<List<NewUserLogResponse>> callback)
		{
			// Only runs when signed in; otherwise the callback is never called. The session is
			// captured now, and a parsed first entry is written to its user's WeightKg before the
			// callback receives the raw list.
			if (IsAuthenticated())
			{
				var session = this.UserSession;

				var request = new UserLogsQueryRequest(
					              this.UserSession.AccessToken,
					              (ulong)DateTimeUtils.DateTimeToUnixTimeMilli(DateTime.Now),
					              null,
					              UserLogsQueryRequest.Type.WEIGHT);
				request.Execute(response => {

					if (response == null || response.Count == 0) {
						if (callback != null) {
							callback (response);
						}
						return;
					}

					if (response[0] != null && session.User != null) {
						Double weight;
						// Invariant culture makes a value such as "72.5" parse the same under any
						// device locale; an unparseable value leaves weight at 0, and that 0 is
						// stored.
						Double.TryParse(response[0].value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out weight);
						session.User.WeightKg = weight;
					}

					if (callback != null) {
						callback (response);
					}
				});
			}
		}

		// width, height, large, medium (>100x100) or small, tiny (<100x100)
		public void GetUserProfile (string id, string size, Action<string, Uri> callback)
		{
			// Without a token the callback gets (null, null) at once.
			if (!String.IsNullOrEmpty (UserSession.AccessToken)) {
				new UserProfileRequest (UserSession.AccessToken, id, size).Execute (callback);
			} else {
				callback (null, null);
			}
		}

		public void SleepDataReceived (SleepData sleepData)
		{
			if (IsAuthenticated())
			{
				FitnessBandDataManager.SaveSleepData(sleepData, UserSession.UserId);
			}
		}

		public IList<WorkoutBreakDownItem> GetWorkoutBreakDownItems ()
		{
			if (IsAuthenticated())
			{
				return FitnessBandDataManager.GetWorkoutBreakDownItems();
			}
			return null;
		}

		public IList<WorkoutItem> GetWorkoutItems ()
		{
			if (IsAuthenticated())
			{
				return FitnessBandDataManager.GetWorkoutItems(UserSession.UserId, false);
			}
			return null;
		}
		
		/// <summary>
		/// Exact start and end match in Unix seconds, with no sign-in check.
		/// </summary>
		public bool WorkoutExists(DateTime startTime, DateTime endTime)
		{
			int start = DateTimeUtils.DateTimeToUnixTime (startTime);
			int end = DateTimeUtils.DateTimeToUnixTime (endTime);
			WorkoutItem existingItem = FitnessBandDataManager.GetWorkoutItem (UserSession.UserId, start, end, false);
			
			return existingItem != null;
		}

		public IList<SleepItem> GetSleepItems (DateTime start, DateTime end)
		{
			if (IsAuthenticated())
			{
				return FitnessBandDataManager.GetSleepItems(UserSession.UserId, start, end);
			}
			return null;
		}

		public IList<SleepItem> GetSleepItems ()
		{
			if (IsAuthenticated())
			{
				return FitnessBandDataManager.GetSleepItems(UserSession.UserId);
			}
			return null;
		}

		public void RunDataReceived(RunData runData)
		{
			if (IsAuthenticated())
			{
				FitnessBandDataManager.SaveRunData(runData, UserSession.UserId);
			}
		}

		public void SleepDataReceived(List<SleepItem> sleepItems)
		{
			if (IsAuthenticated())
			{
				// Items spanning 12 hours (43200 seconds) or more are dropped; the rest get the
				// user id and are saved.
				foreach (var si in sleepItems.Where(x => x.EndTime - x.StartTime < 43200))
				{
					si.UserId = UserSession.UserId;
					FitnessBandDataManager.SaveSleepItem(si);
				}
			}
		}

		/// <summary>
		/// Downloads goals, stores them marked as synced to the web and passes them to the
		/// callback; a null reply or no sign-in gives callback(null).
		/// </summary>
		public void GetUserGoalsFromWeb (Action<DeviceGoals> callback)
		{
			if (IsAuthenticated())
			{
				string accessToken = UserSession.AccessToken;
				string userId = UserSession.UserId;
				
				var request = new UserGoalsRequest(accessToken);
                request.Execute(response => {
					if (response == null) {
						if (callback != null) {
							callback(null);
						}
						return;
					}
					
					var deviceGoals = new DeviceGoals();
					deviceGoals.UserId = userId;
					deviceGoals.CaloriesBurned = response.goals.caloriesBurned;
					deviceGoals.CaloriesConsumed = response.goals.caloriesConsumed;
					deviceGoals.NetCalories = deviceGoals.CaloriesBurned - deviceGoals.CaloriesConsumed;
					deviceGoals.Meters = response.goals.meters;
					deviceGoals.NetCalories = response.goals.netCalories;
					deviceGoals.Steps = response.goals.steps;
					deviceGoals.SleepMinutes = response.goals.sleep;
					deviceGoals.SyncedToWeb = true;
					FitnessBandDataManager.SaveDeviceGoals(deviceGoals);
					if (callback != null) {
						callback(deviceGoals);
					}
                });
			}
			else if (callback != null)
			{
				callback(null);
			}
		}

		public void GetUserFollowing (Action<UserFollowingResponse> callback)
		{
			if (IsAuthenticated())
			{
				new UserFollowingRequest(UserSession.AccessToken).Execute (callback);
			}
			else if (callback != null)
			{
				callback(null);
			}
		}
		
		public void GetUserFollowingById (string id, Action<NewUserFollowingResponse> callback)
		{
			if (IsAuthenticated())
			{
				new NewUserFollowingRequest(UserSession.AccessToken, id).Execute (callback);
			}
			else if (callback != null)
			{
				callback(null);
			}
		}

		public void GetConversation (string conversationId, Action<NewConversationResponse> callback)
		{
			// Nothing is sent and the callback is never called without a token or a conversation
			// id.
			if (IsAuthenticated() && !String.IsNullOrEmpty(conversationId))
			{
				string accessToken = UserSession.AccessToken;

				var request = new NewConversationRequest(conversationId, accessToken);
				request.Execute(callback);
			}
		}
		
		public void GetAllCurrentUserConversations (Action<ConversationsForUserResponse> callback)
		{
			if (IsAuthenticated())
			{
				string accessToken = UserSession.AccessToken;
				var request = new ConversationsForUserRequest(accessToken);
				request.Execute(callback);
			}
		}
		
		/// <summary>
		/// On SET_SETTINGS_TO_DEVICE the strides are recomputed and sent.
		/// </summary>
		private void OnWatchSettingSet (object obj)
		{
            SetFitnessBandCalibrationBasedOnUser();
		}

		/// <summary>
		/// Handles RENEW_USER_INFO_REQUEST; async void, so the renewal runs without the sender
		/// waiting.
		/// </summary>
		public async void HandleRenewUserInfoRequest (object obj)
		{
			Logger.L("SyncingLayer", "Auth chain / User object: Got an unauthorized response. Renewing access token...");
			await RenewUserInfoAsync();
		}


		/// <summary>
		/// Renews the token one caller at a time: the flag is tested and set under the lock, so a
		/// concurrent call returns at once without waiting or broadcasting. When renewal ends,
		/// USER_INFO_RENEWED carries the current token and the flag is cleared.
		/// </summary>
		public async Task RenewUserInfoAsync()
		{
			lock (locker) 
			{
				if (updating)
				{
					return;
				}
				updating = true;
			}

			await RenewAccessTokenAsync();
			MessageManager.SendMessage("USER_INFO_RENEWED", UserSession.AccessToken);
			updating = false;
		}

		/// <summary>
		/// Zeroes the stored walk and run calibration so SetFitnessBandCalibrationBasedOnUser falls
		/// back to height-based strides; a calibration record must already exist.
		/// </summary>
		public void SetFitnessBandCalibrationToDefaults() {
			CalibrationInput input = FitnessBandDataManager.GetCalibrationInput(this.UserSession.UserId);
			input.WalkSteps = 0;
			input.WalkDistMeters = 0;
			input.RunSteps = 0;
			input.RunDistMeters = 0;
			FitnessBandDataManager.SaveCalibrationInput(input);
			
			SetFitnessBandCalibrationBasedOnUser();
		}

		/// <summary>
		/// Sends walk and run strides in centimetres: 75 and 90 without personal data, otherwise
		/// derived from height, unless a calibration with positive steps and distance overrides
		/// each. Example: 1.80 m gives walk (int)74.7 = 74 and run 97 for "male" or 92 otherwise.
		/// Nothing is sent when not signed in; exceptions are logged and swallowed.
		/// </summary>
		public void SetFitnessBandCalibrationBasedOnUser() {
			try {
				if (IsAuthenticated()) {
					var session = this.UserSession;
					int walkStride = 75, runStride = 90;
					if (session.User != null && session.User.personal != null) {
						// Walk stride is 41.5% height
						walkStride = (int)(0.415 * session.User.personal.height * 100);
						
						// Run stride is 54.4% height for men, 51.4% for women
						if ("male".Equals(session.User.personal.gender)) {
							runStride = (int)(0.544 * session.User.personal.height * 100);
						} else {
							runStride = (int)(0.514 * session.User.personal.height * 100);
						}
					}
					
					CalibrationInput input = FitnessBandDataManager.GetCalibrationInput(session.UserId);
				
					// Calculate stride on device
					if (input != null) {
						if (input.WalkSteps > 0 && input.WalkDistMeters > 0) {
							walkStride = input.WalkStride;
						}
						if (input.RunSteps > 0 && input.RunDistMeters > 0) {
							runStride = input.RunStride;
						}
					}

					FitnessBandConnection.RegulateStride(walkStride, runStride);
				}
			} catch (Exception exc) {
				Logger.L("SyncingLayer", "SetFitnessBandCalibrationBasedOnUser() - exc: " + exc.ToString());
				GAUtil.LogCrash("DEVICE_CALIBRATION", "SetFitnessBandCalibrationBasedOnUser() - exc: " + exc.ToString());
			}
		}

		public bool IsPairedToCurrentDevice() {
			return FitnessBandConnection.IsPairedToCurrentDevice();
		}

		#region AutoWorkout and ManualWorkout

		/// <summary>
		/// Stores and logs the setting locally without sending it to the band; true for any
		/// non-null setting.
		/// </summary>
		public bool SetAutoWorkoutSettings (FitnessBandSetting setting)
		{
			if (setting == null) {
				return false;
			}
			
			if (FitnessBandDataManager != null)
			{
				FitnessBandDataManager.SaveFitnessBandSetting(setting);
			}
			LogSetSetting(setting);
            
			return true;
		}

		#endregion

		#region Notification

		/// <summary>
		/// Fetches web notifications and saves them, enriching message, workout and challenge
		/// types, then counts unviewed ones together with local notifications and broadcasts that
		/// count. REFRESH_FENREVIO_NOTIFICATIONS is sent at once, before the reply arrives.
		/// </summary>
		public void RefreshNotifications ()
		{
			if (IsAuthenticated () && UserIdIsValid ()) {
				var request = new NotificationsRequest (UserSession.AccessToken);
                request.Execute(response => {
                    // isUpdating drops a reply that arrives while another is still being
                    // processed.
                    if (response == null || isUpdating) {
                        return;
                    }
					isUpdating = true;
					
					var tempItems = new List<NotificationListItemModel> ();

                    if (response.docs != null) {
                        foreach (NotificationResponse.Docs doc in response.docs) {
                            // Discarded and follow notifications are neither saved nor counted.
                            if (doc.discarded || doc.type == "follow") {
                                continue;
                            }
                            var item = SaveNotification (doc);

						// A null save means no valid user; the loop stops, but local notifications
						// are still counted.
						if(item == null) {
							break;
						}

                            if ("message".Equals(doc.type)) {
                                // The conversation id is the last segment of targetUrl: "a/b/c"
                                // gives "c", and with no slash the whole string.
                                item.ConversationID = doc.targetUrl.Substring (doc.targetUrl.LastIndexOf ("/") + 1);

                                if (doc.meta.user._id != null) {
                                    // The icon is a profile-image address built from the sender's
                                    // id, with the access token in its query string.
                                    item.IconResource = "https://api.vendor.example/user/profile/medium/" + doc.meta.user._id + "?access_token=" + UserSession.AccessToken;
                                }

                                SaveNotification(item);
                            } else if ("workout".Equals(doc.type)) {
                                item.IconResource = "ic_goal_workout_notification.png";
                                item.Title = Vernacular.Catalog.GetString("Goal Workout");
                                item.Msg = doc.meta.workoutName;
                                item.Steps = doc.meta.steps;
                                item.WorkoutId = doc.meta.workoutId;

                                SaveNotification(item);
                            } else if ("challenge".Equals(doc.type)) {
                                if (doc.meta.user._id != null) {
                                    item.IconResource = "https://api.vendor.example/user/profile/medium/" + doc.meta.user._id + "?access_token=" + UserSession.AccessToken;
                                }

                                SaveNotification(item);
                            }
                            else {
                                // Other types are saved above but left out of the count.
                                continue;
                            }
                            
                            if (item != null && !item.IsDeleted) {
                                tempItems.Add (item);
                            }
                        }
                    }
					
					var notesNotFromWeb = new List<NotificationListItemModel> ();
					notesNotFromWeb = GetNotificationsNotFromWeb();
					
					foreach (var note in notesNotFromWeb) {
						tempItems.Add(note);
					}


					UpdateNoteCount (tempItems);

					isUpdating = false;
				});
			}

			MessageManager.SendMessage (SyncMessageManagerConsts.REFRESH_FENREVIO_NOTIFICATIONS);
		}

		/// <summary>
		/// Counts items neither viewed nor deleted and broadcasts the number.
		/// </summary>
		public void UpdateNoteCount (List<NotificationListItemModel> tempItems)
		{
			int count = 0;
			
			for (int j = 0; j < tempItems.Count; j++) {
				if (!tempItems [j].HasBeenViewed && !tempItems [j].IsDeleted) {
					count++;
				}
			}
			
			MessageManager.SendMessage (SyncMessageManagerConsts.FENREVIO_NEW_NOTIFICATION_MESSAGE, count);
		}

		#endregion

		
		/// <summary>
		/// Guard for RenewUserInfoAsync, read and set under locker.
		/// </summary>
		private bool updating;
		/// <summary>
		/// Guard for RefreshNotifications replies.
		/// </summary>
		private bool isUpdating = false;

		#region global workout items

		private const string PREFS_PREMIUM = "PREFS_PREMIUM";
		
		private bool userIsPremium;

		/// <summary>
		/// The preference is the source of truth when present; the field only answers while no
		/// value has ever been stored.
		/// </summary>
		public bool UserIsPremium {
			get {
				if (UserPrefs.Contains (PREFS_PREMIUM)) {
					userIsPremium = UserPrefs.GetBool (PREFS_PREMIUM);
				}
				return userIsPremium;
			}
			set {
				userIsPremium = value;
				UserPrefs.PutBool (PREFS_PREMIUM, value);
			}
		}

		#endregion

		#region WebApp2.0

		public IEnumerable<CoreMessageItem> GetCoreMessagesItem (string conversationId)
		{
			return FitnessBandDataManager.GetCoreMessagesItem (conversationId);
		}

		public IEnumerable<CoreMessagePerson> GetCoreMessagesPerson (string userId)
		{
			return FitnessBandDataManager.GetCoreMessagingPerson (userId);
		}

		public IEnumerable<CoreConversationItem> GetCoreConversationItem ()
		{
			return FitnessBandDataManager.GetCoreConversationItem ();
		}

		public IEnumerable<CoreMessageParticipants> GetCoreMessagesParticipant (string conversationId)
		{
			return FitnessBandDataManager.GetCoreMessagesParticipant (conversationId);
		}

		public int DeleteCoreConversationItem (string conversationId)
		{
			return FitnessBandDataManager.DeleteCoreConversationItem (conversationId);
		}

		public List<FollowersItem> GetLocalFollowers ()
		{
			return FitnessBandDataManager.GetFollowers ();
		}
		
		/// <summary>
		/// Same mirroring as UpdateLocalFriends, for followers.
		/// </summary>
		public void UpdateLocalFollowers (List<FollowersItem> followersItems)
		{
			if (followersItems == null) {
				return;
			}
			
			followersItems.ForEach (i => FitnessBandDataManager.SaveFollower (i));
			
			var itemsNotInResponse = GetLocalFollowers ().Where (i => 
				                         !followersItems.Any (i2 => i2.UserId == i.UserId)
			).
				ToList ();
			itemsNotInResponse.ForEach(i=>FitnessBandDataManager.DeleteFollower(i));
		}

		public int SaveCoreConversation (CoreConversationItem item)
		{
			return FitnessBandDataManager.SaveCoreConversation (item);
		}

		public int SaveCoreMessage (CoreMessageItem item)
		{
			return FitnessBandDataManager.SaveCoreMessage (item);
		}

		public int SaveCoreMessagePerson (CoreMessagePerson item)
		{
			return FitnessBandDataManager.SaveCoreMessagePerson (item);
		}

		public int SaveCoreMessageParticipant (CoreMessageParticipants item)
		{
			return FitnessBandDataManager.SaveCoreMessageParticipant (item);
		}

		public void UnsubscribeFromConversation (string conversationId, Action<FenrevioResponse> callback)
		{
			if (IsAuthenticated ()) {
				string accessToken = UserSession.AccessToken;

				var request = new ConversationUnsubscribeRequest (conversationId, accessToken);
				request.Execute (callback);
			}
		}
		
		public void NewUnsubscribeFromConversation (string conversationId, Action<FenrevioResponse> callback)
		{
			if (IsAuthenticated ()) {
				string accessToken = UserSession.AccessToken;
				var request = new NewConversationUnsubscribeRequest (conversationId, accessToken);
				request.Execute (callback);
			}
		}
				
		#endregion
		#region Settings

		private const string PREFS_USER_SESSION_VERSION = "PREFS_USER_SESSION_VERSION";
		private const int USER_SESSION_VERSION = 2;

		/// <summary>
		/// One-time migration: while the stored session version is below 2, credentials from the
		/// single stored user are copied into UserSession, then version 2 is recorded even when no
		/// user existed, so it does not run again. Zero or several stored users copy nothing.
		/// </summary>
		public void MigrateToLatestUserSessionVersion ()
		{
			if (CrossPrefs.getInt(PREFS_USER_SESSION_VERSION) < USER_SESSION_VERSION)
			{
				IList<UserDetailsResponse.User> userList = FitnessBandDataManager.GetUsers();
				bool atLeastOneUser = userList.Count == 1;
				if (atLeastOneUser) {
					var user = userList [0];
					if (user != null)
					{
						if (!String.IsNullOrEmpty (user.AccessToken)) {
							UserSession.AccessToken = user.AccessToken;
						}
						if (!String.IsNullOrEmpty (user.FacebookAccessToken)) {
	                        UserSession.FacebookAccessToken = user.FacebookAccessToken;
						}
						if (!String.IsNullOrEmpty (user.UserName)) {
							UserSession.Username = user.UserName;
						}
						if (!String.IsNullOrEmpty (user.Password)) {
							UserSession.Password = user.Password;
						}
						if (!String.IsNullOrEmpty (user.UserId)) {
							UserSession.UserId = user.UserId;
						}
					}
				}
				
				CrossPrefs.putInt(PREFS_USER_SESSION_VERSION, USER_SESSION_VERSION);
			}
		}

		public void SendOtherProductsSettingsToWeb(string key, bool value)
		{
			if (IsAuthenticated())
			{
				string accessToken = UserSession.AccessToken;
				var request = new OtherProductsSettingsRequest(accessToken, key, value);
				request.Execute(null);
			}
		}

		/// <summary>
		/// Gives "male" when not signed in or without a user record.
		/// </summary>
		public string UserGender {
			get {
				if (IsAuthenticated () && UserSession.User != null) {
					return UserSession.User.personal.gender;
				}
				return "male";
			}
		}

		/// <summary>
		/// Defaults to true without a user; no sign-in check.
		/// </summary>
		public bool UserIsMale ()
		{
			if (UserSession.User != null)
				return "male".Equals (UserSession.User.personal.gender);
			return true;
		}

		/// <summary>
		/// A missing first or last name becomes empty, leaving a stray space; null without a user.
		/// </summary>
		public string GetUserFullName ()
		{
			if (UserSession.User != null) {
				string firstName = UserSession.User.FirstName;
				string lastName = UserSession.User.LastName;
				return firstName + " " + lastName;
			}
			return null;
		}

		public void RedeemPromoCode (string userId, string code, Action<RedeemPromoCodeResponse> callback)
		{
			var request = new RedeemPromoCodeRequest (userId, code);
			request.Execute (callback);
		}

		/// <summary>
		/// The follow-related calls below all send a UserFollowRequest with the current token and
		/// differ only in the action type.
		/// </summary>
		public void FollowUser (string id, Action<FenrevioResponse> callback)
		{
			var request = new UserFollowRequest (UserSession.AccessToken, id, UserFollowActionTypes.FOLLOW);
			request.Execute (callback);
		}

		public void UnfollowUser (string id, Action<FenrevioResponse> callback)
		{
			var request = new UserFollowRequest (UserSession.AccessToken, id, UserFollowActionTypes.UNFOLLOW);
			request.Execute (callback);
		}

		public void ApproveUser (string id, Action<FenrevioResponse> callback)
		{
			var request = new UserFollowRequest (UserSession.AccessToken, id, UserFollowActionTypes.APPROVE);
			request.Execute (callback);
		}

		public void IgnoreUser (string id, Action<FenrevioResponse> callback)
		{
			var request = new UserFollowRequest (UserSession.AccessToken, id, UserFollowActionTypes.IGNORE);
			request.Execute (callback);
		}

		public void RemoveUser (string id, Action<FenrevioResponse> callback)
		{
			var request = new UserFollowRequest (UserSession.AccessToken, id, UserFollowActionTypes.REMOVE);
			request.Execute (callback);
		}

		public void UserLookupQuery (string query, Action<UserLookupResponse> callback)
		{
			var request = new UserLookupRequest (UserSession.AccessToken, query);
			request.Execute (callback);
		}

		public void StartNewConversationMessage (string text, List<string> recipients, Action<FenrevioResponse> callback)
		{
			if (IsAuthenticated ()) {
				GAUtil.LogMessageSentFromTheUser ();
				string accessToken = UserSession.AccessToken;

				var body = new ConversationMessage (accessToken);
				body.body = text;
				body.recipients = recipients;
                var request = new SendMessageRequest(body);
				request.Execute (callback);
			}
		}

		public void ReplyToConversation (string conversationId, string message, Action<CommentResponse> callback)
		{
			if (IsAuthenticated ()) {
				GAUtil.LogMessageSentFromTheUser();
				string accessToken = UserSession.AccessToken;
				
				var commentBody = new CommentBody();
				commentBody.access_token = accessToken;
				commentBody.comment = message;
				// Replies are posted as comments on the "Conversation" resource with the given id.
				var request = new CommentRequest(commentBody, "Conversation", conversationId);
				request.Execute(callback);
			}
		}

		/// <summary>
		/// Rebuilds the dummy data on a background thread: counts items, deletes old dummy data,
		/// counts again, creates new dummy data for the current user and times it, counts once
		/// more, then calls back on that thread.
		/// </summary>
		public void PutDummyDataInDatabase (Action callback)
		{
			var thread = new Thread (new ThreadStart (delegate {
				
				string userId = UserSession.UserId;
				FitnessBandMockDbRepository mockRepo = this.FitnessBandDataManager.FitnessBandRepository as FitnessBandMockDbRepository;
				
				CountDatabaseItems(userId);
				
				mockRepo.DeleteDummyData();
				
				CountDatabaseItems(userId);
				
				DateTime before = DateTime.Now;
				
				if (mockRepo != null) {
					mockRepo.CreateDummyData(userId);
				}
				
				double dummyDataTime = (DateTime.Now - before).TotalMilliseconds;
				Logger.L("SyncingLayer", "Done creating dummy data - " + dummyDataTime);
				
				CountDatabaseItems(userId);
				
				if (callback != null) {
					callback();
				}
			}));
			
			thread.Start ();
		}

		/// <summary>
		/// Logs the number of each item type stored for the user and the milliseconds the counts
		/// took.
		/// </summary>
		private void CountDatabaseItems (String userId)
		{
			DateTime before = DateTime.Now;
			
			IList<ActiveTimeItem> activeTimeItems = FitnessBandDataManager.GetActiveTimeItems(userId);
			IList<WorkoutItem> workoutItems = FitnessBandDataManager.GetWorkoutItems(userId, false);
			IList<WorkoutBreakDownItem> workoutBdItems = FitnessBandDataManager.GetWorkoutBreakDownItems();
			IList<Comment> comments = FitnessBandDataManager.GetComments(userId);
			IList<SleepItem> sleepItems = FitnessBandDataManager.GetSleepItems(userId);
			IList<StepItem> stepItems = FitnessBandDataManager.GetStepItems(userId);
			IList<DistanceItem> distanceItems = FitnessBandDataManager.GetDistanceItems(userId);
			IList<CalorieBurnedItem> calBurnedItems = FitnessBandDataManager.GetCalorieBurnedItems(userId);
			IList<CalorieConsumedItem> calConsumedItems = FitnessBandDataManager.GetCalorieConsumedItems(userId);

			
			Logger.L("SyncingLayer", "activeTimeItems: " + activeTimeItems.Count);
			Logger.L("SyncingLayer", "workoutItems: " + workoutItems.Count);
			Logger.L("SyncingLayer", "workoutBdItems: " + workoutBdItems.Count);
			Logger.L("SyncingLayer", "comments: " + comments.Count);
			Logger.L("SyncingLayer", "sleepItems: " + sleepItems.Count);
			Logger.L("SyncingLayer", "stepItems: " + stepItems.Count);
			Logger.L("SyncingLayer", "distanceItems: " + distanceItems.Count);
			Logger.L("SyncingLayer", "calBurnedItems: " + calBurnedItems.Count);
			Logger.L("SyncingLayer", "calConsumedItems: " + calConsumedItems.Count);
			
			double countTime = (DateTime.Now - before).TotalMilliseconds;
			Logger.L("SyncingLayer", "**Counted data - " + countTime);
		}

		/// <summary>
		/// Zeroes the calorie intake item matching time, web id and calories, when signed in.
		/// </summary>
		public void DeleteFood (int time, string webId, int calories)
		{
			if (!IsAuthenticated ()) {
				return;
			}
			var userId = UserSession.UserId;
			FitnessBandDataManager.ZeroOutCalorieConsumedItem (userId, time, webId, calories);
		}

		/// <summary>
		/// Uploads the intake items that SyncDataToWeb leaves out because a food entry is attached.
		/// Each food gets its own request, and success marks its item synced. The two lists are
		/// built side by side, so index i pairs a food with its item. When the countdown of replies
		/// reaches zero a band sync starts unless the type is "act"; with no foods nothing is sent
		/// and no sync starts.
		/// </summary>
		public void SyncLoggedFoodToWeb ()
		{
			if (!IsAuthenticated ()) {
				return;
			}
			var accessToken = UserSession.AccessToken;
			var userId = UserSession.UserId;

			IList<CalorieConsumedItem> calCons = FitnessBandDataManager.GetUnsyncedCalorieConsumeItems (userId);

			var foodItemsToSync = new List<FoodItem>();
			var cItemsFoodToSync = new List<CalorieConsumedItem>();
			foreach (var cci in calCons) {
				FoodItem food = FitnessBandDataManager.GetFoodItem (cci.Id);
				if (food != null) {
					foodItemsToSync.Add (food);
					cItemsFoodToSync.Add (cci);
				}
			}

			long remaining = foodItemsToSync.Count;

			for (var i = 0; i < foodItemsToSync.Count; i++) {
				var foodItem = foodItemsToSync [i];
				var cItemToSync = cItemsFoodToSync [i];
				var request = new LogFoodItemRequest (accessToken, userId, foodItem.ServingId, foodItem.Servings, foodItem.Meal, foodItem.FoodId, foodItem.Timestamp, foodItem.Date);
				request.Execute (
					delegate(FenrevioResponse response) {
						if (response != null) {
							if (response.success) {
								cItemToSync.SyncedToWeb = true;
								FitnessBandDataManager.SaveCalorieConsumedItem (cItemToSync);
								Logger.L ("SyncingLayer", "Successfully synced FoodItem to web");
							} else {
								Logger.L ("SyncingLayer", "Failed to sync FoodItem to web, response returned in error");
							}
						} else {
							Logger.L ("SyncingLayer", "Failed to sync FoodItem to web, response returned null");
						}

						Interlocked.Decrement(ref remaining);

						if (remaining == 0 && !"act".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE))) {
							SyncDeviceData();
						}
					}
				);
			}
		}

		/// <summary>
		/// Sends the auto workout time and reminder flag; without sign-in, a user id or a token, it
		/// logs a GAUtil event and gives callback(null).
		/// </summary>
		public void UpdateAutoWorkoutSettings (string userId, string time, bool remind, Action<AutoWorkoutSettingsResponse> callback)
		{
			if (!IsAuthenticated () || String.IsNullOrEmpty (userId) || String.IsNullOrEmpty(UserSession.AccessToken)) {
				GAUtil.LogEvent ("APP_CRASH", "USER_OBJECT", "User object is null, No auto workout settings were saved...");
				if (callback != null) {
					callback(null);
				}
				return;
			}
			var request = new AutoWorkoutSettingsRequest (UserSession.AccessToken, userId, time, remind);
			request.Execute (response => {
				if (callback != null) {
					callback (response);
				}
			});
		}
		
		public void ManualWorkoutGeneration (Action<ManualWorkoutGenerationResponse> callback)
		{
			if (!IsAuthenticated ()) {
				if (callback != null) {
					callback(null);
				}
				return;
			}

			var request = new ManualWorkoutGenerationRequest(UserSession.AccessToken);
			request.Execute (response => {
				if (callback != null) {
					callback(response);
				}
			});
		}

		public void ConnectUserToFacebook(string facebookAccessToken, Action<FenrevioResponse> callback)
		{
			var request = new FacebookConnectRequest(UserSession.AccessToken, facebookAccessToken);
			request.Execute(callback);
		} 

		public void DisconnectUserFromFacebook(Action<FenrevioResponse> callback)
		{
			var request = new FacebookDisconnectRequest(UserSession.AccessToken);
			request.Execute(callback);
		}
		
		/// <summary>
		/// Writes fixed test sleep items. tzAdj is the local-minus-UTC offset at a fixed instant,
		/// so subtracting it moves the fixed Unix start to the same clock time in local terms; in
		/// UTC-5 tzAdj is -18000 and the start moves 5 hours later.
		/// </summary>
		public void GenerateFakeSleepItems ()
		{
			DateTime epoch = new DateTime (2014, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			int tzAdj = (int)Math.Round (epoch.ToLocalTime ().Subtract (epoch.ToUniversalTime ()).TotalSeconds);
			int standardizedTimeJan3101 = 1388620800;
			int startDay = standardizedTimeJan3101 - tzAdj;
			// Each call gives a day offset and a start hour and minute, then an end hour, end
			// minute and type per segment; negative hours fall before that day's start.
			FakeSleepDay(startDay, 0, 1, 38,
			             2, 58, SleepItem.TYPE_LIGHT,
			             3, 35, SleepItem.TYPE_AWAKE,
			             9, 56, SleepItem.TYPE_LIGHT
			);
			FakeSleepDay(startDay, 1, -1, 0, 
			             6, 0, SleepItem.TYPE_DEEP
			);
			FakeSleepDay(startDay, 2, -8, 20,
			             -5, 0, SleepItem.TYPE_DEEP
			);
			FakeSleepDay(startDay, 2, 3, 10,
			             6, 0, SleepItem.TYPE_LIGHT
			);
			FakeSleepDay(startDay, 5, -15, 0,
			             -9, 0, SleepItem.TYPE_DEEP
			);
			FakeSleepDay(startDay, 5, 9, 0,
			             14, 0, SleepItem.TYPE_LIGHT
			);
		}

		/// <summary>
		/// Lays sleep segments back to back, each starting where the previous ended. Example: start
		/// 1:38 with (2, 58, LIGHT), (3, 35, AWAKE), (9, 56, LIGHT) gives LIGHT 1:38-2:58, AWAKE
		/// 2:58-3:35 and LIGHT 3:35-9:56. Hour -8 with minute 20 is -8 hours plus 20 minutes, 7
		/// hours 40 minutes before the day start.
		/// </summary>
		private void FakeSleepDay (int startDay, int offsetDays, int startHour, int startMinute, params Object[] list)
		{
			int dayStart = startDay + offsetDays * 86400;
			int h = startHour;
			int m = startMinute;
			for (int i = 0; i < list.Length; i+=3) {
				SleepItem si = FakeSleepItem ();
				si.Type = (string)list [i+2];
				si.StartTime = dayStart + (h * 3600) + (m * 60);
				h = (int)list [i];
				m = (int)list [i+1];
				si.EndTime = dayStart + (h * 3600) + (m * 60);
				FitnessBandDataManager.SaveSleepItem (si);
			}
		}

		/// <summary>
		/// Test items are created already marked synced to the web and not needing an update.
		/// </summary>
		private SleepItem FakeSleepItem ()
		{
			return new SleepItem () {
				SyncedToWeb = true,
				SyncedFromWeb = false,
			    HasMixedValues = false,
				UserId = UserSession.UserId,
				IsCurrentHour = false,
				UpdateWeb = false
			};
		}

		/// <summary>
		/// Reports the band location through GAUtil at most once per day count since 1970, unless
		/// forced. Example: a stored day 19800 skips at 19800 and writes at 19801; a stored 0 means
		/// never and always writes.
		/// </summary>
		public void LogBandLocationToGA (bool force = false, string changeReason = "daily_update")
		{
			int lastUploadedDay = CrossPrefs.getInt("last_uploaded_settings_to_analytics_days_since_epoch");
			var epoch = new DateTime (1970, 1, 1);
			int daysSinceEpoch = (int)(DateTime.Now - epoch).TotalDays;

			bool shouldWrite = true;
			if (!force && lastUploadedDay > 0 && daysSinceEpoch - lastUploadedDay < 1) {
				shouldWrite = false;
			}
			if (shouldWrite) {
				FitnessBandSetting setting = GetFitnessBandSetting ();
				FitnessBandSetting.SensorLocation location = setting.GetLocation ();
				
				
				if (location == FitnessBandSetting.SensorLocation.LeftHand) {
					GAUtil.LogEvent ("BAND_LOCATION", "LEFT_HAND", changeReason);
				} else if (location == FitnessBandSetting.SensorLocation.RightHand) {
					GAUtil.LogEvent ("BAND_LOCATION", "RIGHT_HAND", changeReason);
				} else if (location == FitnessBandSetting.SensorLocation.Waist) {
					GAUtil.LogEvent ("BAND_LOCATION", "WAIST", changeReason);
				} else if (location == FitnessBandSetting.SensorLocation.Unknown) {
					GAUtil.LogEvent ("BAND_LOCATION", "UNKNOWN", changeReason);
				}
				
				CrossPrefs.putInt("last_uploaded_settings_to_analytics_days_since_epoch", daysSinceEpoch);
			}
		}

		/// <summary>
		/// Both outputs are 0 when not signed in.
		/// </summary>
		public void AvgMaxHeartRateByDay(DateTime day, out int avg, out int max)
		{
			avg = 0;
			max = 0;
			
			if (IsAuthenticated()) {
				AvgMaxHeartRateByDay(UserSession.UserId, day, out avg, out max);
			}
		}
		
		/// <summary>
		/// Averages the positive heart rates over the breakdown items of the day's workouts with
		/// integer division and takes the overall maximum: 120, 0 and 130 give 250 / 2 = 125 and
		/// 130. Both are 0 when there is no data.
		/// </summary>
		public void AvgMaxHeartRateByDay(string userId, DateTime day, out int avg, out int max)
		{
			avg = 0;
			max = 0;
			
			int beginningOfDay = DateTimeUtils.BeginningOfDayLocal(day);
			int endOfDay = DateTimeUtils.EndOfDayLocal (day);
			IList<WorkoutItem> workoutItems = FitnessBandDataManager.GetWorkoutItems(userId, beginningOfDay, endOfDay, false);
			List<WorkoutBreakDownItem> workoutBdItems = new List<WorkoutBreakDownItem> ();
			if (workoutItems != null) {
				foreach (WorkoutItem wi in workoutItems) {
					IList<WorkoutBreakDownItem> wbdi = FitnessBandDataManager.GetWorkoutBreakDownItems (wi.Id);
					workoutBdItems.AddRange (wbdi);
				}
			}
			
			int workoutCount = 0;
			int sumOfWorkoutHr = 0;
			foreach (WorkoutBreakDownItem wbdi in workoutBdItems) {
				if (wbdi.HeartRate > 0)
				{
					sumOfWorkoutHr += wbdi.HeartRate;
					workoutCount++;
				}
				if (wbdi.HeartRate > max)
				{
					max = wbdi.HeartRate;
				}
			}
			
			if (workoutCount == 0) {
				avg = 0;
			} else {
				avg = sumOfWorkoutHr / workoutCount;
			}
		}

		/// <summary>
		/// False for "act" and "active" devices. Otherwise bed and wake times are placed on today's
		/// date, and wake moves to tomorrow when it is earlier than bed, so bed 22:00 and wake
		/// 06:00 span 22:00 today to 06:00 tomorrow and 23:00 is inside.
		/// </summary>
		public bool IsDuringSleepWindow() {
			if("act".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)) || "active".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)))
			{
				return false;
			}

			FitnessBandSetting setting = GetFitnessBandSetting ();
			int nowYear = DateTime.Now.Year;
			int nowMonth = DateTime.Now.Month;
			int nowDay = DateTime.Now.Day;
			
			DateTime toBedTime = new DateTime (nowYear, nowMonth, nowDay, setting.ToBedHour, setting.ToBedMinute, 0);
			DateTime wakeUpTime = new DateTime (nowYear, nowMonth, nowDay, setting.WakeUpHour, setting.WakeUpMinute, 0);
			if (setting.WakeUpHour < setting.ToBedHour || 
			    (setting.WakeUpHour == setting.ToBedHour && setting.WakeUpMinute < setting.ToBedMinute)) {
				wakeUpTime = wakeUpTime.AddDays(1);
			}
			
			int toBedTimeUnix = DateTimeUtils.DateTimeToUnixTime(toBedTime);
			int wakeUpTimeUnix = DateTimeUtils.DateTimeToUnixTime(wakeUpTime);
			int nowTimeUnix = DateTimeUtils.DateTimeToUnixTime(DateTime.Now);
			return nowTimeUnix >= toBedTimeUnix && nowTimeUnix <= wakeUpTimeUnix;
		}

		public bool NeedsHeartRate()
		{
			return "axis".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE));
		}

		/// <summary>
		/// Changes auto workout settings; a negative hour or minute keeps the user's current value.
		/// The time is sent as today's local time in UTC "HH:mm" (07:30 at UTC+2 gives "05:30"), or
		/// null when createWorkout is off, and the reminder only when both flags are set. Success
		/// updates and saves the session user.
		/// </summary>
		public void UpdateAutoWorkoutSettings (bool createWorkout, bool sendReminder, int hour, int minute, Action<bool> callback)
		{
			if (!IsAuthenticated () || UserSession.User == null) {
				if(callback!=null) {
					callback(false);
				}
				return;
			}
			
			var user = UserSession.User;
			hour = hour < 0 ? user.AutoWorkoutHour : hour;
			minute = minute < 0 ? user.AutoWorkoutMinute : minute;
			DateTime d = new DateTime (DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hour, minute, 0, DateTimeKind.Local);

            string timeFormat = createWorkout ? d.ToUniversalTime().ToString("HH:mm") : null;
			UpdateAutoWorkoutSettings (user.UserId, timeFormat, createWorkout && sendReminder, response => {
				bool success = response!= null && response.success;
				if(success) {
					// UserSession.User is re-read in case it was replaced while the request ran.
					user = UserSession.User;
					user.AutoWorkoutHour = hour;
					user.AutoWorkoutMinute = minute;
					user.IsAutoWorkoutOn = createWorkout;
					user.IsPushNoteOn = sendReminder;
					FitnessBandDataManager.SaveUser(user);
				}
				
				if(callback!=null) {
					callback((bool)success);
				}
			});
		}

        /// <summary>
        /// Sends a wear setting and stores it on the user only when the web call reports an update;
        /// without a signed-in user nothing is sent. async void, so callers cannot await it.
        /// </summary>
        public async void SetWearWithAlriNor(bool wear)
		{
			var updated = false;
			UserDetailsResponse.User user = null;
			if (IsAuthenticated() && UserSession.User != null)
			{
				user = UserSession.User;
			}

			if(user!=null) {
				updated = await APIRequest.SendOtherProductsSettingsToWebAsync("wear-while-using-outside-app", wear);
			}

			if(updated)
			{
				user = UserSession.User;
				user.wearWhileUsingOutsideApp = wear;
                FitnessBandDataManager.SaveUser(user);
            }
		}

		/// <summary>
		/// Same pattern as SetWearWithAlriNor, for the equipment setting.
		/// </summary>
		public async void SetWearWithIfitTreadmill(bool wear)
		{
            var updated = false;
            UserDetailsResponse.User user = null;
            if (IsAuthenticated() && UserSession.User != null)
            {
                user = UserSession.User;
            }

            if (user != null)
            {
                updated = await APIRequest.SendOtherProductsSettingsToWebAsync("wear-while-using-equipment", wear);
            }

            if (updated)
            {
                user = UserSession.User;
                user.wearWhileUsingEquipment = wear;
                FitnessBandDataManager.SaveUser(user);
            }
		}

		#endregion

        /// <summary>
        /// No sign-in check; the caller supplies the token and user id.
        /// </summary>
        public void UpdatePassword(string accessToken, string userId, String oldPassword, String newPassword, Action<FenrevioResponse> callback)
        {
            var request = new NewPasswordChangeRequest(accessToken, oldPassword, newPassword, userId);
            request.Execute((Action<FenrevioResponse>)(response => {
                if (callback != null)
                {
                    callback(response);
                }
            }));
        }

        /// <summary>
        /// Casts the connection to FitnessBandService, the type the constructor creates.
        /// </summary>
        public bool IsFitPro
        {
            get
            { 
                return (FitnessBandConnection as FitnessBandService).ConnectedDeviceType ==
                    BleConnectionManager.BleDeviceType.PRO;
            }
        }

		/// <summary>
		/// Disconnect and forget the current device, waiting for the bluetooth disconnected signal as well.
		/// </summary>
		/// <param name="callback">Callback.</param>
		private void DisconnectAndForgetDevice(Action<object> callback)
		{
			// If we're not connected, we won't receive a disconnect signal.
			FitnessBandService service = Instance.FitnessBandConnection as FitnessBandService;
			if (!service.IsConnected())
			{
				Instance.FitnessBandConnection.ForgetCurrentDevice(callback);
			}
			else
			{
				// When connected, the callback is registered for BLE_DEVICE_DISCONNECTED before
				// the device is forgotten, so the disconnect signal cannot arrive before the
				// listener exists; the forget call then gets no callback of its own.
				MessageManager.AddListener(this, callback, "BLE_DEVICE_DISCONNECTED");
				Instance.FitnessBandConnection.ForgetCurrentDevice(null);
			}
		}
	}
}
