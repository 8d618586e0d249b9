/*
 * Supplies the fixed labels for a one-section help menu and reports which rows open a further
 * screen. Rows are looked up by casting the row index to HelpListRows, so the enum values set the
 * display order: row 2 is Hard Reset and row 3 is Troubleshooting Video, even though the label
 * switch lists them the other way round.
 */
using System;
using Newtonsoft.Json;
using Android.Bluetooth;
using bellalio;
using Android.Content;
using Android.Runtime;
using Vernacular;
using FitnessBandCore;

namespace FitnessBandCore
{
	public class HelpSettingsListProvider : ListProvider
	{
		public HelpSettingsListProvider ()
		{
		}

		public override int GetRowCount (int section)
		{
			// Only row indexes 0 to 3 are requested through this count, so the IFitSupportRow case
			// (value 4) is not reached by callers that respect it.
			return 4;
		}

		public override int GetSectionCount ()
		{
			return 1;
		}

		public override string GetSectionHeaderText (int section)
		{
			return string.Empty;
		}

		public override string GetSectionFooterText (int section)
		{
			return string.Empty;
		}

		public override string GetTextForRow (int section, int row)
		{
			// Any index with no matching enum value, such as a negative one, falls to the default
			// and gets an empty label.
			switch ((HelpListRows)row) {

			case HelpListRows.KnowYourBandRow:
				return Catalog.GetString ("Know Your Band");

			case HelpListRows.TroubleshootingRow:
				return Catalog.GetString ("Troubleshooting");

			case HelpListRows.TroubleshootingVideoRow:
				return Catalog.GetString ("Troubleshooting Video");

			case HelpListRows.HardResetRow:
				return Catalog.GetString ("Hard Reset");

			case HelpListRows.IFitSupportRow:
				return Catalog.GetString ("iFit Support");

			default:
				return String.Empty;
			}
		}

		public override string GetDetailTextForRow (int section, int row)
		{
			return string.Empty;
		}

		/// <summary>
		/// Know Your Band, Troubleshooting and Hard Reset return true; the video row, the support
		/// row and unknown indexes return false.
		/// </summary>
		public bool RowNeedsDisclosureArrow(int section, int row) {

			switch ((HelpListRows)row) {

			case FitnessBandCore.HelpSettingsListProvider.HelpListRows.KnowYourBandRow:
				return true;

			case FitnessBandCore.HelpSettingsListProvider.HelpListRows.TroubleshootingRow:
				return true;

			case FitnessBandCore.HelpSettingsListProvider.HelpListRows.HardResetRow:
				return true;

			case FitnessBandCore.HelpSettingsListProvider.HelpListRows.TroubleshootingVideoRow:
				return false;
	
			case FitnessBandCore.HelpSettingsListProvider.HelpListRows.IFitSupportRow:
				return false;

			
			default:
				return false;
			}	
		}

		/// <summary>
		/// These numeric values are the row indexes used by both switches above, so changing one
		/// moves that row in the list.
		/// </summary>
		public enum HelpListRows
		{
			KnowYourBandRow = 0,
			TroubleshootingRow = 1,
			HardResetRow = 2,
			TroubleshootingVideoRow = 3,
			IFitSupportRow = 4,
		};

	}
}
