/*
 * Defines how the app talks to a connected band. A BluetoothTranslationClient and
 * FitnessBandCommCallbacks are supplied through setters, and requests then read or write settings,
 * version, stride, run, sleep, daily and calorie data. Most requests take optional completion
 * callbacks and an optional ISyncCommGrouper. The run, sleep, daily and calorie requests each have
 * a matching Remove method that detaches their callbacks. Battery and RSC updates arrive through
 * add/remove listener pairs.
 */
using System;

namespace FitnessBandCore
{
	public interface FitnessBandCommunicator
	{
		void SetBluetoothTranslationClient(BluetoothTranslationClient client);
		void ResetBluetoothTranslationClient ();
		void SetCommunicationCallbacks (FitnessBandCommCallbacks callbacks);
		bool IsConnected ();
		int GetBatteryLevel ();
		void AddBatteryLevelListener (BatteryLevelListener listener);
		void RemoveBatteryLevelListener (BatteryLevelListener listener);

		void AddRscListener(RscListener listener);
		void RemoveRscListener(RscListener listener);

		void LinkCommand(Action callback = null);
		void EndConnection ();
		void RequestEraseData (ISyncCommGrouper syncer = null);
		FitnessBandSetting GetFitnessBandSetting ();
		void RequestWatchSetting(Action callback = null);
		bool SetWatchSetting (FitnessBandSetting setting, bool skipToFrontOfQueue);
		void RequestVersion ();
		/// <summary>
		/// Every parameter has a default, so RequestAllRunData() with no arguments is a valid call.
		/// </summary>
		void RequestAllRunData (Action callback = null, Action receivedPacketCallback = null, Action badCallback = null, bool shouldAddLinkCommand = false, ISyncCommGrouper syncer = null);
		void RequestSleepData (Action callback, Action receivedPacketCallback, Action badCallback, bool shouldAddLinkCommand, Action startedCallback = null, ISyncCommGrouper syncer = null);
		/// <summary>
		/// Unlike the run and sleep requests, the completion callback receives the DailyData
		/// result, and skipToFrontOfQueue has no default.
		/// </summary>
		void RequestDailyData (Action<DailyData> callback, Action receivedPacketCallback, bool skipToFrontOfQueue, Action startedCallback = null, ISyncCommGrouper syncer = null);
		void RequestStride ();
		int GetWalkStride ();
		int GetRunStride ();
		void RegulateStride(int walkStride, int runStride);

		void SetInCalories (int inCalories, int weightKg, int outCalories, int distanceMeters, int steps, ISyncCommGrouper syncer = null);
		void RequestCurrentCalorieData (Action<int, int, int, int, int> callback, Action finishCallBack = null, bool shouldAddLinkCommand = false, bool shouldSendSyncStateMessages = true, ISyncCommGrouper syncer = null);
		void RemoveRequestCallbacks ();
		void RemoveDailyDataCallback ();
		void RemoveRunDataCallbacks ();
		void RemoveSleepDataCallbacks ();
		void RemoveCurrentCalorieDataCallback ();
		void PushMessageToDevice (string message, int messageType = 101);
		string GetLinkCommandData ();
		string GetBleVersionData ();
		string GetBandVersion ();
		bool SendBytesToFitnessBand (byte[] bytes);
	}
}
