/*
 * Fetches recorded workouts from the band and hands each one to the service as run data. Without a
 * wearable connection it sends the raw get-run packet and finishes when the data-end header comes
 * back. With a wearable it asks for the number of workout files it was told about.
 * OnWorkoutReceived converts each workout, pushes it to the service on a separate thread and
 * finishes once the received count reaches the expected count.
 */
using System;

using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using System.Timers;
using bellalio;

namespace FitnessBandCore
{
	public class GetRunCommunication: BluetoothCommunication
	{
		public GetRunCommunication (BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection) : base (commManager, connection)
		{
		}

		public override void StartCommunication ()
		{
			base.StartCommunication();

			// A null wearable means the raw byte protocol is used, and the reply is handled in
			// CommunicationReceived.
			if (BleConnectionWearable == null)
			{
				FitnessBandDataHelper.LogBytesSent (FitnessBandConsts.SEND_GET_RUN_DATA);
				Logger.L ("Bluetooth", "SEND_GET_RUN_DATA");

				BluetoothCommManager.SendBytesToFitnessBand (FitnessBandConsts.SEND_GET_RUN_DATA);
			}
			else
			{
				// The expected total is taken from the wearable up front, so OnWorkoutReceived
				// knows when to stop; with zero files nothing is requested and the exchange ends
				// at once.
				workoutsExpected = BleConnectionWearable.NumWorkoutFiles;
				if (workoutsExpected == 0) {
					Finish ();
					return;
				}

				Logger.L ("Bluetooth", "SendGetRunCommunication");
				BleConnectionWearable.GetWorkouts ();
			}
		}

		public override void CommunicationReceived (byte[] bytes)
		{
			base.CommunicationReceived (bytes);

			if (FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_GET_DATA_END))
			{
				Finish ();

				return;
			}
		}

		protected override void CheckPacketsReturned ()
		{
			base.CheckPacketsReturned ();
			if (BleConnectionWearable == null)
			{
				return;
			}
			// This only logs an analytics event when the wearable reports exactly five packets
			// returned at this check; it does not finish or retry.
			if (BleConnectionWearable.NumPacketsReturned == 5)
			{
				GAUtil.LogEvent ("GetRunCommunication timed out. Never received last packet");
			}
		}



		/// <summary>
		/// workoutsExpected is set in StartCommunication, and workoutsReceived counts every
		/// OnWorkoutReceived call, valid or not.
		/// </summary>
		private int workoutsExpected = 0;
		private int workoutsReceived = 0;
		public override void OnWorkoutReceived (BleConnectionManager.WearableWorkout workout)
		{
			workoutsReceived++;
			RunData run = new RunData ();
			run.StartDay = workout.startDay;
			run.StartMonth = workout.startMonth;
			// Years are stored as two digits, so a workout from 2016 is stored as 16.
			run.StartYear = workout.startYear - 2000;
			run.StartHour = workout.startHour;
			run.StartMinute = workout.startMinute;
			run.StartSecond = 0;
			run.EndDay = workout.endDay;
			run.EndMonth = workout.endMonth;
			run.EndYear = workout.endYear - 2000;
			run.EndHour = workout.endHour;
			run.EndMinute = workout.endMinute;
			run.EndSecond = 0;
			// An invalid workout still counts toward workoutsReceived, so when it is the last one
			// expected the exchange still finishes.
			if (!run.IsValid) {
				Logger.L ("Bluetooth", "ReturnGetRunCommunication: INVALID WORKOUT");
				if (workoutsReceived == workoutsExpected) {
					Finish ();
				}
				return;
			}

			// Seconds are always zero because both ends were set to second 0; for example, a start
			// at 10:05 and an end at 11:47 give 1 h 42 min 0 s.
			TimeSpan t = run.EndTime - run.StartTime;
			run.ExerciseTimeHours = t.Hours;
			run.ExerciseTimeMinutes = t.Minutes;
			run.ExerciseTimeSeconds = t.Seconds;
			run.ExerciseTimeMicroSeconds = 0;
			run.Steps = workout.totalSteps;
			run.DistanceMeters = workout.totalDistance;
			run.CaloriesBurned = workout.totalCaloriesBurned;
			run.AverageSpeedkm = workout.averageSpeedKph;
			run.MaxSpeedKph = workout.maxSpeedKph;
			run.AverageSpeedsKphPerMin = workout.kphByMinute;
			run.HeartRatePerMin = workout.bpmByMinute;

			Logger.L ("Bluetooth", string.Format ("ReturnGetRunCommunication: StartDay: {0}\tStartMonth: {1}\tStartYear: {2}\tStartHour: {3}\tStartMinute: {4}", run.StartDay, run.StartMonth, run.StartYear, run.StartHour, run.StartMinute));
			Logger.L ("Bluetooth", string.Format ("ReturnGetRunCommunication: EndDay: {0}\tEndMonth: {1}\tEndYear: {2}\tEndHour: {3}\tEndMinute: {4}", run.EndDay, run.EndMonth, run.EndYear, run.EndHour, run.EndMinute));
			Logger.L ("Bluetooth", string.Format ("ReturnGetRunCommunication: ExerciseTimeHours: {0}\tExerciseTimeMinutes: {1}\tExerciseTimeSeconds: {2}", run.ExerciseTimeHours, run.ExerciseTimeMinutes, run.ExerciseTimeSeconds));
			Logger.L ("Bluetooth", string.Format ("ReturnGetRunCommunication: Steps: {0}\tDistanceMeters: {1}\tCaloriesBurned: {2}\tAveragesSpeedKph: {3}\tMaxSpeedKph: {4}\tAverageSpeedsKphPerMin: {5}\tHeratRaterPerMin: {6}", run.Steps, run.DistanceMeters, run.CaloriesBurned, run.AverageSpeedkm, run.MaxSpeedKph, run.AverageSpeedsKphPerMin, run.HeartRatePerMin));


			// Need to start a new thread so that in case the webAPI call fails the main thread will still go through.
			var t1 = new System.Threading.Thread (() => {
                ((FitnessBandService)BluetoothCommManager).NotifyNewRunData(run);
            }
			);
			t1.Start ();


			// This needs at least one comm, since an empty list makes the index -1. The base
			// handler is called directly, so this class's data-end header check is not run here.
			int lastCommToMatch = workout.comms.Count - 1;
			base.CommunicationReceived (workout.comms[lastCommToMatch].bytes);

			// Finishing is driven by the count, not by a data-end header, on the wearable path.
			if (workoutsReceived == workoutsExpected) {
				Finish ();
			}
		}
	}
}
