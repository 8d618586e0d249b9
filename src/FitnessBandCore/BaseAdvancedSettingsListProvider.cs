// The list behind the Advanced settings screen (AdvancedSettingsScreen, AdvancedSettingsAdapter).
// Each band model has a subclass (Axis/Act/Active/Classic/Vue/Link/Duo AdvancedSettingsListProvider)
// that adds the sections its band has (AddMoveTimeSection, AddBasicSection, ...) and picks the rows
// of each section through the AdvancedSettings*Rows flags. A section is known by its flag constant
// (MOVE_TIME, GENERAL, ...) and a row by its row constant (the flag's value), which the screen and
// the adapter switch on; the list itself is addressed by position (section index, row index).
// The band settings are the ones SyncingLayer keeps (BusinessLayer.GetFitnessBandSetting); the
// screen writes them back to the band with BusinessLayer.SetFitnessBandWatchSetting. The user's
// web settings (privacy, goal workout, bike steps) are sent to the web from here.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using bellalio;
using Vernacular;

namespace FitnessBandCore
{
    /// <summary>
    /// Turns a band's supported rows into an ordered list of sections and answers every
    /// position-based query the screen and adapter make. A subclass calls the Add*Section methods
    /// in the order the sections should appear, and each one reads the matching virtual *Rows
    /// method; AddSection keeps the set flags as row ids. Display queries map a (section index, row
    /// index) position to ids through GetSectionAtIndex and GetRowAtIndex, then switch on the ids.
    /// The band-setting mutators edit the shared Setting object and mark the provider dirty. The
    /// web-setting methods change User optimistically and put the old value back if the send fails.
    /// </summary>
    public abstract class BaseAdvancedSettingsListProvider : ListProvider
    {
        // Sections
        public const int MOVE_TIME = 1;
        /// <summary>
        /// Section ids are distinct powers of two, in the same style as the row flags. A section is
        /// identified by exact value and is never tested as a combined mask.
        /// </summary>
        public const int PRIVACY = 2;
        public const int WORKOUT = 4;
        public const int GENERAL = 8;
        public const int DEVICE = 16;
        public const int HOURLY_ALERT = 32;
        public const int AUTO_SLEEP_MODE = 64;
        /// <summary>
        /// No Add method in this class creates a PUBLIC section. Its one row id is a literal rather
        /// than an enum value.
        /// </summary>
        public const int PUBLIC = 128;
        public const int HEART_RATE = 256;

        // Rows of MOVE_TIME
        public const int MOVE_TIME_ENABLED = (int)AdvancedSettingsMoveTimeRows.MoveTimeToggle;
        public const int MOVE_TIME_DURATION = (int)AdvancedSettingsMoveTimeRows.IdleBeforeAlert;

        // Rows of PRIVACY
        public const int PRIVACY_ENABLED = (int)AdvancedSettingsPrivacyRows.PrivateProfileToggle;
        public const int PRIVACY_MUST_APPROVE_FOLLOWERS = (int)AdvancedSettingsPrivacyRows.ApproveFollowersToggle;

        // Rows of WORKOUT
        public const int WORKOUT_ENABLED = (int)AdvancedSettingsGoalWorkoutRows.CreateWorkoutAutomaticallyToggle;
        public const int WORKOUT_PUSH_NOTIFICATION = (int)AdvancedSettingsGoalWorkoutRows.SendReminderToggle;
        public const int WORKOUT_TIME = (int)AdvancedSettingsGoalWorkoutRows.WorkoutCreationTime;
        public const int WORKOUT_NOW = (int)AdvancedSettingsGoalWorkoutRows.CreateWorkoutNowCommand;

        // Rows of GENERAL
        public const int GENERAL_VIBRATION = (int)AdvancedSettingsBasicRows.PodVibrationToggle;
        public const int GENERAL_DISPLAY_MESSAGES_ON_DEVICE = (int)AdvancedSettingsBasicRows.ShowMessagesToggle;
        public const int GENERAL_LOCATION = (int)AdvancedSettingsBasicRows.PodLocation;
        public const int GENERAL_DEFAULT_UNITS = (int)AdvancedSettingsBasicRows.UnitsToggle;
        public const int GENERAL_12HOUR_CLOCK = (int)AdvancedSettingsBasicRows.TimeFormatToggle;
        public const int GENERAL_WAKE_UP_ON_MOVEMENT = (int)AdvancedSettingsBasicRows.ScreenWakeUp;
        public const int GENERAL_DEVICE_SETTINGS = (int)AdvancedSettingsBasicRows.DeviceSettingsNavigation;
        public const int GENERAL_OTHER_PRODUCTS = (int)AdvancedSettingsBasicRows.OtherProductsNavigation;
        public const int GENERAL_UPDATE = (int)AdvancedSettingsBasicRows.UpdateDeviceCommand;

        // Rows of DEVICE
        public const int BLUETOOTH_NOTIFICATIONS_ENABLED = (int)AdvancedSettingsNotificationRows.ShowCallsAndTextsToggle;

        // Rows of HOURLY_ALERT
        public const int BIKESTEP_ENABLED = (int)AdvancedSettingsBikeRows.CalcStepsForBikeToggle;

        // Rows of AUTO_SLEEP_MODE
        public const int AUTO_SLEEP_ENABLED = (int)AdvancedSettingsSleepRows.AutoSleepToggle;
        public const int TIME_BED = (int)AdvancedSettingsSleepRows.InBedTime;
        public const int TIME_WAKE_UP = (int)AdvancedSettingsSleepRows.WakeUpTime;

        // Rows of PUBLIC
        public const int DISPLAY_GOAL_STATUS = 1;

        // Rows of HEART_RATE
        public const int HEART_RATE_ENABLED = (int)AdvancedSettingsHeartRateRows.HeartRateToggle;
        public const int SLEEPING_HEART_RATE_ENABLED = (int)AdvancedSettingsHeartRateRows.SleepingHeartRateToggle;
        public const int HEART_RATE_INTERVAL = (int)AdvancedSettingsHeartRateRows.HeartRateInterval;

        /// <summary>
        /// One displayed section: its id plus the row flags it shows, stored lowest first.
        /// </summary>
        class Section
        {
            public int Id;
            public List<int> Rows = new List<int>();
        }

        /// <summary>
        /// Filled only through AddSection, so the list order is the order in which the subclass
        /// called the Add*Section methods. A list position is what the ListProvider overrides
        /// receive.
        /// </summary>
        readonly List<Section> sections = new List<Section>();
        /// <summary>
        /// Set by Dirty and read through IsDirty. Nothing in this class clears it.
        /// </summary>
        bool dirty;

        protected BusinessLayer BusinessLayer { get; set; }

        public FitnessBandSetting Setting { get; set; }
        public UserDetailsResponse.User User { get; set; }
        /// <summary>
        /// Not read anywhere in this class. The screen or adapter can attach the updater here.
        /// </summary>
        public FirmwareUpdater FirmwareUpdater { get; set; }

        /// <summary>
        /// Set once the user's details have come back from the web; until then the rows that show
        /// web settings are disabled.
        /// </summary>
        public bool DetailsReceived { get; set; }

        public int AutoWorkoutRequestTimeout
        {
            // A fixed value that is not used inside this class.
            get { return 10000; }
        }

        /// <summary>
        /// Runs before the subclass constructor, so User and Setting are already set when the
        /// subclass adds its sections. User stays null when the session is not authenticated.
        /// Setting can be null too, which is why most members below check it.
        /// </summary>
        protected BaseAdvancedSettingsListProvider()
        {
            BusinessLayer = BusinessLayer.Instance;
            if (BusinessLayer.IsAuthenticated())
            {
                User = BusinessLayer.UserSession.User;
            }
            Setting = BusinessLayer.GetFitnessBandSetting();
        }

        /// <summary>
        /// Each band-setting method in the Band settings region calls this before it changes
        /// Setting.
        /// </summary>
        public void Dirty()
        {
            dirty = true;
        }

        public bool IsDirty
        {
            get { return dirty; }
        }

        #region Sections and rows of the band

        /// <summary>
        /// Every default is 0, meaning no rows. A section whose method is not overridden is
        /// therefore dropped by AddSection even if its Add method is called.
        /// </summary>
        protected virtual AdvancedSettingsMoveTimeRows MoveTimeRows() { return 0; }
        protected virtual AdvancedSettingsPrivacyRows PrivacyRows() { return 0; }
        protected virtual AdvancedSettingsGoalWorkoutRows GoalWorkoutRows() { return 0; }
        protected virtual AdvancedSettingsBasicRows BasicRows() { return 0; }
        protected virtual AdvancedSettingsHeartRateRows HeartRateRows() { return 0; }
        protected virtual AdvancedSettingsNotificationRows NotificationRows() { return 0; }
        protected virtual AdvancedSettingsBikeRows BikeRows() { return 0; }
        protected virtual AdvancedSettingsSleepRows SleepRows() { return 0; }

        /// <summary>
        /// Each Add method ties a section id to its rows method. Calling one twice adds the section
        /// twice, at two positions.
        /// </summary>
        protected void AddMoveTimeSection() { AddSection(MOVE_TIME, (int)MoveTimeRows()); }
        protected void AddPrivacySection() { AddSection(PRIVACY, (int)PrivacyRows()); }
        protected void AddGoalWorkoutSection() { AddSection(WORKOUT, (int)GoalWorkoutRows()); }
        protected void AddBasicSection() { AddSection(GENERAL, (int)BasicRows()); }
        protected void AddHeartRateSection() { AddSection(HEART_RATE, (int)HeartRateRows()); }
        protected void AddNotificationSection() { AddSection(DEVICE, (int)NotificationRows()); }
        protected void AddBikeSection() { AddSection(HOURLY_ALERT, (int)BikeRows()); }
        protected void AddSleepSection() { AddSection(AUTO_SLEEP_MODE, (int)SleepRows()); }

        /// <summary>
        /// Adds a section with the rows whose flags are set, lowest flag first. A section with no
        /// rows is left out.
        /// </summary>
        void AddSection(int id, int rowFlags)
        {
            // The loop walks single bits upward. Example: rowFlags 5 (binary 101) tries 1, 2 and 4
            // and keeps [1, 4]; it stops at 8 because 8 > 5. The flag > 0 test ends the loop if
            // the shift reaches the sign bit. With rowFlags 0 the loop body never runs.
            var section = new Section { Id = id };
            for (int flag = 1; flag > 0 && flag <= rowFlags; flag <<= 1)
            {
                if ((rowFlags & flag) != 0)
                {
                    section.Rows.Add(flag);
                }
            }
            // An empty section is not added, so the screen never shows a header with no rows under
            // it.
            if (section.Rows.Count > 0)
            {
                sections.Add(section);
            }
        }

        /// <summary>
        /// Returns -1 for an index out of range. No section id is -1, so every switch on the result
        /// falls through to its default case.
        /// </summary>
        public int GetSectionAtIndex(int section)
        {
            return section >= 0 && section < sections.Count ? sections[section].Id : -1;
        }

        /// <summary>
        /// Returns -1 when either index is out of range. No row id is -1, so the text and kind
        /// queries give empty text, false, or a default colour for such positions.
        /// </summary>
        public int GetRowAtIndex(int section, int row)
        {
            if (section < 0 || section >= sections.Count || row < 0 || row >= sections[section].Rows.Count)
            {
                return -1;
            }
            return sections[section].Rows[row];
        }

        #endregion

        #region Texts

        /// <summary>
        /// Subclass hooks for the texts that differ by band. The base versions give empty footers,
        /// a "GENERAL:" header and "Wrist" for the location row.
        /// </summary>
        protected virtual string GetMoveTimeFooterText()
        {
            return string.Empty;
        }

        protected virtual string GetBasicSectionHeaderText()
        {
            return Catalog.GetString("General").ToUpper() + ":";
        }

        protected virtual string GetBasicSectionFooterText()
        {
            return string.Empty;
        }

        protected virtual string GetLocationString()
        {
            return Catalog.GetString("Wrist");
        }

        protected virtual string GetSleepFooterText()
        {
            return string.Empty;
        }

        public override int GetSectionCount()
        {
            return sections.Count;
        }

        public override int GetRowCount(int section)
        {
            // Returns 0 rather than throwing for an unknown section index.
            return section >= 0 && section < sections.Count ? sections[section].Rows.Count : 0;
        }

        public override string GetSectionHeaderText(int section)
        {
            // Headers are uppercased and end with a colon. Only the GENERAL header can be
            // overridden; a section id with no case gets an empty string.
            switch (GetSectionAtIndex(section))
            {
                case MOVE_TIME:
                    return Catalog.GetString("Move Time").ToUpper() + ":";
                case PRIVACY:
                    return Catalog.GetString("Privacy").ToUpper() + ":";
                case WORKOUT:
                    return Catalog.GetString("Goal Workout").ToUpper() + ":";
                case GENERAL:
                    return GetBasicSectionHeaderText();
                case DEVICE:
                    return Catalog.GetString("Notifications").ToUpper() + ":";
                case HOURLY_ALERT:
                    return Catalog.GetString("Biking").ToUpper() + ":";
                case AUTO_SLEEP_MODE:
                    return Catalog.GetString("Sleep").ToUpper() + ":";
                case HEART_RATE:
                    return Catalog.GetString("Heart Rate").ToUpper() + ":";
                default:
                    return string.Empty;
            }
        }

        public override string GetSectionFooterText(int section)
        {
            // Only three sections can have footers, each supplied by a virtual hook. All other
            // sections get empty text.
            switch (GetSectionAtIndex(section))
            {
                case MOVE_TIME:
                    return GetMoveTimeFooterText();
                case GENERAL:
                    return GetBasicSectionFooterText();
                case AUTO_SLEEP_MODE:
                    return GetSleepFooterText();
                default:
                    return string.Empty;
            }
        }

        public override string GetTextForRow(int section, int row)
        {
            // The row id is looked up once. The section switch below then chooses which set of row
            // ids it applies to.
            int rowId = GetRowAtIndex(section, row);
            switch (GetSectionAtIndex(section))
            {
                case MOVE_TIME:
                    switch (rowId)
                    {
                        case MOVE_TIME_ENABLED: return Catalog.GetString("Move Time");
                        case MOVE_TIME_DURATION: return Catalog.GetString("Idle Before Alert");
                    }
                    break;
                case PRIVACY:
                    switch (rowId)
                    {
                        case PRIVACY_ENABLED: return Catalog.GetString("Private Profile");
                        case PRIVACY_MUST_APPROVE_FOLLOWERS: return Catalog.GetString("Approve Followers");
                    }
                    break;
                case WORKOUT:
                    switch (rowId)
                    {
                        case WORKOUT_ENABLED: return Catalog.GetString("Create Workout Automatically");
                        case WORKOUT_PUSH_NOTIFICATION: return Catalog.GetString("Send Me Reminder");
                        case WORKOUT_TIME: return Catalog.GetString("Workout Creation Time");
                        case WORKOUT_NOW: return Catalog.GetString("Re-Generate or Generate Now");
                    }
                    break;
                case GENERAL:
                    switch (rowId)
                    {
                        case GENERAL_VIBRATION: return Catalog.GetString("Vibration");
                        case GENERAL_DISPLAY_MESSAGES_ON_DEVICE: return Catalog.GetString("Show Messages");
                        // The location row's title comes from the band-specific GetLocationString.
                        // Its detail text shows the current side.
                        case GENERAL_LOCATION: return GetLocationString();
                        case GENERAL_DEFAULT_UNITS: return Catalog.GetString("Units");
                        case GENERAL_12HOUR_CLOCK: return Catalog.GetString("Time Format");
                        case GENERAL_WAKE_UP_ON_MOVEMENT: return Catalog.GetString("Screen Wake Up");
                        case GENERAL_DEVICE_SETTINGS: return Catalog.GetString("Device Settings");
                        case GENERAL_OTHER_PRODUCTS: return Catalog.GetString("Other Products");
                        case GENERAL_UPDATE: return Catalog.GetString("Update Device");
                    }
                    break;
                case DEVICE:
                    if (rowId == BLUETOOTH_NOTIFICATIONS_ENABLED)
                    {
                        return Catalog.GetString("Show Calls and Texts");
                    }
                    break;
                case HOURLY_ALERT:
                    if (rowId == BIKESTEP_ENABLED)
                    {
                        return Catalog.GetString("Calculate Steps While Biking");
                    }
                    break;
                case AUTO_SLEEP_MODE:
                    switch (rowId)
                    {
                        case AUTO_SLEEP_ENABLED: return Catalog.GetString("Auto Sleep Mode");
                        case TIME_BED: return Catalog.GetString("In Bed Time");
                        case TIME_WAKE_UP: return Catalog.GetString("Wake Up Time");
                    }
                    break;
                case HEART_RATE:
                    switch (rowId)
                    {
                        case HEART_RATE_ENABLED: return Catalog.GetString("Heart Rate");
                        case SLEEPING_HEART_RATE_ENABLED: return Catalog.GetString("Sleeping Heart Rate");
                        case HEART_RATE_INTERVAL: return Catalog.GetString("Heart Rate Interval");
                    }
                    break;
            }
            // A row id the section does not recognise, or a position out of range, gets empty
            // text.
            return string.Empty;
        }

        public override string GetDetailTextForRow(int section, int row)
        {
            int rowId = GetRowAtIndex(section, row);
            switch (GetSectionAtIndex(section))
            {
                case MOVE_TIME:
                    // Idle time is shown as hours:minutes with two-digit minutes and no hour
                    // padding, for example 1 hour 5 minutes becomes "1:05". It is not affected by
                    // the 12-hour setting.
                    if (rowId == MOVE_TIME_DURATION && Setting != null)
                    {
                        return string.Format("{0}:{1:D2}", Setting.IdleTimeHours, Setting.IdleTimeMinutes);
                    }
                    break;
                case WORKOUT:
                    // The workout time comes from the user's web settings but is formatted by
                    // FormatTime, which follows the band's clock setting.
                    if (rowId == WORKOUT_TIME && User != null && Setting != null)
                    {
                        return FormatTime(User.AutoWorkoutHour, User.AutoWorkoutMinute);
                    }
                    break;
                case GENERAL:
                    switch (rowId)
                    {
                        case GENERAL_LOCATION:
                            if (Setting == null) break;
                            // A location with no case here falls through to empty text.
                            switch (Setting.GetLocation())
                            {
                                case FitnessBandSetting.SensorLocation.LeftHand: return Catalog.GetString("Left");
                                case FitnessBandSetting.SensorLocation.RightHand: return Catalog.GetString("Right");
                                case FitnessBandSetting.SensorLocation.Waist: return Catalog.GetString("Waist");
                            }
                            break;
                        case GENERAL_DEFAULT_UNITS:
                            // The units row reads the user's preference through BusinessLayer
                            // rather than Setting, so it shows text even when Setting is null.
                            return BusinessLayer.IsUserMetric() ? Catalog.GetString("Metric") : Catalog.GetString("Imperial");
                        case GENERAL_12HOUR_CLOCK:
                            if (Setting == null) break;
                            return Setting.IsTwelveHourClock ? Catalog.GetString("12 Hour") : Catalog.GetString("24 Hour");
                        case GENERAL_WAKE_UP_ON_MOVEMENT:
                            if (Setting == null) break;
                            return Setting.DoubleTapToWakeScreenEnabled ? Catalog.GetString("Double Tap") : Catalog.GetString("Movement");
                        case GENERAL_UPDATE:
                            // Shows the device version string, or nothing when none is known.
                            return BusinessLayer.GetDeviceVersionNum() ?? string.Empty;
                    }
                    break;
                case AUTO_SLEEP_MODE:
                    // Without band settings, neither sleep time row has detail text.
                    if (Setting == null) break;
                    if (rowId == TIME_BED)
                    {
                        return FormatTime(Setting.ToBedHour, Setting.ToBedMinute);
                    }
                    if (rowId == TIME_WAKE_UP)
                    {
                        return FormatTime(Setting.WakeUpHour, Setting.WakeUpMinute);
                    }
                    break;
                case HEART_RATE:
                    if (rowId == HEART_RATE_INTERVAL && Setting != null)
                    {
                        // Catalog.Format with the "minutes abbreviation" context lets translators
                        // render the unit. A value of 15 gives "15 mins" in English.
                        return Catalog.Format(Catalog.GetString("{0} mins", "minutes abbreviation"), Setting.HeartRateInterval);
                    }
                    break;
            }
            return string.Empty;
        }

        string FormatTime(int hour, int minute)
        {
            // Twelve-hour output: hour 0 gives "12:05am", hour 12 gives "12:05pm" and hour 13
            // gives "1:05pm". Twenty-four-hour output, also used when Setting is null, gives
            // "13:05".
            if (Setting != null && Setting.IsTwelveHourClock)
            {
                if (hour >= 12)
                {
                    return string.Format("{0}:{1:D2}pm", hour == 12 ? 12 : hour % 12, minute);
                }
                return string.Format("{0}:{1:D2}am", hour == 0 ? 12 : hour, minute);
            }
            return string.Format("{0}:{1:D2}", hour, minute);
        }

        public virtual CrossColor GetTextColorForRow(int section, int row)
        {
            int rowId = GetRowAtIndex(section, row);
            int sectionId = GetSectionAtIndex(section);
            // The two command rows, generate the workout now and update the device, are drawn in
            // blue so they stand out from value rows.
            if ((sectionId == WORKOUT && rowId == WORKOUT_NOW) || (sectionId == GENERAL && rowId == GENERAL_UPDATE))
            {
                return CrossColor.MediumBlue;
            }
            return CrossColor.TableTextColor;
        }

        #endregion

        #region Kinds of rows

        public bool IsSwitchCell(int section, int row)
        {
            int rowId = GetRowAtIndex(section, row);
            // Decides whether the adapter draws a switch. Every row in PRIVACY is a switch. In the
            // other sections only the listed toggle rows are.
            switch (GetSectionAtIndex(section))
            {
                case MOVE_TIME:
                    return rowId == MOVE_TIME_ENABLED;
                case PRIVACY:
                    return true;
                case WORKOUT:
                    return rowId == WORKOUT_ENABLED || rowId == WORKOUT_PUSH_NOTIFICATION;
                case GENERAL:
                    return rowId == GENERAL_VIBRATION || rowId == GENERAL_DISPLAY_MESSAGES_ON_DEVICE;
                case DEVICE:
                    return rowId == BLUETOOTH_NOTIFICATIONS_ENABLED;
                case HOURLY_ALERT:
                    return rowId == BIKESTEP_ENABLED;
                case AUTO_SLEEP_MODE:
                    return rowId == AUTO_SLEEP_ENABLED;
                case HEART_RATE:
                    return rowId == HEART_RATE_ENABLED || rowId == SLEEPING_HEART_RATE_ENABLED;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The value a switch row shows. Throws AdvancedSettingsException when the value is not known
        /// (no user details or band settings yet).
        /// </summary>
        public bool IsSwitchOn(int section, int row)
        {
            int rowId = GetRowAtIndex(section, row);
            int sectionId = GetSectionAtIndex(section);
            // User's property getters can throw UserDetailsException. That exception is rewrapped
            // so callers only need to catch AdvancedSettingsException. RequireSetting and
            // RequireUser throw AdvancedSettingsException directly, and it passes out unchanged.
            try
            {
                switch (sectionId)
                {
                    case MOVE_TIME:
                        // The move time switch shows whether idle alerts are on.
                        return RequireSetting().IsIdleTimeOn;
                    case PRIVACY:
                        return rowId == PRIVACY_ENABLED ? RequireUser().PrivateProfile : RequireUser().ApproveFollowers;
                    case WORKOUT:
                        return rowId == WORKOUT_ENABLED ? RequireUser().IsAutoWorkoutOn : RequireUser().IsPushNoteOn;
                    case GENERAL:
                        // This switch is "show messages" while the stored flag is "don't show", so
                        // the value is inverted. Any write to it must invert too.
                        return rowId == GENERAL_VIBRATION ? RequireSetting().IsMotorOn : !RequireSetting().DontShowMessagesOnDevice;
                    case DEVICE:
                        // The calls-and-texts switch reads a local preference. It is the only
                        // switch that needs neither User nor Setting.
                        return UserPrefs.GetBool(PrefConsts.CALLS_ON_DEVICE);
                    case HOURLY_ALERT:
                        return RequireUser().calculateStepsForCycle;
                    case AUTO_SLEEP_MODE:
                        // The stored flag is manual sleep, so auto sleep shows as its negation.
                        // SetAutoSleepMode writes the inverse the same way.
                        return !RequireSetting().IsManualSleep;
                    case HEART_RATE:
                        return rowId == HEART_RATE_ENABLED ? RequireSetting().HeartRateEnabled : RequireSetting().SleepingHeartRateEnabled;
                }
            }
            catch (UserDetailsResponse.UserDetailsException e)
            {
                throw new AdvancedSettingsException(e.Message, e);
            }
            // Reached for a position that is not a switch, including -1 ids.
            throw new AdvancedSettingsException(string.Format("No switch at section {0} row {1}", sectionId, rowId));
        }

        /// <summary>
        /// Guards for IsSwitchOn. They turn missing data into the exception the adapter expects.
        /// </summary>
        FitnessBandSetting RequireSetting()
        {
            if (Setting == null)
            {
                throw new AdvancedSettingsException("The band settings are not loaded");
            }
            return Setting;
        }

        UserDetailsResponse.User RequireUser()
        {
            if (User == null)
            {
                throw new AdvancedSettingsException("The user's details are not loaded");
            }
            return User;
        }

        /// <summary>
        /// Rows of web settings wait for the user's details; the goal workout's reminder and time
        /// need the goal workout on; sleeping heart rate needs heart rate on.
        /// </summary>
        public bool ShouldDisableRow(int section, int row)
        {
            // Until DetailsReceived is set, or while User is null, every web-backed row is
            // disabled.
            int rowId = GetRowAtIndex(section, row);
            switch (GetSectionAtIndex(section))
            {
                case PRIVACY:
                case HOURLY_ALERT:
                    return !DetailsReceived || User == null;
                case WORKOUT:
                    if (!DetailsReceived || User == null)
                    {
                        return true;
                    }
                    // The reminder and time rows depend on the auto-workout switch. The "generate
                    // now" and on/off rows stay enabled once the details are in.
                    if (rowId == WORKOUT_PUSH_NOTIFICATION || rowId == WORKOUT_TIME)
                    {
                        try
                        {
                            // If reading the flag throws, the row is disabled rather than letting
                            // the exception escape.
                            return !User.IsAutoWorkoutOn;
                        }
                        catch (UserDetailsResponse.UserDetailsException)
                        {
                            return true;
                        }
                    }
                    return false;
                case HEART_RATE:
                    // Sleeping heart rate is disabled when heart rate is off or the band settings
                    // are missing. The other heart rate rows stay enabled.
                    return rowId == SLEEPING_HEART_RATE_ENABLED && (Setting == null || !Setting.HeartRateEnabled);
                default:
                    return false;
            }
        }

        public bool RowNeedsDisclosureArrow(int section, int row)
        {
            int rowId = GetRowAtIndex(section, row);
            // Only the two navigation rows in GENERAL get an arrow.
            return GetSectionAtIndex(section) == GENERAL && (rowId == GENERAL_DEVICE_SETTINGS || rowId == GENERAL_OTHER_PRODUCTS);
        }

        #endregion

        #region Band settings

        /// <summary>
        /// Each mutator below does nothing when Setting is null, and otherwise marks the provider
        /// dirty before changing the value. The change stays in the object until the screen writes
        /// it to the band.
        /// </summary>
        public void ToggleLocation()
        {
            if (Setting == null)
            {
                return;
            }
            Dirty();
            // Left becomes right. Any other location, including waist, becomes left, so repeated
            // taps alternate between the two hands.
            Setting.SetLocation(Setting.GetLocation() == FitnessBandSetting.SensorLocation.LeftHand
                ? FitnessBandSetting.SensorLocation.RightHand
                : FitnessBandSetting.SensorLocation.LeftHand);
        }

        public void ToggleTwelveHourClock()
        {
            if (Setting == null)
            {
                return;
            }
            Dirty();
            Setting.IsTwelveHourClock = !Setting.IsTwelveHourClock;
        }

        public void ToggleScreenWakeUp()
        {
            if (Setting == null)
            {
                return;
            }
            Dirty();
            Setting.DoubleTapToWakeScreenEnabled = !Setting.DoubleTapToWakeScreenEnabled;
        }

        public void ToggleLinkDisplayGoal()
        {
            if (Setting == null)
            {
                return;
            }
            Dirty();
            Setting.ToggleLinkGoalDisplay();
        }

        public void SetAutoSleepMode(bool autoSleep)
        {
            if (Setting == null)
            {
                return;
            }
            Dirty();
            // Stored inverted. Passing true sets IsManualSleep to false.
            Setting.IsManualSleep = !autoSleep;
        }

        public void SetInBedTime(int hour, int minute)
        {
            if (Setting == null)
            {
                return;
            }
            Dirty();
            // Hour and minute are stored as given. Nothing here checks their ranges.
            Setting.ToBedHour = hour;
            Setting.ToBedMinute = minute;
        }

        public void SetWakeUpTime(int hour, int minute)
        {
            if (Setting == null)
            {
                return;
            }
            Dirty();
            Setting.WakeUpHour = hour;
            Setting.WakeUpMinute = minute;
        }

        public void SetHeartRateInterval(int interval)
        {
            if (Setting == null)
            {
                return;
            }
            Dirty();
            Setting.HeartRateInterval = interval;
        }

        #endregion

        #region Web settings

        /// <summary>
        /// Sends the goal workout settings (creation time when on, reminder) to the web.
        /// </summary>
        public void UpdateWeb(bool autoOn, Action<AutoWorkoutSettingsResponse> callback)
        {
            // When the workout is off, the time stays null and only the reminder flag is
            // meaningful.
            string workoutTime = null;
            if (autoOn)
            {
                // Today's date at the user's local hour and minute, converted to UTC. For example
                // 07:30 local at UTC+2 is sent as "05:30". This method reads User and Setting
                // without null checks, so both must be loaded before it is called.
                DateTime dateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, User.AutoWorkoutHour, User.AutoWorkoutMinute, 0);
                workoutTime = dateTime.ToUniversalTime().ToString("HH:mm");
            }
            BusinessLayer.UpdateAutoWorkoutSettings(Setting.UserId, workoutTime, User.IsPushNoteOn, callback);
        }

        /// <summary>
        /// Turns the goal workout on or off (and at a time, when hour and minute are given) on the
        /// web; the user's details are updated when it succeeds.
        /// </summary>
        public Task<bool> UpdateAutoWorkoutSettingsAsync(bool createWorkout, int hour = -1, int minute = -1)
        {
            // The TaskCompletionSource turns the callback into a Task. TrySetResult ignores any
            // later callback.
            var tcs = new TaskCompletionSource<bool>();
            // The reminder flag is not changed here. The current value is resent, or false when
            // User or its band data is missing.
            bool sendReminder = User != null && User.fitnessBand != null && User.IsPushNoteOn;
            // The -1 defaults are passed through unchanged.
            SyncingLayer.Instance.UpdateAutoWorkoutSettings(createWorkout, sendReminder, hour, minute, success => tcs.TrySetResult(success));
            return tcs.Task;
        }

        public Task<bool> SetPrivateProfile(bool privateProfile)
        {
            return UpdateUser(user => user.PrivateProfile, (user, value) => user.PrivateProfile = value, privateProfile);
        }

        public Task<bool> SetMustApproveFollowers(bool approveFollowers)
        {
            return UpdateUser(user => user.ApproveFollowers, (user, value) => user.ApproveFollowers = value, approveFollowers);
        }

        public Task<bool> SetCalcStepsWhileBiking(bool calculateSteps)
        {
            // The getter returns false when the user has no band data, so a failed send then
            // stores false.
            return UpdateUser(user => user.fitnessBand != null && user.calculateStepsForCycle, (user, value) => user.calculateStepsForCycle = value, calculateSteps);
        }

        /// <summary>
        /// Sets one of the user's settings and sends the user to the web; the old value comes back
        /// when the web does not take it.
        /// </summary>
        async Task<bool> UpdateUser(Func<UserDetailsResponse.User, bool> get, Action<UserDetailsResponse.User, bool> set, bool value)
        {
            // Without user details, nothing is sent and the result is false.
            if (User == null)
            {
                return false;
            }
            // The new value is set before the send because the whole User object goes to the web,
            // and it must carry the change.
            bool oldValue = get(User);
            set(User, value);

            var tcs = new TaskCompletionSource<bool>();
            // Success requires a non-null response that contains a user. Anything else counts as a
            // failure.
            BusinessLayer.UpdateUserDetails(User, response => tcs.TrySetResult(response != null && response.user != null));
            bool success = await tcs.Task;
            // On failure the old value is restored, so the switch shows what the web still holds.
            if (!success)
            {
                set(User, oldValue);
            }
            return success;
        }

        #endregion
    }
}
