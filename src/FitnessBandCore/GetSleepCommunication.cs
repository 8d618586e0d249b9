/*
 * Retrieves sleep records from the band and turns them into timed sleep items. Without a wearable
 * it sends the raw get-sleep packet and finishes on the no-data or data-end header. With a
 * wearable, OnSleepsReceived walks consecutive record pairs: each record gives a span's start and
 * state, and the next record gives its end. It filters and tallies the spans, logs totals, passes
 * the item list to the service on its own thread and finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.Bluetooth;
using Android.Content;
using Android.Util;
using Android.OS;
using System.Timers;
using Android.Runtime;
using Android.Widget;
using Java.Util;
using bellalio;


namespace FitnessBandCore
{
	/// <summary>
	/// Gets the sleep data of the band.
	/// </summary>
	public class GetSleepCommunication : BluetoothCommunication
	{
		/// <summary>
		/// startedCallback is optional and stays null when omitted.
		/// </summary>
		public GetSleepCommunication (BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection, Action startedCallback = null) : base (commManager, connection)
		{
			StartedCallback = startedCallback;
		}

		readonly Action StartedCallback;

		public override void StartCommunication ()
		{
			base.StartCommunication();

			// The callback fires before any request is sent, on both paths.
			if (StartedCallback != null) { StartedCallback (); }

			if (BleConnectionWearable == null)
			{
				FitnessBandDataHelper.LogBytesSent (FitnessBandConsts.SEND_GET_SLEEP_DATA);
				Logger.L ("Bluetooth", "SEND_GET_SLEEP_DATA");

				BluetoothCommManager.SendBytesToFitnessBand (FitnessBandConsts.SEND_GET_SLEEP_DATA);
			}
			else
			{
				Logger.L ("Bluetooth", "SendGetSleepCommunication");
				BleConnectionWearable.GetSleep ();
			}
		}

		public override void CommunicationReceived (byte[] bytes)
		{
			base.CommunicationReceived (bytes);

			// Either an empty-data reply or the end-of-data header completes the raw exchange.
			if (FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_GET_SLEEP_NO_DATA) || FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_GET_DATA_END))
			{
				Finish ();
				return;
			}
		}

		private int GetTimeFromWearableSleep(BleConnectionManager.WearableSleeps.Sleep sleep)
		{
			// The result is Unix time with seconds fixed at 0. Impossible date parts make the
			// DateTime constructor throw an ArgumentException subtype, which the loop in
			// OnSleepsReceived catches.
			return DateTimeUtils.DateTimeToUnixTime (new DateTime (sleep.year, sleep.month, sleep.day, sleep.hour, sleep.minute, 0));
		}

		public override void OnSleepsReceived (BleConnectionManager.WearableSleeps sleeps)
		{
			// Start with the first sleep item, the loop will then check next sleep item to see if they're a match
			// Start times are stored in the previous sleep item;

			List < SleepItem > sleepItems = new List<SleepItem> ();
			// Exactly one record falls through both branches and yields an empty list, because a
			// lone record has no end time.
			if (sleeps.sleeps.Count == 0) {
				Logger.L ("Bluetooth", "ReturnGetSleepCommunication: No Sleeps");
			} else if (sleeps.sleeps.Count > 1) {
				int count_deepsleeps = 0;
				int count_lightSleeps = 0;
				int count_awakeSleeps = 0;
				int count_otherSleeps = 0;

				int sum_deepSleeps = 0;
				int sum_lightSleeps = 0;
				int sum_awakeSleeps = 0;
				int sum_otherSleeps = 0;

				int sum_totalSleeps = 0;

				BleConnectionManager.WearableSleeps.Sleep sleepNow = null;
				int timeOfSleepNow = 0;

				BleConnectionManager.WearableSleeps.Sleep lastSleep = null;
				// The loop stops one short of the end because record i+1 supplies the end of span
				// i; the last record only closes the previous span.
				for (int i = 0; i < sleeps.sleeps.Count - 1; i++) {
					try {
						BleConnectionManager.WearableSleeps.Sleep sleepCurr;
						int timeOfSleepCurr;

						// This reuses record i+1 and the time computed for it in the previous
						// pass, so each timestamp is converted once.
						if (sleepNow != null) {
							timeOfSleepCurr = timeOfSleepNow;
							sleepCurr = sleepNow;
						} else {
							sleepCurr = sleeps.sleeps [i];
							timeOfSleepCurr = GetTimeFromWearableSleep (sleepCurr);
						}

						sleepNow = sleeps.sleeps [i + 1];
						timeOfSleepNow = GetTimeFromWearableSleep (sleepNow);

						if (sleepCurr.year <= 2014 || (sleepCurr.year == 2015 && sleepCurr.month <= 3) ||
							sleepNow.year <= 2014 || (sleepNow.year == 2015 && sleepNow.month <= 3)) {
							continue; // data was recorded from before 4/1/2015. This means band clock was wrong. Not using this data
						}
						SleepItem sleepItem = new SleepItem ();
						sleepItem.StartTime = timeOfSleepCurr;

						// Asleep maps to 0, Light to 1 and Awake to 2; any other state keeps its
						// raw number.
						switch (sleepCurr.sleepState) {
						case (int)BleConnectionManager.WearableSleeps.Sleep.SleepStates.Asleep:
							sleepItem.SetType (0);
							break;
						case (int)BleConnectionManager.WearableSleeps.Sleep.SleepStates.Light:
							sleepItem.SetType (1);
							break;
						case (int)BleConnectionManager.WearableSleeps.Sleep.SleepStates.Awake:
							sleepItem.SetType (2);
							break;
						default:
							sleepItem.SetType (sleepCurr.sleepState);
							break;
						}

						sleepItem.EndTime = timeOfSleepNow;
						bool checkNextForAwake = ((sleepItem.GetType () == 2) ? true : false);
						// This is a span length in seconds; for example, start 1420070400 and end
						// 1420072200 give 1800.
						int sleepDuration = sleepItem.EndTime - sleepItem.StartTime;

						// Filter out wierd 3+ hour deep sleeps (10800 seconds is 3 hours).
						if (!checkNextForAwake || sleepDuration < 10800) {
							// Computatation of COUNTS and SUM of types of sleep
							switch (sleepItem.Type) {
							case SleepItem.TYPE_DEEP:
								count_deepsleeps++;
								sum_deepSleeps += sleepDuration;
								break;
							case SleepItem.TYPE_LIGHT:
								count_lightSleeps++;
								sum_lightSleeps += sleepDuration;
								break;
							case SleepItem.TYPE_AWAKE:
								count_awakeSleeps++;
								sum_awakeSleeps += sleepDuration;
								break;
							case SleepItem.TYPE_OTHER:
								count_otherSleeps++;
								sum_otherSleeps += sleepDuration;
								break;
							}
							sum_totalSleeps += sleepDuration;

							bool checkIfSleepTypeIsOldNotLight, checkIfSleepTypeIsNotSkipLastSleep2;
							if (lastSleep != null) {
								// The previous record counts as a non-light state when its raw
								// state is numerically above Awake, and the very first span counts
								// as having one.
								checkIfSleepTypeIsOldNotLight = lastSleep.sleepState > (int)BleConnectionManager.WearableSleeps.Sleep.SleepStates.Awake;
							} else {
								checkIfSleepTypeIsOldNotLight = true;
							}
							checkIfSleepTypeIsNotSkipLastSleep2 = sleepItem.Type == SleepItem.TYPE_AWAKE;
							// Items are kept unless they are TYPE_OTHER or an awake span that
							// follows such a state.
							if (sleepItem.Type != SleepItem.TYPE_OTHER && !(checkIfSleepTypeIsNotSkipLastSleep2 && checkIfSleepTypeIsOldNotLight)) {
								sleepItems.Add (sleepItem);
							}
						}

						// Spans skipped by the date filter or by an exception do not reach this
						// line, so lastSleep keeps the earlier record.
						lastSleep = sleepCurr;
					}
					catch (ArgumentException) {
						// Clearing sleepNow makes the next pass read record i+1 afresh; a record
						// with an impossible date therefore drops both spans it would bound.
						sleepNow = null;
					}
				}

				if (sleepItems.Count > 0) {
					StringBuilder sb = new StringBuilder ();
					sb.AppendFormat ("ReturnGetSleepCommunication: Start Time UTC: {0}\tSleepItems Count: {1}", DateTimeUtils.UnixTimeToDateTime (sleepItems [0].StartTime), sleepItems.Count).AppendLine ();
					sb.Append (
						string.Format (
							"ReturnGetSleepCommunication: DeepSleepItemCount: {0}\tLightSleepItemCount: {1}\tAwakeSleepItemCount: {2}\tOtherSleepItemCount: {3}",
							count_deepsleeps,
							count_lightSleeps,
							count_awakeSleeps,
							count_otherSleeps
						)
					).AppendLine ();
					sb.Append (
						string.Format (
							"ReturnGetSleepCommunication: Deep Duration: {0}\tLight Duration: {1}\tAwake Duration: {2}\tOther Duration: {3}\tTotal Duration: {4}", 
							sum_deepSleeps,
							sum_lightSleeps,
							sum_awakeSleeps,
							sum_otherSleeps,
							sum_totalSleeps
						)
					).AppendLine ();
					foreach (SleepItem item in sleepItems) {
						sb.AppendFormat (
							"ReturnGetSleepCommunication, sleep item - start time: {0}\tend time: {1}\tduration (ms): {2}\ttype: {3}", 
							item.StartTime, 
							item.EndTime, 
							item.EndTime - item.StartTime, 
							item.Type
						)
						.AppendLine ();
					}
					Logger.L ("Bluetooth", sb.ToString ());
				} else {
					Logger.L ("Bluetooth", "ReturnGetSleepCommunication: No sleep items");
				}
			}

			// The service is notified even when the list is empty, as happens with zero or one
			// records.
			var t = new System.Threading.Thread (() => {
				((FitnessBandService)BluetoothCommManager).NotifyNewSleepData(sleepItems);
			}
		);
			t.Start ();

			// The last comm's bytes go to the base handler directly, bypassing this class's header
			// checks.
			int lastCommToMatch = sleeps.comms.Count - 1;
			base.CommunicationReceived (sleeps.comms[lastCommToMatch].bytes);

			// The wearable path always finishes after one batch of sleeps.
			Finish ();
		}
	}
}
