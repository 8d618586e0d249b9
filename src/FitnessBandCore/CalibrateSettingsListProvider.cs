/*
 * Describes a one-section calibration list with two fixed action rows, starting stride calibration
 * and resetting to the default stride, under a translated header and an explanatory footer; it
 * holds no state.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


using bellalio;
using FitnessBandCore;


namespace FitnessBandCore
{
    public class CalibrateSettingsListProvider : ListProvider
    {

        public CalibrateSettingsListProvider()
        {
			
        }
			
        public override int GetRowCount(int section)
        {
            return 2;
        }


        public override int GetSectionCount()
        {
            return 1;
        }

        public override string GetSectionHeaderText(int section)
        {
			// The text is translated before it is uppercased, so the catalog lookup uses the
			// mixed-case key.
			return Vernacular.Catalog.GetString("Calibrate Stride").ToUpper();
        }

        public override string GetSectionFooterText(int section)
        {
			return Vernacular.Catalog.GetString("To improve the accuracy of your tracking information, calibrate your device to match your stride.");
        }

        public override string GetTextForRow(int section, int row)
        {
            switch (row)
            {
                case 0:
					return Vernacular.Catalog.GetString("Start Calibration");
                case 1:
					return Vernacular.Catalog.GetString("Reset to Default Stride");
                default:
                    // Any row beyond 1 gets an empty label.
                    return string.Empty;
            }
        }

        public override string GetDetailTextForRow(int section, int row)
        {
            return string.Empty;
        }

        /// <summary>
        /// Names the row indexes GetTextForRow switches on, so callers can match a tapped row to
        /// its action.
        /// </summary>
        public enum CalibrateListRows
        {
            StrideCalculationRow = 0,
            StrideResetRow = 1
        }
    }
}
