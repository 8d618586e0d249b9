/*
 * Describes the sleep settings screen: auto sleep and alarm switches, bed and wake-up times, and
 * on some devices a Smart Sleep Window row. The device settings are read once in the constructor,
 * and every detail and switch value comes from that object. Which rows and footer appear depends
 * on the connected device type stored in preferences and on the FitnessBandService device checks.
 * A dirty flag lets callers record that something was edited.
 */
using System;
using Newtonsoft.Json;
using Android.Bluetooth;
using bellalio;
using Android.Content;
using Android.Runtime;
using Vernacular;

namespace FitnessBandCore
{
    /// <summary>
    /// Sleep settings list provider.
    /// </summary>
	public class SleepSettingsListProvider : ListProvider
    {
		public FitnessBandSetting Setting { get; set; }
		public BusinessLayer BusinessLayer { get; set; }

		/// <summary>
		/// Set by Dirty() and read through IsDirty; nothing in this class clears it.
		/// </summary>
		bool dirty;

        /// <summary>
        /// Initializes a new instance of the <see cref="SleepSettingsListProvider"/> class
        /// </summary>
        /// <param name="businessLayer">Business layer.</param>
        public SleepSettingsListProvider(BusinessLayer businessLayer)
        {
            BusinessLayer = businessLayer;
			Setting = BusinessLayer.GetFitnessBandSetting ();
		}

        public override int GetRowCount(int section)
        {
			string deviceType = CrossPrefs.getString (PrefConsts.CONNECTED_DEVICE_TYPE);
			// A "classic" device or a Duo gets 4 rows and loses row 4, the Smart Sleep Window; all
			// other devices get 5.
			if ("classic".Equals (deviceType) || FitnessBandService.IsFenrevioDuo ()) {
				return 4;
			} else {
				return 5;
			}
        }

        public override int GetSectionCount()
        {
            return 1;
        }

        public override String GetSectionHeaderText(int section)
        {
            return String.Empty;
        }

        public override String GetSectionFooterText(int section)
        {
			// The Axis check comes first, so an Axis gets the notifications footer even though it
			// would also meet the Smart Sleep condition. Other devices that are neither classic
			// nor Duo get the Smart Sleep explanation, and classic and Duo get an empty footer.
			if (section == 0 && FitnessBandService.IsFenrevioAxis()) {
				return Catalog.GetString ("Move alerts and other band notifications are turned off during this time.");
			} else if (section == 0 && !"classic".Equals (CrossPrefs.getString (PrefConsts.CONNECTED_DEVICE_TYPE)) && !FitnessBandService.IsFenrevioDuo ()) {
				return Catalog.GetString ("Set a Smart Sleep Window to wake you at the ideal time each morning. For example, if you set your Wake Up Time at 5 am and your Smart Sleep Window at 15 minutes, the device will buzz you if it detects light sleep anywhere from 4:45 am to 5:00 am. By waking up while in light sleep, your body will feel fresh and well rested in the morning.");
			} else {
				return string.Empty;
			}
        }


        public override String GetTextForRow(int section, int row)
        {
			// Labels depend only on the row index; the section is ignored because there is just
			// one.
			switch (row)
			{
			case 0:
				return Catalog.GetString ("Auto Sleep Mode");

			case 1:
				return Catalog.GetString ("Alarm");

			case 2:
				return Catalog.GetString("In Bed Time");

			case 3:
				return Catalog.GetString("Wake Up Time");

			case 4:
				return Catalog.GetString("Smart Sleep Window");

			default:
				break;
			}
			return String.Empty;
        }

		public override String GetDetailTextForRow (int section, int row)
		{

			if (Setting != null)
			{
				switch (row)
				{
				case 2:
					int hour = Setting.ToBedHour;
					int min = Setting.ToBedMinute;
					// 12-hour formatting maps hour 0 to 12am and hour 12 to 12pm, and takes hours
					// 13 to 23 modulo 12; for example 0:05 becomes "12:05am" and 17:30 becomes
					// "5:30pm". Minutes are always padded to two digits.
					if (Setting.IsTwelveHourClock)
					{
						if (hour >= 12)
						{
							if (hour == 12)
							{
								return string.Format("{0}:{1:D2}pm", hour, min);
							}

							return string.Format("{0}:{1:D2}pm", hour % 12, min);
						}

						if (hour == 0)
						{
							return string.Format("{0}:{1:D2}am", 12, min);
						}

						return string.Format("{0}:{1:D2}am", hour, min);
					}
					// With the 24-hour clock the hour is not padded, so 7:05 shows as "7:05".
					return string.Format("{0}:{1:D2}", hour, min);
				case 3:
					// Wake-up time uses the same 12/24-hour rules as the bed time above.
					hour = Setting.WakeUpHour;
					min = Setting.WakeUpMinute;

					if (Setting.IsTwelveHourClock)
					{
						if (hour >= 12)
						{
							if (hour == 12)
							{
								return string.Format("{0}:{1:D2}pm", hour, min);
							}

							return string.Format("{0}:{1:D2}pm", hour % 12, min);
						}

						if (hour == 0)
						{
							return string.Format("{0}:{1:D2}am", 12, min);
						}

						return string.Format("{0}:{1:D2}am", hour, min);
					}
					return string.Format("{0}:{1:D2}", hour, min);
				case 4:
					int mins = Setting.WakeUpWindow;

					// The window is shown as a whole number of minutes, for example 15 becomes "15
					// mins".
					return Catalog.Format(Catalog.GetString("{0} mins", "minutes abbreviation"), mins);

				}
			}

			// Rows 0 and 1 are switches and have no detail text; they land here, as does any call
			// made while Setting is null.
			return String.Empty;
		}

        public bool SwitchSettingAtRow(int section, int row)
        {
			if (Setting != null)
			{
				switch (row)
				{
					case 0:
						// The Auto Sleep switch is shown as on when the band is not in manual
						// sleep mode.
						return !Setting.IsManualSleep;
					case 1:
						return Setting.IsAlarmOn;
				}
			}

			return false;

        }

		public bool IsSwitchCell(int section, int row)
		{
			// Rows 0 and 1 are the only switches; the time and window rows are not.
			return row < 2;
		}

        public void Dirty()
        {
            dirty = true;
        }

        public bool IsDirty
        {
            get { return dirty; }
        }
    }
}
