/*
 * Syncs time, display, user and goal settings to a band over one of two paths, chosen by whether a
 * wearable connection exists. On the raw path, three prebuilt packets are sent in turn; the band's
 * echo of each one, whose index is at byte 18, triggers the next. On the wearable path, time is
 * set first, then each reply's callback starts the next set call on a new thread: system, user,
 * goal. OnlySetTime stops that chain after time. Both paths, when run to the end, notify the
 * service with the settings before finishing.
 */
using System;
using System.Linq;
using System.Threading;

namespace FitnessBandCore
{
	public class SetSettingsCommunication : BluetoothCommunication
	{
		/// <summary>
		/// One flag per wearable reply; each handler acts only on its first call, so a repeated
		/// callback cannot start the next step twice.
		/// </summary>
		private bool receivedTime = false;
		private bool receivedSystem = false;
		private bool receivedUser = false;
		private bool receivedGoal = false;
		/// <summary>
		/// When true, the wearable path finishes after the time reply; the raw path does not check
		/// it.
		/// </summary>
		public bool OnlySetTime;
		private bool sentSystem;

		public SetSettingsCommunication (BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection, FitnessBandSetting setting, bool onlySetTime = false) : base (commManager, connection)
		{
			// Packets are built only for the raw path; with a wearable connection they stay null.
			if(null == BleConnectionWearable)
			{
				Packets = FitnessBandDataHelper.CreateSetWatchPackets (setting);
			}
			Setting = setting;
			OnlySetTime = onlySetTime;
		}

		private byte[][] Packets{ get; set;}

		private FitnessBandSetting Setting{ get; set;}

		public override void StartCommunication ()
		{
			base.StartCommunication ();

			if (null == BleConnectionWearable)
			{
				FitnessBandDataHelper.LogBytesSent (Packets [0]);
				// Byte 18 of each packet holds its index, the same byte the band's echo is
				// switched on below.
				string log = "SEND_WATCH_SETTING packet:" + Packets[0][18];
				log = log + " YearSince2000:" + Setting.YearSince2000;
				log = log + " Month:" + Setting.Month;
				log = log + " Day:" + Setting.Day;
				log = log + " Hour:" + Setting.Hour;
				log = log + " Minute:" + Setting.Minute;
				log = log + " Second:" + Setting.Second;
				log = log + " IsTwelveHourClock:" + Setting.IsTwelveHourClock;
				log = log + " DisplayTimeout:" + Setting.DisplayTimeout;
				log = log + " IsMetricUnits:" + Setting.IsMetricUnits;
				log = log + " IsMale:" + Setting.IsMale;
				log = log + " Age:" + Setting.Age;
				log = log + " HeightCm:" + Setting.HeightCm;
				log = log + " WeightKg:" + Setting.WeightKg;
				log = log + " IsIdleTimeOn:" + Setting.IsIdleTimeOn;
				bellalio.Logger.L ("Bluetooth", log);
				BluetoothCommManager.SendBytesToFitnessBand (Packets [0]);
			}
			else
			{
				// The wearable path starts with time only; the rest follows from OnTimeReceived.
				BleConnectionManager.WearableTime timeData = new BleConnectionManager.WearableTime ();
				timeData.year = Setting.YearSince2000;
				timeData.month = Setting.Month;
				timeData.day = Setting.Day;
				timeData.hour = Setting.Hour;
				timeData.minute = Setting.Minute;
				timeData.second = Setting.Second;
				bellalio.Logger.L ("Bluetooth", "SendSetTime:" + timeData.FormattedString ());
				BleConnectionWearable.SetTime (timeData);
			}
		}

		public  override void CommunicationReceived (byte[] bytes)
		{
			base.CommunicationReceived (bytes);

			if(FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_WATCH_SETTING))
			{
				// Check for errors in device settings sync
				var setFailed = false;
				// A reply is judged by comparing it whole with the packet at the index it names;
				// an index past Packets, or a null Packets, throws and counts as a failure.
				try
				{
					// If the bytes sent to the device (the packet) match the bytes echoed back, the set
					// 	was successful
					if(Packets[bytes[18]].SequenceEqual(bytes))
						BandCommunicationAnalytics.LogSuccessfulSettingsSync();
					else
						setFailed = true;
				} catch (Exception)
				{
					setFailed = true;
				}

				if(setFailed)
					ErrorHelper.LogError(507); // Error 507 - failed to set watch

				// The chain advances whatever the comparison found, and a mismatch is only logged.
				// Index 0 sends packet 1, index 1 sends packet 2, index 2 notifies and finishes,
				// and any other index does nothing.
				switch (bytes[18])
				{
				case 0:
					bellalio.Logger.L ("Bluetooth", "CommunicationReceived: settings packet 0");
					FitnessBandDataHelper.LogBytesSent (Packets [1]);
					string log = "SEND_WATCH_SETTING packet:" + Packets[1][18];
					log = log + " IsManualSleep:" + Setting.IsManualSleep;
					log = log + " IsAlarmOn:" + Setting.IsAlarmOn;
					log = log + " IsMotorOn:" + Setting.IsMotorOn;
					log = log + " IsDateFormatDayMonth:" + Setting.IsDateFormatDayMonth;
					log = log + " ToBedHour:" + Setting.ToBedHour;
					log = log + " ToBedMinute:" + Setting.ToBedMinute;
					log = log + " WakeUpHour:" + Setting.WakeUpHour;
					log = log + " WakeUpMinute:" + Setting.WakeUpMinute;
					log = log + " WakeUpWindow:" + Setting.WakeUpWindow;
					log = log + " TargetHour:" + Setting.TargetHour;
					log = log + " TargetMinute:" + Setting.TargetMinute;
					log = log + " GoalStep:" + Setting.GoalStep;
					log = log + " GoalCaloriesBurned:" + Setting.GoalCaloriesBurned;
					log = log + " IdleTimeHours:" + Setting.IdleTimeHours;
					log = log + " IdleTimeMinutes:" + Setting.IdleTimeMinutes;
					bellalio.Logger.L ("Bluetooth", log);
					BluetoothCommManager.SendBytesToFitnessBand (Packets [1]);
					break;
				case 1:
					bellalio.Logger.L ("Bluetooth", "CommunicationReceived: settings packet 1");
					FitnessBandDataHelper.LogBytesSent (Packets [2]);
					log = "SEND_WATCH_SETTING packet:" + Packets[2][18];
					log = log + " IsHourlyAlertOn:" + Setting.IsHourlyAlertOn;
					log = log + " PhoneStartTimeHour:" + Setting.PhoneStartTimeHour;
					log = log + " PhoneStartTimeMinute:" + Setting.PhoneStartTimeMinute;
					log = log + " PhoneEndTimeHour:" + Setting.PhoneEndTimeHour;
					log = log + " PhoneEndTimeMinute:" + Setting.PhoneEndTimeMinute;
					log = log + " HeightInches:" + Setting.HeightInches;
					log = log + " WeightLbs:" + Setting.WeightLbs;
					log = log + " Location:" + Setting.Location;
					log = log + " Language:" + Setting.DeviceLanguage;
					bellalio.Logger.L ("Bluetooth", log);
					BluetoothCommManager.SendBytesToFitnessBand (Packets [2]);
					break;
				case 2:
					bellalio.Logger.L ("Bluetooth", "CommunicationReceived: settings packet 2");
					(BluetoothCommManager as FitnessBandService).NotifyWatchSetting (Setting);
					Finish ();
					break;						
				}
			}
		}

		public override void OnTimeReceived(BleConnectionManager.WearableTime time)
		{
			if (receivedTime)
				return;
			receivedTime = true;

			bellalio.Logger.L ("Bluetooth", "ReturnSetTime: " + time.FormattedString ());
			// Records the raw bytes of the last exchange through the base handler, bypassing this
			// class's header checks.
			base.CommunicationReceived (time.comms [time.comms.Count - 1].bytes);
			if (OnlySetTime)
			{
				Finish ();
			}
			else  {
				new Thread (new ThreadStart (delegate 
					{
						bool incomingEnabled = UserPrefs.GetBool (PrefConsts.CALLS_ON_DEVICE);
						incomingEnabled |= UserPrefs.GetBool (PrefConsts.TEXTS_ON_DEVICE);

						BleConnectionManager.WearableSystem systemData = new BleConnectionManager.WearableSystem ();
						systemData.Is12Hour = Setting.IsTwelveHourClock;
						systemData.IsBuzzerEnabled = Setting.IsMotorOn;
						systemData.IsVibratorEnabled = Setting.IsMotorOn;
						systemData.IsMetric = Setting.IsMetricUnits;
						// Walk and run steps count toward the band's total; cycle and other steps,
						// set just below, do not.
						systemData.IsWalkStepsInTotal = true;
						systemData.IsRunStepsInTotal = true;
						systemData.IsCycleStepsInTotal = false;
						systemData.IsOtherStepsInTotal = false;
						systemData.Language = 0;
						// The screen list carries a single entry, the goal display setting cast to
						// a byte.
						systemData.ScreenList =  new byte[]{(byte) Setting.LinkGoalDisplay};
						// The display is flipped only when the sensor location is the right hand.
						systemData.IsFlipped = Setting.GetLocation () == FitnessBandSetting.SensorLocation.RightHand;
						systemData.IsHeartRateDisabled = !Setting.HeartRateEnabled;
						systemData.IsSleepingHeartRateEnabled = Setting.SleepingHeartRateEnabled;
						systemData.IsDoubleTapToAwakeScreenEnabled = Setting.DoubleTapToWakeScreenEnabled;
						systemData.HeartRateInterval = Setting.HeartRateInterval;
						systemData.IsAlarmEnabled = Setting.IsAlarmOn;
					    bellalio.Logger.L ("Bluetooth", "SendSetSystem: " + systemData.FormattedString ());
						BleConnectionWearable.SetSystem (systemData);
					})).Start ();
			}
		}

		public override void OnSystemReceived(BleConnectionManager.WearableSystem system)
		{
			if (receivedSystem)
				return;
			receivedSystem = true;

			bellalio.Logger.L ("Bluetooth", "ReturnSetSystem: " + system.FormattedString ());
			base.CommunicationReceived (system.comms [system.comms.Count - 1].bytes);
			new Thread (new ThreadStart (delegate 
				{
					BleConnectionManager.WearableUser userData = new BleConnectionManager.WearableUser ();
					userData.age = Setting.Age;
					userData.heightCm = Setting.HeightCm;
					userData.isMale = Setting.IsMale;
					// Weight is sent in tenths of a kilogram and held between 300 and 2000: 75 kg
					// becomes 750, 250 kg is capped at 2000 and 20 kg is raised to 300.
					userData.weightKgTenths = Math.Min(Setting.WeightKg * 10, 2000);
					userData.weightKgTenths = Math.Max(userData.weightKgTenths, 300);
					bellalio.Logger.L ("Bluetooth", "SendSetUser: " + userData.FormattedString ());
					BleConnectionWearable.SetUser (userData);
				})).Start ();
		}	

		public override void OnUserReceived(BleConnectionManager.WearableUser user)
		{
			if (receivedUser)
				return;
			receivedUser = true;

			bellalio.Logger.L ("Bluetooth", "ReturnSetUser: " + user.FormattedString ());
			base.CommunicationReceived (user.comms [user.comms.Count - 1].bytes);
			new Thread(new ThreadStart (delegate 
				{
					BleConnectionManager.WearableGoal goalData = new BleConnectionManager.WearableGoal ();
					goalData.goalCaloriesBurned = Setting.GoalCaloriesBurned;
					goalData.goalCaloriesConsumed = Setting.GoalCaloriesConsumed;
					goalData.goalDistanceMeters = Setting.GoalDistanceMeters; 
					goalData.goalSteps = Setting.GoalStep;
					goalData.goalStepsCycle = 0;
					goalData.goalStepsRun = 0;
					goalData.goalStepsWalk = 0;
					// Idle alert minutes, zero when idle time is off; e.g. 1 hour 30 minutes gives
					// 90. The alert window runs from wake-up to bedtime.
					goalData.moveTimeMinutes = Setting.IsIdleTimeOn ? Setting.IdleTimeHours * 60 + Setting.IdleTimeMinutes : 0;
					goalData.moveAlertStartHour = Setting.WakeUpHour;
					goalData.moveAlertStartMinute = Setting.WakeUpMinute;
					goalData.moveAlertEndHour = Setting.ToBedHour;
					goalData.moveAlertEndMinute = Setting.ToBedMinute;
					bellalio.Logger.L ("Bluetooth", "SendSetGoal: " + goalData.FormattedString ());
					BleConnectionWearable.SetGoal (goalData);
				})).Start ();
		}

		public override void OnGoalReceived(BleConnectionManager.WearableGoal goal)
		{
			if (receivedGoal)
				return;
			receivedGoal = true;

			bellalio.Logger.L ("Bluetooth", "ReturnSetGoal: " + goal.FormattedString ());
			base.CommunicationReceived (goal.comms [goal.comms.Count - 1].bytes);
			(BluetoothCommManager as FitnessBandService).NotifyWatchSetting (Setting);
			// Ends the wearable path after the same service notification the raw path sends after
			// packet 2.
			Finish ();
		}
	}
}
