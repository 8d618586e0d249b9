/*
 * Builds sleep settings rows, with switch cells for auto-sleep and the alarm and plain
 * title/detail cells for the rest. Toggle methods flip the most recently built switches and write
 * the result into the provider's Setting, marking it dirty. Two subclasses hide two rows each by
 * shrinking Count and shifting list positions past the hidden provider rows.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.OS;

using Vernacular;
using FitnessBandCore;
using bellalio;

namespace FitnessBandAndroid
{
	public class SleepSettingsAdapter : BaseSettingsAdapter
	{
		/// <summary>
		/// These fields hold the switch from the last switch cell built for that row. They stay
		/// null until such a cell exists, and the toggle methods do nothing while they are null.
		/// </summary>
		private CustomSwitch AlarmSwitch;
		private CustomSwitch AutoSleepSwitch;

		public SleepSettingsAdapter (Context context, SleepSettingsListProvider provider) : base (context, provider)
		{
		}

		public new SleepSettingsListProvider Provider {
			get {
				return base.Provider as SleepSettingsListProvider;
			}
		}

		public override Android.Views.View GetView (IndexPath path)
		{
			Android.Views.View view;
			if (Provider.IsSwitchCell (path.Section, path.Row)) {
				view = GetSwitchView (path.Section, path.Row);
			} else {
				view = GetStandardView (path.Section, path.Row);
			}
			return view;
		}

		private Android.Views.View GetSwitchView(int section, int row)
		{
			Android.Views.View view = View.Inflate(Context, Resource.Layout.SettingsSwitchCell, null);
			
			if (view != null)
			{
				TextView statusLabel = view.FindViewById<TextView> (Resource.Id.CellTitle);
				statusLabel.Text = Provider.GetTextForRow (section, row);

				CustomSwitch formSwitch = view.FindViewById<CustomSwitch>(Resource.Id.FormSwitch);
				// Rows other than 0 and 1 keep this default and show as on.
				formSwitch.Checked = true;
				switch (row) {
					case 0:
						AutoSleepSwitch = formSwitch;
						// Auto-sleep shows on when sleep is not manual; ToggleAutoSleepSwitch
						// keeps this inverse relation.
						AutoSleepSwitch.Checked = !Provider.Setting.IsManualSleep;
						break;
					case 1:
						AlarmSwitch = formSwitch;
						AlarmSwitch.Checked = Provider.Setting.IsAlarmOn;
						break;
				}
			}
			return view;
		}

		private Android.Views.View GetStandardView(int section, int row)
		{
			Android.Views.View view = View.Inflate(Context, Resource.Layout.SettingsCell, null);
			
			if (view != null)
			{
				TextView statusLabel = view.FindViewById<TextView> (Resource.Id.CellTitle);
				statusLabel.Text = Provider.GetTextForRow (section, row);

				TextView detailLabel = view.FindViewById<TextView> (Resource.Id.CellDetail);
				detailLabel.Text = Provider.GetDetailTextForRow (section, row);
			}
			return view;
		}

		public void ToggleAlarmSwitch ()
		{
			if (AlarmSwitch != null) {
				// Dirty is called before the change so the provider knows the setting needs
				// saving.
				Provider.Dirty ();
				AlarmSwitch.Checked = !AlarmSwitch.Checked;
				Provider.Setting.IsAlarmOn = AlarmSwitch.Checked;
			}
		}

		public void ToggleAutoSleepSwitch()
		{
			if (AutoSleepSwitch != null)
			{
				Provider.Dirty();
				AutoSleepSwitch.Checked = !AutoSleepSwitch.Checked;
				Provider.Setting.IsManualSleep = !AutoSleepSwitch.Checked;
			}
		}
	}
	
	
	public class ActSleepSettingsAdapter : SleepSettingsAdapter
	{
		// We hide the 2 Display Awake Duration rows for ACT/LINK since they are only in IZO sleep
		public ActSleepSettingsAdapter (Context context, SleepSettingsListProvider provider) : base (context, provider)
		{
		}
		
		/// <summary>
		/// Two fewer rows than the provider has, matching the remap below.
		/// </summary>
		public override int Count {
			get {
				return base.Count - 2;
			}
		}
		public override IndexPath ConvertPositionToIndexPath (int position)
		{
			// The remap skips provider rows 1 and 4. Worked through the code: positions 0,1,2,3,4
			// give rows 0,2,3,5,6; for example, 3 goes to 4 at the first step and to 5 at the
			// second.
			var path = base.ConvertPositionToIndexPath (position);
			if (path.Row > 0) {
				path.Row = path.Row + 1;
			}
			if (path.Row > 3) {
				path.Row = path.Row + 1;
			}
			Logger.L ("Settings", String.Format ("section: {0}, row: {1}", path.Section, path.Row));
			return path;
		}

		public override Android.Views.View GetFooterView (int section)
		{
			// Always asks the base for section -1's footer, whatever section is requested.
			return base.GetFooterView (-1);
		}
	}
	
	public class FitProSleepSettingsAdapter : SleepSettingsAdapter
	{
		public FitProSleepSettingsAdapter (Context context, SleepSettingsListProvider provider) : base (context, provider)
		{
		}
		
		public override int Count {
			get {
				return base.Count - 2;
			}
		}
		public override IndexPath ConvertPositionToIndexPath (int position)
		{
			// Every row shifts by one, and rows past 3 shift again, so rows 0 and 4 are skipped:
			// positions 0,1,2,3 give rows 1,2,3,5.
			var path = base.ConvertPositionToIndexPath (position);
			if (path.Row >= 0) {
				path.Row = path.Row + 1;
			}
			if (path.Row > 3) {
				path.Row = path.Row + 1;
			}
			Logger.L ("Settings", String.Format ("section: {0}, row: {1}", path.Section, path.Row));
			return path;
		}

		public override Android.Views.View GetFooterView (int section)
		{
			// Always returns section 0's footer, whatever section is requested.
			return base.GetFooterView (0);
		}
	}
}
