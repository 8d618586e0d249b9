/*
 * The band link that SyncingLayer creates: it scans for bands (BleScanner), connects to the chosen
 * or saved one, and runs the *Communication requests one at a time from a queue, each with the
 * connection's wearable protocol (FitPro bands) or the classic packets. It tells the app what
 * happens through MessageManager (BLE_SCAN_*, BLE_DEVICE_*, DEVICE_LINK_FAIL, SET_SETTINGS_TO_DEVICE and
 * GOT_SETTINGS_FROM_DEVICE once the band took the settings, BAND_CALIBRATION_DATA with the strides a
 * classic band answers, SYNC_ATTEMPTED_BLUETOOTH_OFF; BLE_DEVICE_CONNECT_FAILED carries ErrorHelper's
 * whyFailed and errorCode, and also ends an auto-connect whose scan never found the saved band) and
 * hands received data to SyncingLayer's FitnessBandCommCallbacks.
 * A classic band's packets are read by Bluetooth.TranslateBluetoothData with the service as the
 * translation client (and passed on to a client set with SetBluetoothTranslationClient).
 * The saved band is kept in the preferences BLUETOOTH_IDENTIFIER and BLUETOOTH_DISPLAY_NAME; the
 * band model the user picked in CONNECTED_DEVICE_TYPE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using BleConnectionManager;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// Sits on both sides of the band link: the app calls it through the FitnessBandConnection,
	/// BluetoothCommManager and translation-client members, while BleScanner, BleConnection and
	/// Bluetooth.TranslateBluetoothData call back into it through the discovery, connection, read
	/// and Notify members. Requests go into communicationQueue, and only the one at its head runs,
	/// on a thread of its own.
	/// </summary>
	public class FitnessBandService : FitnessBandConnection, BluetoothCommManager, BluetoothTranslationClient, DeviceDiscoveryCallback, DeviceConnectionCallback, DeviceReadCallback
	{
		public const string TAG = "FitnessBandService";
		public const string BLUETOOTH_IDENTIFIER = SyncingLayer.BLUETOOTH_IDENTIFIER;
		public const string BLUETOOTH_DISPLAY_NAME = "ble_display_name";
		/// <summary>
		/// Passed to BleScanner.Scan as the scan's length in seconds; onScanEnded runs when the
		/// scanner reports the end.
		/// </summary>
		const int SCAN_SECONDS = 10;

		public static Version AppVersion {
			// Builds a System.Version from AppUtil.GetVersion's string on every read, so a string
			// that Version cannot parse throws here.
			get { return new Version (AppUtil.GetVersion ()); }
		}

		/// <summary>
		/// Index 0 is the running request. Every read and write of the list is done under a lock on
		/// it, because communications finish on their own threads while the app enqueues from
		/// others.
		/// </summary>
		readonly List<BluetoothCommunication> communicationQueue = new List<BluetoothCommunication> ();
		/// <summary>
		/// Filled by onDeviceDiscovered and cleared at each StartScan; locked because the scanner
		/// reports devices while the app reads them.
		/// </summary>
		readonly List<BleDevice> discoveredDevices = new List<BleDevice> ();
		readonly List<BatteryLevelListener> batteryLevelListeners = new List<BatteryLevelListener> ();
		readonly List<RscListener> rscListeners = new List<RscListener> ();
		/// <summary>
		/// Given the queue and a ten-second span in the constructor; it reports through
		/// OnQueueStuck.
		/// </summary>
		readonly BTQueueWatchDog watchDog = new BTQueueWatchDog ();
		BleConnection connection;
		/// <summary>
		/// Set in ConnectToDevice together with connection and never cleared, so
		/// TryConnectToKnownDeviceWithoutScanning can reuse it after a disconnect.
		/// </summary>
		BleDevice connectedDevice;
		FitnessBandCommCallbacks callbacks;
		BluetoothTranslationClient translationClient;
		Action scanTimeoutCallback;
		Action autoConnectCallback;
		bool scanning;
		bool connecting;
		/// <summary>
		/// While true, onDeviceDiscovered connects to the first device whose identifier matches the
		/// saved one, and onScanEnded turns a scan that finds no match into a connect failure.
		/// </summary>
		bool autoConnecting;
		bool disconnectQueued;
		/// <summary>
		/// -1 until a band reports a level through NotifyBatteryLevel.
		/// </summary>
		int batteryLevel = -1;
		int walkStride;
		int runStride;
		string linkCommandData = string.Empty;
		string bleVersionData = string.Empty;
		string bandVersion = string.Empty;
		FitnessBandSetting fitnessBandSetting;

		public List<Task> AsynDailyDataSavingTasks = new List<Task> ();

		public FitnessBandService ()
		{
			watchDog.OnQueueStuck += OnQueueStuck;
			// The watchdog is handed the same list object that the rest of the class locks, so it
			// sees each enqueue and removal.
			watchDog.Start (communicationQueue, TimeSpan.FromSeconds (10));
		}

		#region band models
		static string SavedDeviceType {
			get { return CrossPrefs.getString (PrefConsts.CONNECTED_DEVICE_TYPE) ?? string.Empty; }
		}

		static bool SavedNameContains (string text)
		{
			var name = CrossPrefs.getString (BLUETOOTH_DISPLAY_NAME);
			// Compares in lower case, so a saved name such as "Fenrevio DUO" matches the text
			// "duo". A missing name matches nothing.
			return name != null && name.ToLower ().Contains (text);
		}

		public static bool IsFenrevioAct () { return "act".Equals (SavedDeviceType); }
		/// <summary>
		/// Link and Executive share the stored type "link" and are told apart only by "executive"
		/// in the saved display name.
		/// </summary>
		public static bool IsFenrevioLink () { return "link".Equals (SavedDeviceType) && !SavedNameContains ("executive"); }
		public static bool IsFenrevioExecutive () { return "link".Equals (SavedDeviceType) && SavedNameContains ("executive"); }
		public static bool IsFenrevioVue () { return "vue".Equals (SavedDeviceType); }
		public static bool IsFenrevioAxis () { return "axis".Equals (SavedDeviceType); }
		public static bool IsFenrevioClassic () { return "classic".Equals (SavedDeviceType) && !SavedNameContains ("duo"); }
		// set up as a Duo (SetupDeviceScreen stores duo_round / duo_square), or a classic band that names itself one
		public static bool IsFenrevioDuo () { return (SavedDeviceType ?? "").StartsWith ("duo") || "classic".Equals (SavedDeviceType) && SavedNameContains ("duo"); }

		/// <summary>
		/// A FitPro band shows the phone's calls and texts; the classic bands (the Duo among them) do not.
		/// </summary>
		public static bool DeviceSupportsTextAndCalls {
			// Worked through: "act", "link", "vue" or "axis" give true; "classic", any "duo…"
			// type, or no saved type give false.
			get { return !string.IsNullOrEmpty (SavedDeviceType) && !"classic".Equals (SavedDeviceType) && !IsFenrevioDuo (); }
		}

		/// <summary>
		/// A band that shows calls and texts stays paired to the phone, so it is not disconnected after a sync.
		/// </summary>
		public static bool DeviceHardPairsToPhone ()
		{
			return DeviceSupportsTextAndCalls;
		}

		/// <summary>
		/// Puts the saved band's model name where the text says "Device".
		/// </summary>
		public static string ReplaceTextForProduct (string text)
		{
			var type = SavedDeviceType;
			// With no saved type the text comes back unchanged, which also keeps type[0] below
			// from failing on an empty string.
			if (text == null || type.Length == 0) {
				return text;
			}
			// Duo and Executive are checked first because their stored types ("duo_round", "link")
			// are not the product name. Otherwise the type is capitalised, so "vue" makes "Sync
			// your Device" read "Sync your Vue".
			var product = IsFenrevioDuo () ? "Duo" : IsFenrevioExecutive () ? "Executive" : char.ToUpper (type [0]) + type.Substring (1);
			return text.Replace ("Device", product);
		}
		#endregion

		public BleDeviceType ConnectedDeviceType {
			// Other when no device has been chosen yet.
			get { return connectedDevice != null ? connectedDevice.DeviceType : BleDeviceType.Other; }
		}

		BleConnectionWearable Wearable {
			// Null unless the current connection is the FitPro kind. Every request is built with
			// this value, so a classic band's requests get null here.
			get { return connection as BleConnectionWearable; }
		}

		#region FitnessBandConnector
		public async Task<bool> WaitForBluetoothEnabledFor (int seconds)
		{
			// Polls every 100 ms for up to seconds × 10 checks; with 3 that is at most 30 checks,
			// or about three seconds. Zero or a negative value skips the wait and just reports the
			// current state.
			for (int i = 0; i < seconds * 10 && !IsBluetoothEnabled (); i++) {
				await Task.Delay (100);
			}
			return IsBluetoothEnabled ();
		}

		public bool IsBluetoothEnabled ()
		{
			var adapter = BluetoothAdapter.DefaultAdapter;
			return adapter != null && adapter.State == State.On;
		}

		public bool IsBleSupported ()
		{
			return BluetoothAdapter.DefaultAdapter != null;
		}

		public bool IsConnecting ()
		{
			return connecting;
		}

		public bool IsConnected ()
		{
			// A link counts only once the band is both connected and ready, so the time between
			// OnDeviceConnected and OnDeviceReadyToCommunicate still reads as not connected.
			return connection != null && connection.IsConnected && connection.IsDeviceReadyToCommunicate;
		}

		public bool IsPairedToCurrentDevice ()
		{
			// IsConnected implies a connection, and ConnectToDevice always sets connectedDevice
			// with it, so the dereference has a device to read.
			return IsConnected () && connectedDevice.Identifier == SavedDeviceIdentifier ();
		}

		public bool IsScanning ()
		{
			return scanning;
		}

		public void Shutdown ()
		{
			StopAutoConnect ();
			DisconnectDevice ();
		}

		public void StartScan (Action scanTimeout = null)
		{
			// With Bluetooth off the scan is not started and no scan state changes; only the
			// message goes out.
			if (!IsBluetoothEnabled ()) {
				MessageManager.SendMessage (SyncMessageManagerConsts.SYNC_ATTEMPTED_BLUETOOTH_OFF, null);
				return;
			}
			// Kept until the next StartScan, which replaces it. AutoConnect passes null here.
			scanTimeoutCallback = scanTimeout;
			lock (discoveredDevices) {
				discoveredDevices.Clear ();
			}
			var scanner = BleScanner.Instance;
			// The whitelist is rebuilt on each scan, so only devices advertising the FitPro or
			// National service UUIDs are reported.
			scanner.Whitelist_Clear ();
			scanner.Whitelist_Add_UUID (BleScanner.FIT_PRO_UUID);
			scanner.Whitelist_Add_UUID (BleScanner.NATIONAL_UUID);
			// Scan's result sets the flag, and BLE_SCAN_STARTED is sent only for a scan that
			// actually began.
			scanning = scanner.Scan (SCAN_SECONDS, this);
			if (scanning) {
				MessageManager.SendMessage (SyncMessageManagerConsts.BLE_SCAN_STARTED, null);
			}
		}

		public void StopScan ()
		{
			// Does not clear scanning itself; onScanEnded does that when the scanner reports the
			// end.
			if (scanning) {
				BleScanner.Instance.StopScan ();
			}
		}

		public List<BleDevice> DiscoveredDevices ()
		{
			lock (discoveredDevices) {
				// Returns a copy, so callers can index or iterate it while discovery keeps adding
				// to the shared list.
				return new List<BleDevice> (discoveredDevices);
			}
		}

		public void ConnectDevice (int deviceIndex)
		{
			var devices = DiscoveredDevices ();
			// Indexes into a snapshot, as in the list DiscoveredDevices handed out; an index
			// outside it does nothing.
			if (deviceIndex >= 0 && deviceIndex < devices.Count) {
				ConnectToDevice (devices [deviceIndex]);
			}
		}

		public void ConnectToDevice (BleDevice device)
		{
			// Cleared first, so a device found by a scan still running cannot start a second
			// connect in onDeviceDiscovered.
			autoConnecting = false;
			StopScan ();
			if (connection != null) {
				// Any earlier link is dropped before the new connection object replaces it.
				connection.Disconnect ();
			}
			connecting = true;
			disconnectQueued = false;
			connectedDevice = device;
			// The service is passed as the connection callback and added as the receive listener,
			// so OnDeviceReadyToCommunicate, OnConnectionFailed and OnBytesReceivedFromDevice come
			// back here.
			connection = BleConnection.CreateConnection (device, this, new FitnessBandLogger (), SyncingLayer.Instance);
			connection.AddReceiveListener (this);
			MessageManager.SendMessage (SyncMessageManagerConsts.BLE_DEVICE_CONNECTING, device);
			connection.Connect ();
		}

		public void DisconnectDevice ()
		{
			// Clears both flags right away instead of waiting for the disconnect callback, so
			// ShouldAutoConnect can pass again at once.
			autoConnecting = false;
			connecting = false;
			if (connection != null) {
				connection.Disconnect ();
			}
		}

		public string ConnectedDeviceName ()
		{
			return IsConnected () ? connectedDevice.Name : null;
		}

		public string ConnectedDeviceIdentifier ()
		{
			return IsConnected () ? connectedDevice.Identifier : null;
		}

		public string SavedDeviceIdentifier ()
		{
			return CrossPrefs.getString (BLUETOOTH_IDENTIFIER);
		}

		public string GetSavedBleIdentifier ()
		{
			return SavedDeviceIdentifier ();
		}

		/// <summary>
		/// Scans until the saved band shows up, then connects to it.
		/// </summary>
		public void AutoConnect (Action callback = null)
		{
			if (!ShouldAutoConnect ()) {
				return;
			}
			autoConnecting = true;
			autoConnectCallback = callback;
			StartScan ();
		}

		public void GetBatteryLevelAgain ()
		{
			if (Wearable != null) {
				Enqueue (new GetBatteryLevelCommunication (this, Wearable));
			} else if (connection != null) {
				// Outside the queue: the answer is not tied to a request but arrives as notified
				// bytes and reaches NotifyBatteryLevel through the translation.
				connection.GetBatteryLevel ();    // a classic band's level comes in on 0x2A19 (Bluetooth.TranslateBluetoothData)
			}
		}

		public bool PhoneHasConnectedDeviceUnknownToApp ()
		{
			return IsConnected () && SavedDeviceIdentifier () == null;
		}

		public bool TryConnectToKnownDeviceWithoutScanning ()
		{
			// Only a reconnect to the device last used, when it is still the saved band, the link
			// is down and Bluetooth is on; otherwise the caller has to scan.
			if (connectedDevice == null || connectedDevice.Identifier != SavedDeviceIdentifier () || IsConnected () || !IsBluetoothEnabled ()) {
				return false;
			}
			ConnectToDevice (connectedDevice);
			return true;
		}

		public bool ShouldAutoConnect ()
		{
			// Needs a saved band, no live link and no connect already under way, so repeated calls
			// do not stack connects.
			return SavedDeviceIdentifier () != null && !IsConnected () && !connecting;
		}

		public void HandleDeviceStuckInDfuMode ()
		{
			// Clears the stored DFU flag, then scans without auto-connect, leaving the choice of
			// device to the discovery listeners.
			UserPrefs.PutBool (PrefConsts.DEVICE_IN_DFU_MODE, false);
			StartScan ();
		}

		public void HandleAxisInDfuMode ()
		{
			HandleDeviceStuckInDfuMode ();
		}

		public void HandleAxisInPduMode ()
		{
			HandleDeviceStuckInDfuMode ();
		}

		public void StopAutoConnect ()
		{
			autoConnecting = false;
			StopScan ();
		}

		public void ForgetCurrentDevice (Action<object> callback = null)
		{
			// The saved identifier and name are cleared before disconnecting, so ShouldAutoConnect
			// is false from here on.
			CrossPrefs.clearPrefForKey (BLUETOOTH_IDENTIFIER);
			CrossPrefs.clearPrefForKey (BLUETOOTH_DISPLAY_NAME);
			DisconnectDevice ();
			if (callback != null) {
				// Called at once, on the caller's thread, with null.
				callback (null);
			}
		}

		public void UnpairCurrentDevice ()
		{
			ForgetCurrentDevice ();
		}

		/// <summary>
		/// Disconnects once the queued requests are done.
		/// </summary>
		public void QueueDisconnect ()
		{
			// Goes to the back of the queue like any request, so everything queued before it runs
			// first.
			Enqueue (new DisconnectDeviceCommunication (this));
		}

		public string ConnectedDeviceDisplayNameForSettings ()
		{
			return ReplaceTextForProduct (ConnectedDeviceName ());
		}

		public string SavedDeviceDisplayNameForSettings ()
		{
			return CrossPrefs.getString (BLUETOOTH_DISPLAY_NAME);
		}

		public string GetLastDeviceType ()
		{
			return SavedDeviceType;
		}
		#endregion

		#region FitnessBandCommunicator
		public void SetBluetoothTranslationClient (BluetoothTranslationClient client)
		{
			translationClient = client;
		}

		public void ResetBluetoothTranslationClient ()
		{
			translationClient = null;
		}

		public void SetCommunicationCallbacks (FitnessBandCommCallbacks callbacks)
		{
			this.callbacks = callbacks;
		}

		public int GetBatteryLevel ()
		{
			return batteryLevel;
		}

		public void AddBatteryLevelListener (BatteryLevelListener listener)
		{
			batteryLevelListeners.Add (listener);
		}

		public void RemoveBatteryLevelListener (BatteryLevelListener listener)
		{
			batteryLevelListeners.Remove (listener);
		}

		public void AddRscListener (RscListener listener)
		{
			rscListeners.Add (listener);
		}

		public void RemoveRscListener (RscListener listener)
		{
			rscListeners.Remove (listener);
		}

		public void LinkCommand (Action callback = null)
		{
			// Only callback is passed; it lands in finishActions and runs when the link request
			// finishes without error.
			Enqueue (new LinkCommandCommunication (this, Wearable), callback: callback);
		}

		public void EndConnection ()
		{
			QueueDisconnect ();
		}

		public void RequestEraseData (ISyncCommGrouper syncer = null)
		{
			Enqueue (new DeleteCommunication (this, Wearable), syncer);
		}

		public FitnessBandSetting GetFitnessBandSetting ()
		{
			return fitnessBandSetting;
		}

		public void RequestWatchSetting (Action callback)
		{
			Enqueue (new GetSettingsCommunication (this, Wearable), callback: callback);
		}

		public bool SetWatchSetting (FitnessBandSetting setting, bool skipToFrontOfQueue)
		{
			// With no live link nothing is queued and false tells the caller so. With
			// skipToFrontOfQueue the setting runs right after the current request.
			if (!IsConnected ()) {
				return false;
			}
			Enqueue (new SetSettingsCommunication (this, Wearable, setting), skipToFront: skipToFrontOfQueue);
			return true;
		}

		public void RequestVersion ()
		{
			Enqueue (new GetVersionCommunication (this, Wearable));
		}

		public void RequestAllRunData (Action callback = null, Action receivedPacketCallback = null, Action badCallback = null, bool shouldAddLinkCommand = false, ISyncCommGrouper syncer = null)
		{
			AddLinkCommand (shouldAddLinkCommand);
			// Any link command is queued before the run request, so it runs first. badCallback
			// runs if the request ends in error, and also on each bad run record (see BadDataFor).
			Enqueue (new GetRunCommunication (this, Wearable), syncer, callback, badCallback);
		}

		public void RequestSleepData (Action callback, Action receivedPacketCallback, Action badCallback, bool shouldAddLinkCommand, Action startedCallback = null, ISyncCommGrouper syncer = null)
		{
			AddLinkCommand (shouldAddLinkCommand);
			Enqueue (new GetSleepCommunication (this, Wearable, startedCallback), syncer, callback, badCallback);
		}

		public void RequestDailyData (Action<DailyData> callback, Action receivedPacketCallback, bool skipToFrontOfQueue, Action startedCallback = null, ISyncCommGrouper syncer = null)
		{
			// The band's day reaches the app's callbacks first and then the caller's own callback.
			Enqueue (new GetDailyDataCommunication (this, Wearable, data => {
				if (callbacks != null) {
					callbacks.DailyDataReceived (data);
				}
				if (callback != null) {
					callback (data);
				}
			}, startedCallback), syncer, skipToFront: skipToFrontOfQueue);
		}

		public void RequestStride ()
		{
			Enqueue (new GetStrideCommunication (this, Wearable));
		}

		public int GetWalkStride ()
		{
			return walkStride;
		}

		public int GetRunStride ()
		{
			return runStride;
		}

		public void RegulateStride (int walkStride, int runStride)
		{
			// The values are stored here when they are queued, so GetWalkStride and GetRunStride
			// return them before the band has taken them.
			this.walkStride = walkStride;
			this.runStride = runStride;
			Enqueue (new SetStrideCommunication (this, Wearable, walkStride, runStride));
		}

		public void SetInCalories (int inCalories, int weightKg, int outCalories, int distanceMeters, int steps, ISyncCommGrouper syncer = null)
		{
			Enqueue (new SetInCaloriesCommunication (this, Wearable, inCalories, weightKg, outCalories, distanceMeters, steps), syncer);
		}

		public void RequestCurrentCalorieData (Action<int, int, int, int, int> callback, Action finishCallBack = null, bool shouldAddLinkCommand = false, bool shouldSendSyncStateMessages = true, ISyncCommGrouper syncer = null)
		{
			Enqueue (new GetCurrentCalorieCommunication (this, Wearable, callback, finishCallBack, shouldAddLinkCommand, shouldSendSyncStateMessages), syncer);
		}

		/// <summary>
		/// Drops the requests that have not started yet.
		/// </summary>
		public void RemoveRequestCallbacks ()
		{
			// BluetoothCommunication matches every kind, so all waiting requests are dropped; the
			// rules of RemoveQueued still apply.
			RemoveQueued<BluetoothCommunication> ();
		}

		public void RemoveDailyDataCallback ()
		{
			RemoveQueued<GetDailyDataCommunication> ();
		}

		public void RemoveRunDataCallbacks ()
		{
			RemoveQueued<GetRunCommunication> ();
		}

		public void RemoveSleepDataCallbacks ()
		{
			RemoveQueued<GetSleepCommunication> ();
		}

		public void RemoveCurrentCalorieDataCallback ()
		{
			RemoveQueued<GetCurrentCalorieCommunication> ();
		}

		public void PushMessageToDevice (string message, int messageType = 101)
		{
			Enqueue (new PushMessageCommunication (this, Wearable, message, messageType));
		}

		public string GetLinkCommandData ()
		{
			return linkCommandData;
		}

		public string GetBleVersionData ()
		{
			return bleVersionData;
		}

		public string GetBandVersion ()
		{
			return bandVersion;
		}

		/// <summary>
		/// The FitPro band's link (null for a classic band), for FirmwareUpdater to put the band into DFU mode.
		/// </summary>
		public BleConnectionWearable GetBleConnectionWearable ()
		{
			return Wearable;
		}

		public BleScanner GetBleScanner ()
		{
			return BleScanner.Instance;
		}

		public bool SendBytesToFitnessBand (byte[] bytes)
		{
			// Writes straight to the band, outside the queue and its one-at-a-time order; false
			// when there is no connection.
			return connection != null && connection.SendBytesToDevice (bytes);
		}
		#endregion

		#region the queue
		void AddLinkCommand (bool shouldAddLinkCommand)
		{
			if (shouldAddLinkCommand) {
				LinkCommand ();
			}
		}

		void Enqueue (BluetoothCommunication communication, ISyncCommGrouper syncer = null, Action callback = null, Action badCallback = null, bool skipToFront = false)
		{
			if (syncer != null) {
				// The grouper is stored on the request, where RemoveQueued checks whether its sync
				// was cancelled.
				communication.Syncer = syncer;
			}
			if (callback != null || badCallback != null) {
				// The pair is keyed by the request; FinishedCommunication picks one of them and
				// then removes the entry.
				finishActions [communication] = Tuple.Create (callback, badCallback);
			}
			bool startNow;
			lock (communicationQueue) {
				// Inserting at 1 puts the request right behind the running head without taking its
				// place: [A, B, C] plus D becomes [A, D, B, C]. An empty queue falls through to
				// Add.
				if (skipToFront && communicationQueue.Count > 0) {
					communicationQueue.Insert (1, communication);
				} else {
					communicationQueue.Add (communication);
				}
				// Only a request that lands in an empty queue starts here. In every other case the
				// request ahead of it starts the next one from FinishedCommunication.
				startNow = communicationQueue.Count == 1;
			}
			if (startNow) {
				StartHead ();
			}
		}

		readonly Dictionary<BluetoothCommunication, Tuple<Action, Action>> finishActions = new Dictionary<BluetoothCommunication, Tuple<Action, Action>> ();

		/// <summary>The request the band is answering now (the queue runs one at a time).</summary>
		BluetoothCommunication Head {
			get {
				lock (communicationQueue) {
					return communicationQueue.FirstOrDefault ();
				}
			}
		}

		void StartHead ()
		{
			var head = Head;
			if (head == null) {
				// An empty queue is reported as QUEUE_IS_ZERO each time a finish leaves nothing
				// behind.
				MessageManager.SendMessage (SyncMessageManagerConsts.QUEUE_IS_ZERO, null);
				return;
			}
			// With the link down a request is cancelled instead of started. A disconnect request
			// is still run so that it can finish.
			if (!IsConnected () && !(head is DisconnectDeviceCommunication)) {
				head.Cancel ();
				return;
			}
			// Each request runs on a new thread, so StartHead returns at once and a request that
			// blocks does not hold up the caller.
			new Thread (head.StartCommunication).Start ();
		}

		public void FinishedCommunication (BluetoothCommunication communication)
		{
			bool wasHead;
			lock (communicationQueue) {
				// Checked before removal: a request that finishes while no longer at the head must
				// not start another, or two would run at once.
				wasHead = communicationQueue.FirstOrDefault () == communication;
				communicationQueue.Remove (communication);
			}
			Tuple<Action, Action> actions;
			if (finishActions.TryGetValue (communication, out actions)) {
				finishActions.Remove (communication);
				// Errored selects the bad callback, otherwise the normal one. For example,
				// RequestAllRunData's badCallback runs on an error and its callback runs on
				// success.
				var action = communication.Errored ? actions.Item2 : actions.Item1;
				if (action != null) {
					action ();
				}
			}
			if (communication is LinkCommandCommunication && communication.Errored) {
				MessageManager.SendMessage (SyncMessageManagerConsts.DEVICE_LINK_FAIL, null);
			}
			if (wasHead) {
				StartHead ();
			}
		}

		/// <summary>
		/// Drops the requests of that kind that have not started yet, but those of a sync still under
		/// way: a cancelled sync lets go of its requests after the sync that follows it (the sync-failed
		/// dialog's Retry) may have queued its own.
		/// </summary>
		void RemoveQueued<T> () where T : BluetoothCommunication
		{
			lock (communicationQueue) {
				// Only requests that have not started are dropped, and only those with no grouper
				// or whose sync is cancelled. For example, a queued run request of a live sync
				// survives, while the same request of a cancelled sync goes.
				communicationQueue.RemoveAll (x => x is T && !x.Started && (x.Syncer == null || x.Syncer.IsSyncCancelled));
			}
		}

		void CancelQueue ()
		{
			List<BluetoothCommunication> queued;
			lock (communicationQueue) {
				// The queue is copied and emptied first, so when a cancelled request reaches
				// FinishedCommunication it is not found at the head and starts nothing.
				queued = new List<BluetoothCommunication> (communicationQueue);
				communicationQueue.Clear ();
			}
			// Cancel runs outside the lock on the copy, so work it does on the queue never changes
			// the list being walked.
			queued.ForEach (x => x.Cancel ());
		}

		void OnQueueStuck (object sender, BTQueueWatchDog.QueueStuckEventArgs args)
		{
			if (args.type == BTQueueWatchDog.QueueStuckEventArgs.StuckType.Null) {
				lock (communicationQueue) {
					// Removes a null entry, and only one, before the head is tried again.
					communicationQueue.Remove (null);
				}
				StartHead ();
			} else if (args.type == BTQueueWatchDog.QueueStuckEventArgs.StuckType.Major) {
				// A Major stall cancels the request that was reported instead of restarting the
				// head.
				args.communication.Cancel ();
			} else {
				StartHead ();
			}
		}
		#endregion

		#region what the communications report
		public void NotifyBatteryLevel (int level)
		{
			batteryLevel = level;
			// the dashboard shows the level and, as the last sync, when it came
			CrossPrefs.putInt (PrefConsts.BATTERY_LEVEL_PERCENTAGE, level);
			CrossPrefs.putInt (PrefConsts.BATTERY_LEVEL_RECEIVED_DATE, DateTimeUtils.UnixTimeNow ());
			// Walks a copy, so a listener that removes itself during the call does not break the
			// loop.
			batteryLevelListeners.ToList ().ForEach (x => x.BatteryLevelChange (level));
			if (translationClient != null) {
				// The client is read twice here, not through Forward's local copy.
				translationClient.NotifyBatteryLevel (level);
			}
		}

		public void NotifyWatchSetting (FitnessBandSetting setting)
		{
			// Stored for GetFitnessBandSetting before both messages go out with the same setting.
			fitnessBandSetting = setting;
			MessageManager.SendMessage (SyncMessageManagerConsts.SET_SETTINGS_TO_DEVICE, setting);
			MessageManager.SendMessage (SyncMessageManagerConsts.GOT_SETTINGS_FROM_DEVICE, setting);
		}

		public void NotifyNewRunData (RunData run)
		{
			if (callbacks != null) {
				callbacks.RunDataReceived (run);
			}
			Forward (x => x.NotifyNewRunData (run));
		}

		/// <summary>
		/// A classic band's day goes to the daily request that asked for it, else straight to the store.
		/// </summary>
		public void NotifyNewDailyData (DailyData dailyData)
		{
			// Only a daily request at the head takes the day, so the day goes to callbacks here
			// only when no daily request is running.
			var request = Head as GetDailyDataCommunication;
			if (request != null) {
				request.Deliver (dailyData);
			} else if (callbacks != null) {
				callbacks.DailyDataReceived (dailyData);
			}
			Forward (x => x.NotifyNewDailyData (dailyData));
		}

		public void NotifyNewSleepData (SleepData sleepData)
		{
			if (callbacks != null) {
				callbacks.SleepDataReceived (sleepData);
			}
			Forward (x => x.NotifyNewSleepData (sleepData));
		}

		/// <summary>
		/// A bad run or sleep record fails the request that asked for it.
		/// </summary>
		public void NotifyBadRunData ()
		{
			BadDataFor<GetRunCommunication> ();
			Forward (x => x.NotifyBadRunData ());
		}

		public void NotifyBadSleepData ()
		{
			BadDataFor<GetSleepCommunication> ();
			Forward (x => x.NotifyBadSleepData ());
		}

		void BadDataFor<T> () where T : BluetoothCommunication
		{
			var head = Head;
			Tuple<Action, Action> actions;
			// Runs the bad callback only when the head is of kind T. The entry stays in
			// finishActions, so FinishedCommunication still runs one of the pair later, chosen by
			// Errored.
			if (head is T && finishActions.TryGetValue (head, out actions) && actions.Item2 != null) {
				actions.Item2 ();
			}
		}

		public void NotifyLinkCommand (string modelNo, int version, int customer, int product, string date, string serialNo)
		{
			// Flattened for display: modelNo "A", version 3, customer 2, product 5, date "D",
			// serialNo "S" gives "A v3 customer 2 product 5 D #S".
			linkCommandData = string.Format ("{0} v{1} customer {2} product {3} {4} #{5}", modelNo, version, customer, product, date, serialNo);
			Forward (x => x.NotifyLinkCommand (modelNo, version, customer, product, date, serialNo));
		}

		public void NotifyNewCalibration (int walkStride, int runStride)
		{
			// The band's strides replace the ones held locally, including any set by
			// RegulateStride, and are sent as the array [walk, run].
			this.walkStride = walkStride;
			this.runStride = runStride;
			MessageManager.SendMessage (SyncMessageManagerConsts.BAND_CALIBRATION_DATA, new[] { walkStride, runStride });
			Forward (x => x.NotifyNewCalibration (walkStride, runStride));
		}

		public void NotifyRscMeasurement (Bluetooth.RscMeasurement measurement)
		{
			rscListeners.ToList ().ForEach (x => x.RscUpdate (measurement));
			Forward (x => x.NotifyRscMeasurement (measurement));
		}

		public void NotifyAlertLevel (int alertLevel) { Forward (x => x.NotifyAlertLevel (alertLevel)); }
		public void NotifyRscFeatures (Bluetooth.RscFeatures features) { Forward (x => x.NotifyRscFeatures (features)); }
		public void NotifySensorLocation (Bluetooth.SensorLocation location) { Forward (x => x.NotifySensorLocation (location)); }
		public void NotifyTxPowerLevel (int level) { Forward (x => x.NotifyTxPowerLevel (level)); }
		public void NotifySerialNumber (string serial) { Forward (x => x.NotifySerialNumber (serial)); }
		public void NotifyManufacturerName (string name) { Forward (x => x.NotifyManufacturerName (name)); }
		public void NotifyNewRunDataPacket () { Forward (x => x.NotifyNewRunDataPacket ()); }
		public void NotifyNewDailyDataPacket () { Forward (x => x.NotifyNewDailyDataPacket ()); }
		public void NotifyNewSleepDataPacket () { Forward (x => x.NotifyNewSleepDataPacket ()); }
		public void NotifyNewCalorieData (CalorieData calorieData) { Forward (x => x.NotifyNewCalorieData (calorieData)); }
		public void NotifyNewCurrentCalorieData (int caloriesIn, int caloriesOut, int distance, int steps, int heartRateBpm) { Forward (x => x.NotifyNewCurrentCalorieData (caloriesIn, caloriesOut, distance, steps, heartRateBpm)); }

		void Forward (Action<BluetoothTranslationClient> notify)
		{
			// Read once into a local, so a client reset between the check and the call cannot
			// leave a null to be called.
			var client = translationClient;
			if (client != null) {
				notify (client);
			}
		}

		public void NotifyNewSleepData (List<SleepItem> sleepItems)
		{
			if (callbacks != null) {
				callbacks.SleepDataReceived (sleepItems);
			}
		}

		public void NotifySetOffsetTotals (WearableOffsetTotals offsetTotals)
		{
			Logger.L (TAG, "Offset totals set: " + offsetTotals.FormattedString ());
		}

		public bool IsSettingValuesToDevice ()
		{
			lock (communicationQueue) {
				// Counts the running head as well as waiting requests.
				return communicationQueue.Any (x => x is SetInCaloriesCommunication);
			}
		}

		public void NotifyFirmwareRevision (VersionData versionData)
		{
			bandVersion = versionData.Version;
			// Both fields hold the same version string, one behind each getter.
			bleVersionData = bandVersion;
			if (translationClient != null) {
				translationClient.NotifyFirmwareRevision (versionData);
			}
		}

		/// <summary>
		/// A FitPro band keeps the web's share of the day's totals as its offset totals.
		/// </summary>
		public bool DeviceUsesWebDiffValues ()
		{
			// True exactly when the link is the FitPro kind.
			return Wearable != null;
		}
		#endregion

		#region BleConnectionManager callbacks
		public void onDeviceDiscovered (BleDevice device)
		{
			lock (discoveredDevices) {
				// A device reported more than once (by BleDevice's own equality) is ignored, so
				// BLE_DEVICE_DISCOVERED and the auto-connect check happen once per device per
				// scan.
				if (discoveredDevices.Contains (device)) {
					return;
				}
				discoveredDevices.Add (device);
			}
			MessageManager.SendMessage (SyncMessageManagerConsts.BLE_DEVICE_DISCOVERED, device);
			if (autoConnecting && device.Identifier == SavedDeviceIdentifier ()) {
				// Cleared before connecting; ConnectToDevice clears it as well and stops the scan.
				autoConnecting = false;
				ConnectToDevice (device);
			}
		}

		public void onScanEnded ()
		{
			// The scan end is announced first; an unfinished auto-connect then becomes a connect
			// failure with the scan-timeout code, and the caller's timeout action runs last.
			scanning = false;
			MessageManager.SendMessage (SyncMessageManagerConsts.BLE_SCAN_ENDED, null);
			if (autoConnecting) {
				autoConnecting = false;
				ConnectFailed ("The saved band was not found by the scan", ErrorHelper.CODE_DEVICE_SCAN_TIMED_OUT);
			}
			if (scanTimeoutCallback != null) {
				scanTimeoutCallback ();
			}
		}

		public void OnDeviceConnected (BleDevice device)
		{
		}

		public void OnDeviceReadyToCommunicate (BleDevice device)
		{
			connecting = false;
			// Whatever device gets here becomes the saved band, including one picked by hand from
			// a scan.
			CrossPrefs.putString (BLUETOOTH_IDENTIFIER, device.Identifier);
			CrossPrefs.putString (BLUETOOTH_DISPLAY_NAME, device.Name);
			MessageManager.SendMessage (SyncMessageManagerConsts.BLE_DEVICE_CONNECTED, device);
			if (autoConnectCallback != null) {
				// The field is cleared before the call, so a callback that starts another
				// AutoConnect keeps its own new callback.
				var callback = autoConnectCallback;
				autoConnectCallback = null;
				callback ();
			}
		}

		public void OnDeviceDisconnected (BleDevice device)
		{
			connecting = false;
			// Cancels every request, including the one running, since none can finish without a
			// link.
			CancelQueue ();
			MessageManager.SendMessage (SyncMessageManagerConsts.BLE_DEVICE_DISCONNECTED, device);
		}

		public void OnConnectionFailed (ErrorCode errorCode, string errorMessage)
		{
			connecting = false;
			Logger.L (TAG, "Connection failed: " + errorCode + " " + errorMessage);
			// The error code and message are joined for whyFailed, and the error is sent with the
			// known-device code whatever went wrong.
			ConnectFailed (errorCode + " " + errorMessage, ErrorHelper.CODE_CANT_CONNECT_TO_KNOWN_DEVICE);
		}

		/// <summary>Tells the app why the link to the band failed, with ErrorHelper's code (MessagesDialog's connection-failed dialog reads both).</summary>
		void ConnectFailed (string whyFailed, int errorCode)
		{
			MessageManager.SendMessage (SyncMessageManagerConsts.BLE_DEVICE_CONNECT_FAILED, new Dictionary<string, object> {
				{ ErrorHelper.KEY_WHY_FAILED, whyFailed },
				{ ErrorHelper.KEY_ERROR_CODE, errorCode }
			});
		}

		/// <summary>
		/// Classic packets are read for their data, then go to the request at the head of the queue.
		/// </summary>
		public void OnBytesReceivedFromDevice (BleConnection connection, byte[] bytes, string characteristicUuid)
		{
			if (Wearable != null) {
				// Bytes from a FitPro link are not translated here.
				return;
			}
			// Translation runs first and reports what it finds through the Notify methods, before
			// the head request sees the raw bytes.
			Bluetooth.Bluetooth.TranslateBluetoothData (characteristicUuid, bytes, this);
			var head = Head;
			// Only a head that has started gets the bytes; one still waiting to start would not
			// expect them.
			if (head != null && head.Started) {
				head.CommunicationReceived (bytes);
			}
		}
		#endregion
	}
}
