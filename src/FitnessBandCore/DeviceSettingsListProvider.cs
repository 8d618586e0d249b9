/*
 * Builds a two-section device settings list. Section 0 has Add Device and Unlink Device. Section 1
 * has one clear-data row, and its header shows the band's battery level, connected device and
 * saved device. Labels come from the translation catalog, and the header reads live values from
 * the business layer's band connection each time it is asked for.
 */
using System;
using System.Collections.Concurrent;

using bellalio;

namespace FitnessBandCore
{
    public class DeviceSettingsListProvider : ListProvider
    {
        private BusinessLayer businessLayer;
            
        public DeviceSettingsListProvider(BusinessLayer businessLayer)
        {
            this.businessLayer = businessLayer;
        }

        public override int GetRowCount(int section)
        {
            // Section 0 has two rows, section 1 has one, and any other section has none.
            switch (section)
            {
                case 0:
                return 2;
                case 1:
                return 1;
   
                default:
                    return 0;
            }
        }

        public override int GetSectionCount()
        {
            return 2;
        }

        public override string GetTextForRow(int section, int row)
        {
			if (section == 0)
			{
				// Row 0 is Add Device; every other row in section 0 is Unlink Device.
				if (row == 0)
				{
					return Vernacular.Catalog.GetString ("Add Device");
				}
				else
				{
					return Vernacular.Catalog.GetString ("Unlink Device");
				}
			}
			else
			{
				switch (section)
				{
					case 1:
						return Vernacular.Catalog.GetString ("Clear All Data On Device");
					case 3:
						return Vernacular.Catalog.GetString ("Clear All My Data");
					case 4:
						return Vernacular.Catalog.GetString ("Clear All My App Data");
				}
			}

			return string.Empty;
		}

        public override string GetDetailTextForRow(int section, int row)
        {
            return string.Empty;
        }

		public CrossColor GetTextColorForRow(int section, int row)
		{
			// Only the Add Device row is drawn in MediumBlue; all others use the table text color.
			if (section == 0 && row == 0) {
				return CrossColor.MediumBlue;
			}
			return CrossColor.TableTextColor;
		}

        public override string GetSectionHeaderText(int section)
        {
            if (section == 1)
            {
                // The connection is cast to both FitnessBandCommunicator and FitnessBandConnector,
                // so it must be an instance of both or the casts throw InvalidCastException.
                var level = ((FitnessBandCommunicator)businessLayer.FitnessBandConnection).GetBatteryLevel() + "%";
                // A battery level of 0 shows as "--" rather than "0%".
                level = level.Equals("0%") ? "--" : level;
                var connected = ((FitnessBandConnector)businessLayer.FitnessBandConnection).ConnectedDeviceDisplayNameForSettings();
                var saved = ((FitnessBandConnector)businessLayer.FitnessBandConnection).SavedDeviceDisplayNameForSettings();
                return Vernacular.Catalog.GetString("Device Battery Level") + ": " + level + "\n" + Vernacular.Catalog.GetString("Connected to") + ": " + connected + "\n" + Vernacular.Catalog.GetString("Saved device") + ": " + saved;
            }
            else
            {
                return string.Empty;
            }
        }

        public override string GetSectionFooterText(int section)
        {
            if (section == 0)
            {
                return string.Empty;
            }
            else
            {
                return string.Empty;
            }
        }

		public string GetDeviceName()
		{
			return null;
		}
    }
}
