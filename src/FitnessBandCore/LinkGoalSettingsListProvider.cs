/*
 * Extends the goal settings list with one extra section holding a single Display Goal row, which
 * picks the goal the band's LEDs show. Section index 1 is handled here and every other index is
 * passed to the base provider. The setting is loaded once in the constructor, changed in memory by
 * SetValueAtRow, and written out only when SaveDeviceGoals runs.
 */
using Newtonsoft.Json;
using Android.Bluetooth;
using bellalio;
using Android.Content;
using Android.Runtime;
using Vernacular;
using FitnessBandCore;

namespace FitnessBandCore
{
	public class LinkGoalSettingsListProvider : GoalSettingsListProvider
	{
		/// <summary>
		/// The same instance is toggled by SetValueAtRow and persisted by SaveDeviceGoals, so edits
		/// survive only if that save is called.
		/// </summary>
		private FitnessBandSetting Settings;
		public LinkGoalSettingsListProvider (BusinessLayer businessLayer) : base(businessLayer)
		{
			Settings = businessLayer.GetFitnessBandSetting ();
		}

		public override int GetSectionCount ()
		{
			// One section is added on top of whatever the base reports, and that extra section is
			// treated as index 1 throughout.
			return base.GetSectionCount () + 1;
		}

		public override int GetRowCount (int section)
		{
			if (section == 1) {
				return 1;  
			}

			return base.GetRowCount (section);
		}

		public override FormListProvider.RowItemInputType GetInputTypeForRow (int section, int row)
		{
			if (section == 1) {
				return FormListProvider.RowItemInputType.Custom;
			}
			return base.GetInputTypeForRow(section, row);
		}

		public override string GetSectionHeaderText(int section) {
			if (section == 1) {
				// A single space is returned here instead of an empty string.
				return " ";
			}
			return base.GetSectionHeaderText (section);
		}

		public override string GetSectionFooterText (int section)
		{
			if (section == 1) {
				// The footer names the device as "Link" when IsFenrevioLink is true and
				// "Executive" otherwise.
				string ifitLink = FitnessBandService.IsFenrevioLink() ? "Link" : "Executive";

				return Catalog.Format("This setting will change which goal is represented by the LEDs on your {0}", ifitLink);
			}

			return base.GetSectionFooterText (section);
		}

		public override string GetTextForRow (int section, int row)
		{
			if (section == 1) {
				return Catalog.GetString("Display Goal"); 
			}
			return base.GetTextForRow(section, row);
		}

		public override string GetDetailTextForRow (int section, int row)
		{
			if (section == 1) {
				// LinkGoalDisplay 0, 1 and 2 map to steps, distance and calories out; any other
				// value shows "Unknown".
				switch (Settings.LinkGoalDisplay) {
				case 0:
					return Catalog.GetString ("Step Goal");
				case 1:
					return Catalog.GetString ("Distance Goal");
				case 2:
					return Catalog.GetString ("Calories Out Goal");
				default:
					return Catalog.GetString ("Unknown");
				}
			}
			return base.GetDetailTextForRow(section, row);
		}

		public override void SetValueAtRow (int section, int row, object value)
		{
			if (section == 1) {
				// The passed value is ignored: the provider is marked dirty and the setting is
				// toggled, so each call moves to the next goal choice.
				Dirty ();
				Settings.ToggleLinkGoalDisplay ();
			} else {
				base.SetValueAtRow (section, row, value);
			}
		}
			
		public override void SaveDeviceGoals () 
		{			
			// The link goal setting is saved first, then the base saves the remaining goals.
			BusinessLayer.FitnessBandDataManager.SaveFitnessBandSetting (Settings);
			base.SaveDeviceGoals ();
		}

	}
}
