using System;
using bellalio;
using SQLite;

namespace FitnessBandCore
{
	public class FitnessBandSetting
	{

		public enum Language
		{
			English,
			French,
			Spanish,
			Italian,
			German,
			Dutch,
			Portuguese,
			Unknown
		}

		public enum SensorLocation
		{
			LeftHand,
			RightHand,
			Waist,
			Unknown
		}

		public void SetLocation(SensorLocation location)
		{
			switch (location)
			{
				case SensorLocation.LeftHand:
					Location = 0;
					break;
				case SensorLocation.RightHand:
					Location = 1;
					break;
				case SensorLocation.Waist:
					Location = 2;
					break;
				default:
					Location = -1;
					break;
			}
		}

		public SensorLocation GetLocation()
		{
			switch (Location)
			{
				case 0:
					return SensorLocation.LeftHand;
				case 1:
					return SensorLocation.RightHand;
				case 2:
					return SensorLocation.Waist;
				default:
					return SensorLocation.Unknown;
			}
		}

		public void SetLanguage(string language)
		{
			switch (language)
			{
				default:
				case "en":
					SetLanguage(Language.English);
					break;
				case "fr":
					SetLanguage(Language.French);
					break;
				case "es":
					SetLanguage(Language.Spanish);
					break;
				case "it":
					SetLanguage(Language.Italian);
					break;
				case "de":
					SetLanguage(Language.German);
					break;
				case "nl":
					SetLanguage(Language.Dutch);
					break;
				case "pt":
					SetLanguage(Language.Portuguese);
					break;
			}
		}

		public void SetLanguage(Language language)
		{
			switch (language)
			{
				case Language.English:
				case Language.Unknown:
					DeviceLanguage = 0;
					break;
				case Language.French:
					DeviceLanguage = 1;
					break;
				case Language.Spanish:
					DeviceLanguage = 2;
					break;
				case Language.Italian:
					DeviceLanguage = 3;
					break;
				case Language.German:
					DeviceLanguage = 4;
					break;
				case Language.Dutch:
					DeviceLanguage = 5;
					break;
				case Language.Portuguese:
					DeviceLanguage = 6;
					break;
			}
		}

		public Language GetLanguage()
		{
			switch (DeviceLanguage)
			{
				default:
				case 0:
					return Language.English;
				case 1:
					return Language.French;
				case 2:
					return Language.Spanish;
				case 3:
					return Language.Italian;
				case 4:
					return Language.German;
				case 5:
					return Language.Dutch;
				case 6:
					return Language.Portuguese;
			}
		}

		//database id
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		//set the logged in configuration tied to this data
		string _userId;
		public string UserId
		{
			get
			{
				return _userId;
			}
			set
			{
				SettingsDirty = true;
				_userId = value;
			}
		}

		int _yearSince2000;

		public int YearSince2000
		{
			get
			{
				return _yearSince2000;
			}
			set
			{
				SettingsDirty = true;
				_yearSince2000 = value;
			}
		}

		int _month;

		public int Month
		{
			get
			{
				return _month;
			}
			set
			{
				SettingsDirty = true;
				_month = value;
			}
		}

		int _day;

		public int Day
		{
			get
			{
				return _day;
			}
			set
			{
				SettingsDirty = true;
				_day = value;
			}
		}

		int _hour;

		public int Hour
		{
			get
			{
				return _hour;
			}
			set
			{
				SettingsDirty = true;
				_hour = value;
			}
		}

		int _minute;

		public int Minute
		{
			get
			{
				return _minute;
			}
			set
			{
				SettingsDirty = true;
				_minute = value;
			}
		}

		int _second;

		public int Second
		{
			get
			{
				return _second;
			}
			set
			{
				SettingsDirty = true;
				_second = value;
			}
		}

		bool _isTwelveHourClock;

		public bool IsTwelveHourClock
		{
			get
			{
				return _isTwelveHourClock;
			}
			set
			{
				SettingsDirty = true;
				_isTwelveHourClock = value;
			}
		}

		bool settingsDirty;

		/// <summary>
		/// Used when syncing from the cloud. If true then write these settings to the device
		/// </summary>
		/// <value><c>true</c> if settings dirty; otherwise, <c>false</c>.</value>
		[Ignore]
		public bool SettingsDirty
		{
			get
			{
				return settingsDirty;
			}
			set
			{
				settingsDirty = value;
			}
		}

		byte _displayTimeout;

		/// <summary>
		/// Minimum of 10 seconds maximum of 60 seconds
		/// </summary>
		public byte DisplayTimeout
		{
			get
			{
				return _displayTimeout;
			}
			set
			{
				SettingsDirty = true;
				value = value < 10 ? (byte)10 : value;
				value = value > 60 ? (byte)60 : value;
				_displayTimeout = value;
			}
		}

		bool _isMetricUnits;

		/// <summary>
		/// Determines the units of measure for the device
		/// </summary>
		public bool IsMetricUnits
		{
			get
			{
				return _isMetricUnits;
			}
			set
			{
				SettingsDirty = true;
				_isMetricUnits = value;
			}
		}

		bool _isMale;

		/// <summary>
		/// Sets the gender of this devices owner
		/// </summary>
		public bool IsMale
		{
			get
			{
				return _isMale;
			}
			set
			{
				SettingsDirty = true;
				_isMale = value;
			}
		}

		int _age;

		/// <summary>
		/// Age of the device owner
		/// </summary>
		public int Age
		{
			get
			{
				return _age;
			}
			set
			{
				SettingsDirty = true;
				value = value == 0 ? 18 : value;
				value = value < 5 ? 5 : value;
				value = value > 99 ? 99 : value;
				_age = value;
			}
		}

		int _heightCm;

		/// <summary>
		/// Owners height stored in cm and used when the device is in metric set the metric value first then inches
		/// </summary>
		public int HeightCm
		{
			get
			{
				return _heightCm;
			}
			set
			{
				SettingsDirty = true;
				value = value == 0 ? 178 : value;
				value = value < 91 ? 91 : value;
				value = value > 241 ? 241 : value;
				_heightCm = value;
			}
		}

		int _weightKg;
		/// <summary>
		/// Owners weight stored in kg and used when the device is in metric set the metric value first then imperial one after
		/// </summary>
		public int WeightKg
		{
			get
			{
				return _weightKg;
			}
			set
			{
				SettingsDirty = true;
				value = value == 0 ? 81 : value;
				value = value < 20 ? 20 : value;
				value = value > 251 ? 251 : value;
				_weightKg = value;
			}
		}

		bool _isIdleTimeOn;

		/// <summary>
		/// Idle time is how long the device will allow you to sit still. If true motor and vib will notify that you should move
		/// </summary>
		public bool IsIdleTimeOn
		{
			get
			{
				return _isIdleTimeOn;
			}
			set
			{
				SettingsDirty = true;
				_isIdleTimeOn = value;
			}
		}

		bool _isManualSleep;

		public bool IsManualSleep
		{
			get
			{
				return _isManualSleep;
			}
			set
			{
				SettingsDirty = true;
				_isManualSleep = value;
			}
		}

		bool _isAlarmOn;

		public bool IsAlarmOn
		{
			get
			{
				return _isAlarmOn;
			}
			set
			{
				SettingsDirty = true;
				_isAlarmOn = value;
			}
		}

		bool _isMotorOn;

		public bool IsMotorOn
		{
			get
			{
				return _isMotorOn;
			}
			set
			{
				SettingsDirty = true;
				_isMotorOn = value;
			}
		}

		bool _isDateFormatDayMonth;

		/// <summary>
		/// Set to true this means the days and months will be reversed i.e. 30/1 rather than 1/30
		/// </summary>
		public bool IsDateFormatDayMonth
		{
			get
			{
				return _isDateFormatDayMonth;
			}
			set
			{
				SettingsDirty = true;
				_isDateFormatDayMonth = value;
			}
		}

		int _toBedHour;

		/// <summary>
		/// Time at which the device will allow you fall asleep. Manual or otherwise. If the owner dozes past this time the device will remind them to sleep.
		/// </summary>
		public int ToBedHour
		{
			get
			{
				return _toBedHour;
			}
			set
			{
				SettingsDirty = true;
				_toBedHour = value;
			}
		}

		int _toBedMinute;

		public int ToBedMinute
		{
			get
			{
				return _toBedMinute;
			}
			set
			{
				SettingsDirty = true;
				_toBedMinute = value;
			}
		}

		int _wakeUpHour;

		/// <summary>
		/// Time at which the device will allow you to fall asleep. If it still senses you are active after this time then it will notify you its time to wake up.
		/// </summary>
		public int WakeUpHour
		{
			get
			{
				return _wakeUpHour;
			}
			set
			{
				SettingsDirty = true;
				_wakeUpHour = value;
			}
		}

		int _wakeUpMinute;

		public int WakeUpMinute
		{
			get
			{
				return _wakeUpMinute;
			}
			set
			{
				SettingsDirty = true;
				_wakeUpMinute = value;
			}
		}

		int _wakeUpWindow;

		/// <summary>
		/// Smart wakeup mode allows the device to notify on a specific window of time if there is low activity rather than exitation.
		/// </summary>
		public int WakeUpWindow
		{
			get
			{
				return _wakeUpWindow;
			}
			set
			{
				SettingsDirty = true;
				value = value < 0 ? 0 : value;
				value = value > 59 ? 59 : value;
				_wakeUpWindow = value;
			}
		}

		int _targetHour;
		/// <summary>
		/// Sleep lock. The device will not allow you to sleep until this time late sleeps should be noted 
		/// </summary>
		public int TargetHour
		{
			get
			{
				return _targetHour;
			}
			set
			{
				SettingsDirty = true;
				_targetHour = value;
			}
		}

		int _targetMinute;

		public int TargetMinute
		{
			get
			{
				return _targetMinute;
			}
			set
			{
				SettingsDirty = true;
				_targetMinute = value;
			}
		}

		int _goalStep;

		/// <summary>
		/// Step goal for the day
		/// </summary>
		public int GoalStep
		{
			get
			{
				return _goalStep;
			}
			set
			{
				SettingsDirty = true;
				value = value < 0 ? 0 : value;
				value = value > 90000 ? 90000 : value;
				_goalStep = value;
			}
		}

		int _goalDistanceMeters;

		/// <summary>
		/// distance goal for the day
		/// </summary>
		public int GoalDistanceMeters
		{
			get
			{
				return _goalDistanceMeters;
			}
			set
			{
				SettingsDirty = true;
				value = value < 0 ? 0 : value;
				value = value > 90000 ? 90000 : value;
				_goalDistanceMeters = value;
			}
		}

		int _goalCaloriesConsumed;

		/// <summary>
		/// Calories taken in today as logged on this device
		/// </summary>
		public int GoalCaloriesConsumed
		{
			get
			{
				return _goalCaloriesConsumed;
			}
			set
			{
				SettingsDirty = true;
				value = value < 0 ? 0 : value;
				value = value > 9999 ? 9999 : value;
				_goalCaloriesConsumed = value;
			}
		}

		int _goalCaloriesBurned;

		/// <summary>
		/// Calories burned today as logged on this device
		/// </summary>
		public int GoalCaloriesBurned
		{
			get
			{
				return _goalCaloriesBurned;
			}
			set
			{
				SettingsDirty = true;
				value = value < 0 ? 0 : value;
				value = value > 9999 ? 9999 : value;
				_goalCaloriesBurned = value;
			}
		}

		public int LinkGoalDisplay { get; set; }

		public void ToggleLinkGoalDisplay()
		{
			LinkGoalDisplay++;
			if (LinkGoalDisplay > 2)
			{
				LinkGoalDisplay = 0;
			}
		}

		int _idleTimeHours;

		/// <summary>
		/// Time to allow the device to sit still for. If owner sits still past this time, notifies them to get moving.
		/// </summary>
		public int IdleTimeHours
		{
			get
			{
				return _idleTimeHours;
			}
			set
			{
				SettingsDirty = true;
				_idleTimeHours = value;
			}
		}

		int _idleTimeMinutes;

		public int IdleTimeMinutes
		{
			get
			{
				return _idleTimeMinutes;
			}
			set
			{
				SettingsDirty = true;
				_idleTimeMinutes = value;
			}
		}

		bool _isHourlyAlertOn;

		/// <summary>
		/// Reminds the user on the hour to get up
		/// </summary>
		public bool IsHourlyAlertOn
		{
			get
			{
				return _isHourlyAlertOn;
			}
			set
			{
				SettingsDirty = true;
				_isHourlyAlertOn = value;
			}
		}

		int _phoneStartTimeHour;

		/// <summary>
		/// Time to start alerting to an incomming callh short vibrumotor buzz
		/// </summary>
		public int PhoneStartTimeHour
		{
			get
			{
				return _phoneStartTimeHour;
			}
			set
			{
				SettingsDirty = true;
				_phoneStartTimeHour = value;
			}
		}

		int _phoneStartTimeMinute;

		public int PhoneStartTimeMinute
		{
			get
			{
				return _phoneStartTimeMinute;
			}
			set
			{
				SettingsDirty = true;
				_phoneStartTimeMinute = value;
			}
		}

		int _phoneEndTimeHour;

		/// <summary>
		/// Time to stop allerting to incomming calls p
		/// </summary>
		public int PhoneEndTimeHour
		{
			get
			{
				return _phoneEndTimeHour;
			}
			set
			{
				SettingsDirty = true;
				_phoneEndTimeHour = value;
			}
		}

		int _phoneEndTimeMinute;

		public int PhoneEndTimeMinute
		{
			get
			{
				return _phoneEndTimeMinute;
			}
			set
			{
				SettingsDirty = true;
				_phoneEndTimeMinute = value;
			}
		}

		/// <summary>
		/// Height in inches make sure to set the metric value first
		/// </summary>
		int _heightInches;
		public int HeightInches
		{
			get
			{
				return _heightInches;
			}
			set
			{
				SettingsDirty = true;
				_heightInches = value;
			}
		}

		int _weightLbs;
		/// <summary>
		/// Weight in lbs make sure to set the metric value first
		/// </summary>
		public int WeightLbs
		{
			get
			{
				return _weightLbs;
			}
			set
			{
				SettingsDirty = true;
				_weightLbs = value;
			}
		}

		int _location;
		/// <summary>
		/// Location the device is worn.
		/// </summary>
		public int Location
		{
			get
			{
				return _location;
			}
			set
			{
				SettingsDirty = true;
				_location = value;
			}
		}

		int _deviceLanguage;
		/// <summary>
		/// Device language set. Device will use this language for response messages.
		/// </summary>
		public int DeviceLanguage
		{
			get
			{
				return _deviceLanguage;
			}
			set
			{
				SettingsDirty = true;
				_deviceLanguage = value;
			}
		}

		bool _isGettingFromDevice;

		public bool IsGettingFromDevice
		{
			get
			{
				return _isGettingFromDevice;
			}
			set
			{
				SettingsDirty = true;
				_isGettingFromDevice = value;
			}
		}

		int _timeSaved;

		public int TimeSaved
		{
			get
			{
				return _timeSaved;
			}
			set
			{
				SettingsDirty = true;
				_timeSaved = value;
			}
		}

		bool heartRateEnabled;

		/// <summary>
		/// Heart rate interval tracking
		/// </summary>
		public bool HeartRateEnabled
		{
			get
			{
				return heartRateEnabled;
			}
			set
			{
				SettingsDirty = true;
				heartRateEnabled = value;
			}
		}

		bool sleepingHeartRateEnabled;

		/// <summary>
		/// If enabled, heart rate tracking will still be active even while in sleep mode
		/// </summary>
		public bool SleepingHeartRateEnabled
		{
			get
			{
				return sleepingHeartRateEnabled;
			}
			set
			{
				SettingsDirty = true;
				sleepingHeartRateEnabled = value;
			}
		}

		int heartRateInterval;

		/// <summary>
		/// Amount of time in minutes between heart rate recordings
		/// </summary>
		public int HeartRateInterval
		{
			get
			{
				if (heartRateInterval == 0)
				{
					HeartRateInterval = 5;
				}
				return heartRateInterval;
			}
			set
			{
				SettingsDirty = true;
				heartRateInterval = value;
			}
		}

		bool doubleTapToWakeScreenEnabled;

		/// <summary>
		/// If enabled, a double tap wakes the device screen
		/// </summary>
		public bool DoubleTapToWakeScreenEnabled
		{
			get
			{
				return doubleTapToWakeScreenEnabled;
			}
			set
			{
				SettingsDirty = true;
				doubleTapToWakeScreenEnabled = value;
			}
		}

		bool _dontShowMessagesOnDevice;

		public bool DontShowMessagesOnDevice
		{
			get
			{
				return _dontShowMessagesOnDevice;
			}
			set
			{
				SettingsDirty = true;
				_dontShowMessagesOnDevice = value;
			}
		}

		public DateTime GetDateTime()
		{
			if (IsValidTime && Day <= DateTime.DaysInMonth(2000 + YearSince2000, Month))
			{
				return new DateTime(2000 + YearSince2000, Month, Day, Hour, Minute, Second, DateTimeKind.Local);
			}
			else
			{
				return DateTime.Now;
			}
		}

		public bool IsValidTime
		{
			get
			{
				return
					YearSince2000 > 0 &&
				Month > 0 &&
				Month < 13 &&
				Day > 0 &&
				Day < 32 &&
				Hour >= 0 &&
				Hour <= 23 &&
				Minute >= 0 &&
				Minute <= 59 &&
				Second >= 0 &&
				Second <= 59;
			}
		}

		/// <summary>
		/// debug tool to permit easy checking of the sync settings created
		/// </summary>
		public void PrintContentsToConsole()
		{
			Logger.L("SyncSettings", String.Format("Age: {0}",  Age));
			Logger.L("SyncSettings", String.Format("Date: {0}",  GetDateTime()));
			Logger.L("SyncSettings", String.Format("DisplayTimeout: {0}",  DisplayTimeout));
			Logger.L("SyncSettings", String.Format("GoalCaloriesBurned: {0}",  GoalCaloriesBurned));
			Logger.L("SyncSettings", String.Format("GoalStep: {0}",  GoalStep));
			Logger.L("SyncSettings", String.Format("HeightCm: {0}",  HeightCm));
			Logger.L("SyncSettings", String.Format("HeightInches: {0}",  HeightInches));
			Logger.L("SyncSettings", String.Format("IdleTime: {0}:{1:D2}",  IdleTimeHours, IdleTimeMinutes));
			Logger.L("SyncSettings", String.Format("Alarm: {0}", IsAlarmOn ? "On" : "Off"));
			Logger.L("SyncSettings", String.Format("DateFormat: {0}",  IsDateFormatDayMonth ? "Day/Month" : "Month/Day"));
			Logger.L("SyncSettings", String.Format("HourlyAlert: {0}", IsHourlyAlertOn ? "On" : "Off"));
			Logger.L("SyncSettings", String.Format("MoveTime: {0}",  IsIdleTimeOn ? "On" : "Off"));
			Logger.L("SyncSettings", String.Format("Gender: {0}",  IsMale ? "Male" : "Female"));
			Logger.L("SyncSettings", String.Format("AutoSleep: {0}", IsManualSleep ? "On" : "Off"));
			Logger.L("SyncSettings", String.Format("Units: {0}", IsMetricUnits ? "Metric" : "Imperial"));
			Logger.L("SyncSettings", String.Format("Vibration: {0}", IsMotorOn ? "On" : "Off"));
			Logger.L("SyncSettings", String.Format("TimeFormat: {0}", IsTwelveHourClock ? "12hr" : "24hr"));
			Logger.L("SyncSettings", String.Format("Location: {0}",  GetLocation()));
			Logger.L("SyncSettings", String.Format("PhoneEndTime: {0}:{1:D2}",  PhoneEndTimeHour, PhoneEndTimeMinute));
			Logger.L("SyncSettings", String.Format("PhoneStartTime: {0}:{1:D2}",  PhoneStartTimeHour, PhoneStartTimeMinute));
			Logger.L("SyncSettings", String.Format("TargetTime: {0}:{1:D2}",  TargetHour, TargetMinute));
			Logger.L("SyncSettings", String.Format("ToBed: {0}:{1:D2}",  ToBedHour, ToBedMinute));
			Logger.L("SyncSettings", String.Format("WakeUpTime: {0}:{1:D2}",  WakeUpHour, WakeUpMinute));
			Logger.L("SyncSettings", String.Format("WakeUpWindow: {0}",  WakeUpWindow));
			Logger.L("SyncSettings", String.Format("WeightKg: {0}",  WeightKg));
			Logger.L("SyncSettings", String.Format("WeightLbs: {0}",  WeightLbs));
			Logger.L("SyncSettings", String.Format("HeartRateEnabled: {0}", heartRateEnabled ? "On" : "Off"));
			Logger.L("SyncSettings", String.Format("SleepingHeartRateEnabled: {0}", SleepingHeartRateEnabled ? "On" : "Off"));
		}
	}
}
