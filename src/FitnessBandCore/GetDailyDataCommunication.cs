/*
 * Reads the days the band holds: the daily totals, then each day's hours, then each day's heart
 * rates, and hands every day on as a DailyData (Year counted from 2000, 24 hourlies). A classic band
 * sends its days as data packets, read by the band service and handed to Deliver. Today's data
 * and heart rates stay in the statics that the syncer reads once the current totals come in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bellalio;

namespace FitnessBandCore
{
	public class GetDailyDataCommunication : BluetoothCommunication
	{
		public static DailyData TodaysSyncedData { get; private set; }
		public static HRData TodaysHeartRateData { get; private set; }

		readonly Action<DailyData> callback;
		readonly Action startedCallback;
		List<DailyData> days;
		int dayIndex;

		public GetDailyDataCommunication (BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection, Action<DailyData> callback, Action startedCallback = null) : base (commManager, connection)
		{
			this.callback = callback;
			this.startedCallback = startedCallback;
		}

		public override void StartCommunication ()
		{
			base.StartCommunication ();
			if (startedCallback != null) {
				startedCallback ();
			}
			MessageManager.SendMessage (SyncMessageManagerConsts.SYNC_SENDING_DAILY_GET, null);
			if (BleConnectionWearable == null) {
				FitnessBandDataHelper.LogBytesSent (FitnessBandConsts.SEND_GET_DAILY_DATA);
				BluetoothCommManager.SendBytesToFitnessBand (FitnessBandConsts.SEND_GET_DAILY_DATA);
				return;
			}
			Logger.L ("Bluetooth", "SendGetDailyAll");
			BleConnectionWearable.GetDailyAll ();
		}

		public override void OnDailyAllReceived (BleConnectionManager.WearableDailyDays dailyDays)
		{
			CommunicationReceived (dailyDays.comms [dailyDays.comms.Count - 1].bytes);
			MessageManager.SendMessage (SyncMessageManagerConsts.SYNC_RETURN_DAILY_GET, null);
			days = dailyDays.days.Select (day => new DailyData {
				Year = day.year - 2000,
				Month = day.month,
				Day = day.day,
				UserId = SyncingLayer.Instance.UserSession.UserId,
				Step = day.stepsTotal,
				RunStep = day.stepsRun,
				WalkStep = day.stepsWalk,
				Distance = day.distanceMetersTotal,
				DistanceRan = day.distanceMetersRun,
				DistanceWalked = day.distanceMetersWalk,
				CaloriesBurned = day.caloriesBurned,
				CaloriesConsumed = day.caloriesConsumed,
				HeartRateBpm = day.heartRateBpm
			}).ToList ();
			dayIndex = 0;
			RequestNextDay ();
		}

		/// <summary>
		/// The band files a day's hours and heart rates under its weekday (0 is Sunday).
		/// </summary>
		int Weekday {
			get { return (int)days [dayIndex].GetDate ().DayOfWeek; }
		}

		void RequestNextDay ()
		{
			if (dayIndex >= days.Count) {
				days.ForEach (Deliver);
				Finish ();
				return;
			}
			BleConnectionWearable.GetHourForDay (Weekday);
		}

		public override void OnHoursReceived (BleConnectionManager.WearableHours hours)
		{
			CommunicationReceived (hours.comms [hours.comms.Count - 1].bytes);
			MessageManager.SendMessage (SyncMessageManagerConsts.SYNC_HOURLY_RECEIVED, null);
			var data = days [dayIndex];
			foreach (var hour in hours.hours.Where (x => x.hourIndicator >= 0 && x.hourIndicator < 24)) {
				data.Hourlies [hour.hourIndicator] = new DailyData.HourlyData {
					Hour = hour.hourIndicator,
					Step = hour.stepsTotal,
					RunSteps = hour.stepsRun,
					WalkSteps = hour.stepsWalk,
					DistanceMeters = hour.distanceMetersTotal,
					DistanceMetersRan = hour.distanceMetersRun,
					DistanceMetersWalked = hour.distanceMetersWalk,
					CaloriesBurned = hour.caloriesBurned,
					HeartRateBpm = hour.heartRateBpm
				};
			}
			BleConnectionWearable.GetHeartRateForDay (Weekday);
		}

		public override void OnHeartRateReceived (BleConnectionManager.WearableHeartRate heartRate)
		{
			CommunicationReceived (heartRate.comms [heartRate.comms.Count - 1].bytes);
			var data = days [dayIndex];
			var hrData = new HRData { Day = data.Day, Month = data.Month, Year = data.Year + 2000, TimeBetweenEntries = heartRate.timeBetweenEntries };
			hrData.SetHeartRateItems (heartRate.heartRateGroups);
			data.HeartRateData = hrData;
			dayIndex++;
			RequestNextDay ();
		}

		/// <summary>
		/// A classic band's days come as packets that the band service reads and hands here; the
		/// transfer ends with GET_DATA_END.
		/// </summary>
		public override void CommunicationReceived (byte[] bytes)
		{
			base.CommunicationReceived (bytes);
			if (BleConnectionWearable == null && FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_GET_DATA_END)) {
				Finish ();
			}
		}

		public void Deliver (DailyData data)
		{
			if (data.IsToday ()) {
				TodaysSyncedData = data;
				TodaysHeartRateData = data.HeartRateData;
			}
			if (callback != null) {
				callback (data);
			}
		}
	}
}
