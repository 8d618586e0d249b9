/*
 * Reads the band's running totals for today. A FitPro band answers with its current totals (its own
 * counts), then its offset totals (the web's share): the day's totals are their sum; a classic band with the in-calories packet (in-calories at 2, out-calories at
 * 6, distance at 8, steps at 11). The last totals stay in the statics that the sync reads.
 * The callback gets (caloriesIn, caloriesOut, distance, steps, heartRateBpm); finishCallback runs
 * when the communication ends without them.
 */
using System;
using bellalio;

namespace FitnessBandCore
{
	public class GetCurrentCalorieCommunication : BluetoothCommunication
	{
		/// <summary>
		/// Static and shared across instances. OnCurrentTotalsReceived stores it, and
		/// OnOffsetTotalsReceived reads it back as the base of the sum.
		/// </summary>
		public static BleConnectionManager.WearableCurrentTotals CurrentTotals { get; private set; }
		public static BleConnectionManager.WearableOffsetTotals OffsetTotals { get; private set; }
		public static int RunSteps { get; private set; }
		public static int WalkSteps { get; private set; }
		public static int RunDist { get; private set; }
		public static int WalkDist { get; private set; }

		readonly Action<int, int, int, int, int> callback;
		readonly Action finishCallback;
		readonly bool shouldAddLinkCommand;
		readonly bool shouldSendSyncStateMessages;
		/// <summary>
		/// Set by Deliver, so an error that arrives after delivery does not also fire
		/// finishCallback.
		/// </summary>
		bool delivered;

		public GetCurrentCalorieCommunication (BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection, Action<int, int, int, int, int> callback, Action finishCallback, bool shouldAddLinkCommand, bool shouldSendSyncStateMessages) : base (commManager, connection)
		{
			this.callback = callback;
			this.finishCallback = finishCallback;
			this.shouldAddLinkCommand = shouldAddLinkCommand;
			this.shouldSendSyncStateMessages = shouldSendSyncStateMessages;
		}

		public override void StartCommunication ()
		{
			base.StartCommunication ();
			SendSyncState (SyncMessageManagerConsts.SYNC_SENDING_CURRENT_CALORIE_GET);
			// A FitPro band returns here, so the link command is only ever sent to a classic band.
			if (BleConnectionWearable != null) {
				Logger.L ("Bluetooth", "SendGetCurrentTotals");
				BleConnectionWearable.GetCurrentTotals ();
				return;
			}
			if (shouldAddLinkCommand) {
				BluetoothCommManager.SendBytesToFitnessBand (FitnessBandConsts.SEND_LINK_COMMAND);
			}
			FitnessBandDataHelper.LogBytesSent (FitnessBandConsts.SEND_GET_IN_CALORIES);
			BluetoothCommManager.SendBytesToFitnessBand (FitnessBandConsts.SEND_GET_IN_CALORIES);
		}

		public override void CommunicationReceived (byte[] bytes)
		{
			base.CommunicationReceived (bytes);
			// The null check matters because the BLE handlers also pass their last packet through
			// here. Without it, a matching header would deliver a second time.
			if (BleConnectionWearable == null && FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_GET_IN_CALORIES)) {
				Deliver (FitnessBandDataHelper.intFromBytes (2, 2, bytes), FitnessBandDataHelper.intFromBytes (6, 2, bytes),
					FitnessBandDataHelper.intFromBytes (8, 3, bytes), FitnessBandDataHelper.intFromBytes (11, 3, bytes), 0);
			}
		}

		public override void OnCurrentTotalsReceived (BleConnectionManager.WearableCurrentTotals currentTotals)
		{
			CommunicationReceived (currentTotals.comms [currentTotals.comms.Count - 1].bytes);
			// Stored before GetOffsetTotals is requested, so the offset answer always finds it.
			CurrentTotals = currentTotals;
			RunSteps = currentTotals.stepsRun;
			WalkSteps = currentTotals.stepsWalk;
			RunDist = currentTotals.distanceMetersRun;
			WalkDist = currentTotals.distanceMetersWalk;
			BleConnectionWearable.GetOffsetTotals ();
		}

		public override void OnOffsetTotalsReceived (BleConnectionManager.WearableOffsetTotals offsetTotals)
		{
			CommunicationReceived (offsetTotals.comms [offsetTotals.comms.Count - 1].bytes);
			OffsetTotals = offsetTotals;
			var totals = CurrentTotals;
			// For example, current run 100 and walk 400 steps plus offset run 50 and walk 150
			// gives 700 steps. Heart rate comes only from the current totals.
			Deliver (totals.caloriesConsumed + offsetTotals.caloriesConsumed, totals.caloriesBurned + offsetTotals.caloriesBurned, totals.distanceMetersTotal + offsetTotals.distanceMetersTotal,
				totals.stepsRun + totals.stepsWalk + offsetTotals.stepsRun + offsetTotals.stepsWalk, totals.heartRateBpm);
		}

		void Deliver (int caloriesIn, int caloriesOut, int distance, int steps, int heartRateBpm)
		{
			// The order is: mark delivered, send the sync message, Finish, and only then the
			// callback, which therefore runs after the communication has ended.
			delivered = true;
			SendSyncState (SyncMessageManagerConsts.SYNC_RETURN_CURRENT_CALORIE_GET);
			Finish ();
			if (callback != null) {
				callback (caloriesIn, caloriesOut, distance, steps, heartRateBpm);
			}
		}

		public override void OnError (string error)
		{
			base.OnError (error);
			if (!delivered && finishCallback != null) {
				finishCallback ();
			}
		}

		void SendSyncState (string message)
		{
			// With the flag off, neither the sending nor the return sync message is posted.
			if (shouldSendSyncStateMessages) {
				MessageManager.SendMessage (message, null);
			}
		}
	}
}
