/*
 * Pushes a day's consumed and burned calories, distance and steps to a band along one of two
 * paths, chosen by whether a wearable connection exists. Without one, it sends a raw in-calorie
 * packet and then loops: link command, get-in-calories request, reply. Each reply either adopts
 * the band's values or resends the packet once the band's burned calories drift or enough reads
 * have passed. With a connection, it requests the band's current totals and derives offset totals
 * from the targets, today's stored distance and step items and those totals. It writes the offsets
 * and finishes when the band echoes them back.
 */
using System;
using System.Linq;
using System.Threading;
using bellalio;

namespace FitnessBandCore
{
	public class SetInCaloriesCommunication : BluetoothCommunication
	{
		/// <summary>
		/// Largest allowed gap, in calories, between the band's burned calories and OutCalories;
		/// e.g. band 512 against 500 is a gap of 12, over the limit, which triggers a resend.
		/// </summary>
		private const int CALORIE_DATA_TOLERANCE = 10;
		/// <summary>
		/// Seconds used both as the minimum gap between get-in-calories requests and as the delay
		/// before the next link command.
		/// </summary>
		private const int INTERVAL_SECONDS = 5;
		/// <summary>
		/// Counts get-in-calories requests actually sent; once it reaches 12, the next reply forces
		/// the packet to be resent.
		/// </summary>
		private int getCount = 0;
		/// <summary>
		/// Once set, the next RETURN_SET_IN_CALORIES reply finishes the communication instead of
		/// starting another link and read round.
		/// </summary>
		private bool hasSentSecondPacket = false;
		/// <summary>
		/// Starts at MinValue so the first SendGetInCalories call is never throttled.
		/// </summary>
		private DateTime lastGetTime = DateTime.MinValue;
		/// <summary>
		/// Holds the first current-totals reply; a non-null value makes later replies in this
		/// communication be ignored.
		/// </summary>
		private BleConnectionManager.WearableCurrentTotals CurrentTotals = null;
		private BleConnectionManager.WearableOffsetTotals OffsetTotals = null;
		private bool offsetTotalsSent;

		public SetInCaloriesCommunication (BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection, int inCalories, int weightKg, int outCalories, int distanceMeters, int steps) : base (commManager, connection)
		{
			InCalories = inCalories;
			WeightKg = weightKg;
			OutCalories = outCalories;
			DistanceMeters = distanceMeters;
			Steps = steps;
		}

		/// <summary>
		/// Static, so every instance shares it; while true the offset step writes targets
		/// unchanged, and it is cleared once the band returns offset totals.
		/// </summary>
		public static bool DeviceWasHardReset { get; set; }

		private byte[] packet { get; set; }

		private int InCalories { get; set; }

		private int WeightKg { get; set; }

		private int OutCalories { get; set; }

		private int DistanceMeters { get; set; }

		private int Steps{ get; set; }

		/// <summary>
		/// A missing wearable connection selects the raw packet path; otherwise the work continues
		/// in OnCurrentTotalsReceived when the band answers the totals request.
		/// CommunicationReceived also calls this again to resend.
		/// </summary>
		public override void StartCommunication()
		{
			base.StartCommunication ();
			if (null == BleConnectionWearable)
			{
				// The packet is rebuilt from the properties on every call, so a resend carries
				// whatever values earlier replies left in them.
				packet = FitnessBandDataHelper.CreateInCaloriePacket (InCalories, WeightKg, OutCalories, DistanceMeters, Steps);

				FitnessBandDataHelper.LogBytesSent (packet);
				string log = "SEND_SET_IN_CALORIES";
				log = log + " inCalories:" + InCalories;
				log = log + " weightKg:" + WeightKg;
				log = log + " outCalories:" + OutCalories;
				log = log + " distanceMeters:" + DistanceMeters;
				log = log + " steps:" + Steps;
				Logger.L ("Bluetooth", log);


				BluetoothCommManager.SendBytesToFitnessBand (packet);
			} 
			else
			{
				Logger.L ("Bluetooth", "SendGetCurrentTotals");
				BleConnectionWearable.GetCurrentTotals ();
			}
		}

		public override int TimeoutAfterSeconds ()
		{
			return 100;
		}

		/// <summary>
		/// Drives the raw-packet loop: the set reply leads to a link command, the link reply to a
		/// get request, and the get reply either resends the packet or adopts the band's values and
		/// waits before linking again.
		/// </summary>
		public override void CommunicationReceived (byte[] bytes)
		{
			base.CommunicationReceived (bytes);
			if (FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_SET_IN_CALORIES))
			{
				if (hasSentSecondPacket)
				{
					Finish ();
				}
				else
				{
					SendLinkCommand ();
				}
			}
			if (FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_GET_IN_CALORIES))
			{
				// Burned calories are read from two bytes at offset 6 of the get reply; the same
				// field is read again below when the values are adopted.
				var deviceOutCalories = FitnessBandDataHelper.intFromBytes (6, 2, bytes);
				var calDiff = Math.Abs (deviceOutCalories - OutCalories);

				bool caloriesOutOfTolerance = calDiff > CALORIE_DATA_TOLERANCE;


				// Resend when the band drifted past tolerance or after 12 reads; e.g. with
				// getCount at 12, even a reply within tolerance resends.
				if (getCount >= 12 || caloriesOutOfTolerance)
				{
					if (caloriesOutOfTolerance)
						ErrorHelper.LogError (501);

					// The resend goes through StartCommunication, which also reruns the base
					// start; the flag set after it makes the band's next set reply end the
					// communication.
					StartCommunication (); // recalculate the offsets and send the request
					hasSentSecondPacket = true;
				}
				else 
				{
					//update in and out calories
					this.InCalories = FitnessBandDataHelper.intFromBytes (2, 2, bytes);
					// The band's readings replace the targets, so a later resend or drift
					// comparison uses them; distance and steps are three-byte fields at offsets 8
					// and 11.
					this.OutCalories = FitnessBandDataHelper.intFromBytes (6, 2, bytes);
					DistanceMeters = FitnessBandDataHelper.intFromBytes (8, 3, bytes);
					Steps = FitnessBandDataHelper.intFromBytes (11, 3, bytes);

					Logger.L("Bluetooth", string.Format ("Updated values to set InCalories:{0} OutCalories:{1} DistanceMeters:{2} Steps:{3}", InCalories, OutCalories, DistanceMeters, Steps));

					// A separate thread sleeps INTERVAL_SECONDS so this reply handler is not
					// blocked while waiting to start the next link round.
					new Thread (new ThreadStart (delegate 
					{
						Thread.Sleep (INTERVAL_SECONDS * 1000);
						SendLinkCommand();
					})).Start();
				}
			}
			if (FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_LINK_COMMAND))
			{
				// Every link reply asks for a read, but SendGetInCalories may drop it if the last
				// request was recent.
				SendGetInCalories ();
			}
		}

		private void SendLinkCommand()
		{
			FitnessBandDataHelper.LogBytesSent (FitnessBandConsts.SEND_LINK_COMMAND);
			Logger.L ("Bluetooth", "SEND_LINK_COMMAND");
			BluetoothCommManager.SendBytesToFitnessBand (FitnessBandConsts.SEND_LINK_COMMAND);
		}

		/// <summary>
		/// Throttles reads: a call within INTERVAL_SECONDS of the last sent request returns without
		/// sending or counting.
		/// </summary>
		private void SendGetInCalories()
		{
			if(lastGetTime.AddSeconds(INTERVAL_SECONDS) > DateTime.Now)
				return;
			getCount++;
			lastGetTime = DateTime.Now;
			
			FitnessBandDataHelper.LogBytesSent (FitnessBandConsts.SEND_GET_IN_CALORIES);
			bellalio.Logger.L ("Bluetooth", "SEND_GET_IN_CALORIES");
			BluetoothCommManager.SendBytesToFitnessBand (FitnessBandConsts.SEND_GET_IN_CALORIES);
		}

		/// <summary>
		/// Turns the band's current totals into offset totals: walk and run splits are rebuilt from
		/// today's stored items, negatives are clamped to zero, and, unless the band was hard
		/// reset, what the band already counts is subtracted.
		/// </summary>
		public override void OnCurrentTotalsReceived(BleConnectionManager.WearableCurrentTotals currentTotals)
		{
			if (null != CurrentTotals)
				return; // totals already received during current communication

			Logger.L ("Bluetooth", "SetCurrentCalorieCommunication ReturnCurrentTotals: " + currentTotals.FormattedString ());
			Logger.L ("FitnessBandService", "SetCurrentCalorieCommunication ReturnCurrentTotals: " + currentTotals.FormattedString ());

			CurrentTotals = currentTotals;

			// Today's bounds in local time as integer timestamps; only items that start and end
			// inside them are summed below.
			int unixDayStart = DateTimeUtils.BeginningOfDayLocal (DateTime.Today);
			int unixDayEnd = DateTimeUtils.EndOfDayLocal (DateTime.Today);

			// Calculate Distance Offset
			var distItemsRanFromWorkouts = SyncingLayer.Instance.FitnessBandDataManager.GetDistanceItems (SyncingLayer.Instance.UserSession.UserId).Where (x => x.RunMeters == 0 && x.WalkMeters == 0 && x.SyncedFromWeb && x.StartTime >= unixDayStart && x.EndTime <= unixDayEnd).ToList ().Sum (x => x.Meters);
			// Items whose run and walk parts add up to their total contribute their run meters;
			// the line above sums the whole Meters of web-synced items with no split, counting all
			// of it as run.
			var distRanFromDistItems = SyncingLayer.Instance.FitnessBandDataManager.GetDistanceItems (SyncingLayer.Instance.UserSession.UserId).Where (x => x.RunMeters + x.WalkMeters == x.Meters && x.StartTime >= unixDayStart && x.EndTime <= unixDayEnd).ToList ().Sum (x => x.RunMeters);

			// Example: stored run 800, band run 1000 and unsplit web 500 give distRan
			// max(800,1000)+500 = 1500; with DistanceMeters 4000, distWalked is 2500.
			int distRan = Math.Max (distRanFromDistItems, currentTotals.distanceMetersRun) + distItemsRanFromWorkouts;
			int distWalked = DistanceMeters - distRan;

			// Calculate Step Offset
			var runStepsFromStepItems = SyncingLayer.Instance.FitnessBandDataManager.GetStepItems (SyncingLayer.Instance.UserSession.UserId).Where (x => x.RunSteps + x.WalkSteps == x.Steps && x.StartTime >= unixDayStart && x.EndTime <= unixDayEnd).ToList ().Sum (x => x.RunSteps);
			var runStepsFromWeb = SyncingLayer.Instance.FitnessBandDataManager.GetStepItems (SyncingLayer.Instance.UserSession.UserId).Where (x => x.RunSteps == 0 && x.WalkSteps == 0 && x.SyncedFromWeb && x.StartTime >= unixDayStart && x.EndTime <= unixDayEnd).ToList ().Sum (x => x.Steps);

			// Steps follow the same rule as distance: the larger of stored and band run steps,
			// plus unsplit web-synced steps; walked steps are the rest of Steps.
			int stepsRan = Math.Max(runStepsFromStepItems, currentTotals.stepsRun) + runStepsFromWeb;
			int stepsWalked = Steps - stepsRan;

			bool showLogs = false;

			// When stepsWalked is negative only it is set to zero; otherwise stepsRan is the one
			// zeroed.
			if(stepsWalked < 0 || stepsRan < 0)
			{
				Logger.L("FitnessBandService", "There were negative steps in SetInCaloriesCommunication stepsWalked: " + stepsWalked + "\tstepsRan: " + stepsRan);
				if(stepsWalked < 0)
					stepsWalked = 0;
				else
					stepsRan = 0;
				showLogs = true;
			}

			if(distWalked < 0 || distRan < 0)
			{
				Logger.L("FitnessBandService", "There was negative distance in SetInCaloriesCommunication distWalked: " + distWalked + "\tdistRan: " + distRan);
				if(distWalked < 0)
					distWalked = 0;
				else
					distRan = 0;
				
				showLogs = true;
			}

			if( InCalories < 0 )
			{
				Logger.L("FitnessBandService", "There were negative consumed calories in SetInCaloriesCommunication: " + InCalories);
				InCalories = 0;
				showLogs = true;
			}
			
			if( OutCalories < 0 )
			{
				Logger.L("FitnessBandService", "There were negative burned calories in SetInCaloriesCommunication: " + OutCalories);
				OutCalories = 0;
				showLogs = true;
			}

			BleConnectionManager.WearableOffsetTotals offsetTotals = new BleConnectionManager.WearableOffsetTotals();
			if (DeviceWasHardReset) // if the device was reset, just set the data straight to the device
			{
				Logger.L ("Bluetooth", "SetCurrentCalorieCommunication - device was hard reset, so setting data to offset file as is without subtracting current totals.");
				offsetTotals.stepsWalk = stepsWalked;
				offsetTotals.stepsRun = stepsRan;
				offsetTotals.stepsTotal = offsetTotals.stepsWalk + offsetTotals.stepsRun;
				offsetTotals.distanceMetersWalk = distWalked;
				offsetTotals.distanceMetersRun = distRan;
				offsetTotals.distanceMetersTotal = offsetTotals.distanceMetersWalk + offsetTotals.distanceMetersRun;
				offsetTotals.caloriesConsumed = InCalories;
				offsetTotals.caloriesBurned = OutCalories;
			}
			else
			{
				// Offsets are the target minus what the band already counts, e.g. stepsWalked 3000
				// against band walk 2000 gives 1000; results can be negative here.
				offsetTotals.stepsWalk = stepsWalked - currentTotals.stepsWalk;
				offsetTotals.stepsRun = stepsRan - currentTotals.stepsRun;
				offsetTotals.stepsTotal = offsetTotals.stepsWalk + offsetTotals.stepsRun;
				// CurrentTotals and currentTotals are the same object here, assigned above.
				offsetTotals.distanceMetersWalk = distWalked - CurrentTotals.distanceMetersWalk;
				offsetTotals.distanceMetersRun = distRan - CurrentTotals.distanceMetersRun;
				offsetTotals.distanceMetersTotal = offsetTotals.distanceMetersWalk + offsetTotals.distanceMetersRun;
				offsetTotals.caloriesConsumed = InCalories - CurrentTotals.caloriesConsumed;
				offsetTotals.caloriesBurned = OutCalories - CurrentTotals.caloriesBurned;
			}
			Logger.L ("Bluetooth", "SetCurrentCalorieCommunication SendSetOffsetTotals: " + offsetTotals.FormattedString ());
			Logger.L ("FitnessBandService", "SetCurrentCalorieCommunication SendSetOffsetTotals: " + offsetTotals.FormattedString ());

			// showLogs is set by any clamp above and dumps the intermediate values behind the
			// offsets.
			if(showLogs)
			{
				Logger.L("FitnessBandService", "SetCurrentCalorieCommunication - Not sending negative values to device");
				Logger.L("FitnessBandService", "\t distRanFromWorkouts = " + distItemsRanFromWorkouts);
				Logger.L("FitnessBandService", "\t distRanFromDistItems = " + distRanFromDistItems);
				Logger.L("FitnessBandService", "\t distRan = " + distRan);
				Logger.L("FitnessBandService", "\t distWalked = " + distWalked);
				Logger.L("FitnessBandService", "\t runStepsFromStepItems = " + runStepsFromStepItems);
				Logger.L("FitnessBandService", "\t runStepsFromWeb = " + runStepsFromWeb);
				Logger.L("FitnessBandService", "\t stepsRan = " + stepsRan);
				Logger.L("FitnessBandService", "\t stepsWalked = " + stepsWalked);
				Logger.L("FitnessBandService", "\t InCalories = " + InCalories);
				Logger.L("FitnessBandService", "\t OutCalories = " + OutCalories);
				Logger.L("FitnessBandService", "\t DistanceMeters = " + DistanceMeters);
				Logger.L("FitnessBandService", "\t Steps = " + Steps);
			}

			// The write runs on a new thread so this callback returns first; its echo arrives in
			// OnOffsetTotalsReceived.
			new Thread(new ThreadStart (delegate 
				{
					BleConnectionWearable.SetOffsetTotals (offsetTotals);
				})).Start();
		}

		/// <summary>
		/// Ends the wearable path: clears the shared hard-reset flag so later runs subtract current
		/// totals again, notifies the service on another thread, and records the last exchange's
		/// bytes.
		/// </summary>
		public override void OnOffsetTotalsReceived(BleConnectionManager.WearableOffsetTotals offsetTotals)
		{
			Logger.L ("Bluetooth", "SetCurrentCalorieCommunication ReturnOffsetTotals: " + offsetTotals.FormattedString ());
			Logger.L ("FitnessBandService", "SetCurrentCalorieCommunication ReturnOffsetTotals: " + offsetTotals.FormattedString ());
			DeviceWasHardReset = false;
			new Thread (new ThreadStart (delegate 
				{
					(BluetoothCommManager as FitnessBandService).NotifySetOffsetTotals (offsetTotals);
				})).Start();

			// Calls the base handler directly, so the header checks in this class's override are
			// skipped; comms must hold at least one entry.
			base.CommunicationReceived (offsetTotals.comms [offsetTotals.comms.Count - 1].bytes);
			Finish ();
		}
	}
}
