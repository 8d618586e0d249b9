/*
 * Binds a sectioned settings list to Android row views, asking the provider for each row's kind,
 * text, colour, switch state and whether it is disabled. GetView builds one of three row kinds
 * (switch, navigation or standard) and, for switch rows, stores the switch in a named property by
 * section and row. The Toggle methods then work on those stored switches, so a toggle does nothing
 * until GetView has built its row. Some toggles only flip the switch and hand back the new value
 * through an out parameter. Others write to Provider.User, or await the provider and only update
 * the switch if the call succeeds.
 */
using System;
using System.Threading.Tasks;

using FitnessBandCore;
using bellalio;

using Android.Widget;

namespace FitnessBandAndroid
{
	public class AdvancedSettingsAdapter : BaseSettingsAdapter
	{
		public AdvancedSettingsAdapter(global::Android.Content.Context context, BaseAdvancedSettingsListProvider provider) : base(context, provider)
		{

		}

		/// <summary>
		/// Returns the base provider cast to the advanced type, so it is null if the base holds
		/// some other provider type.
		/// </summary>
		public BaseAdvancedSettingsListProvider Provider
		{
			get { return base.Provider as BaseAdvancedSettingsListProvider; }
		}

		/// <summary>
		/// Each switch property stays null until CacheSwitch assigns it while building that row.
		/// While it is null, the matching Toggle method changes nothing.
		/// </summary>
		public CustomSwitch MoveTimeSwitch { get; set; }
        public CustomSwitch VibrationSwitch { get; set; }
        public CustomSwitch DisplayMessagesOnDeviceSwitch { get; set; }
        public CustomSwitch DisplayCallsOnDeviceSwitch { get; set; }
        public CustomSwitch DisplayTextsOnDeviceSwitch { get; set; }
        public CustomSwitch PrivateProfileSwitch { get; set; }
        public CustomSwitch MustApproveFollowersSwitch { get; set; }
        public CustomSwitch PushSwitch { get; set; }
        public CustomSwitch AutoSwitch { get; set; }
		public CustomSwitch BikeStepSwitch { get; set; }
		public CustomSwitch AutoSleepSwitch { get; set; }
		public CustomSwitch EnableHeartRateSwitch { get; set; }
		public CustomSwitch EnableSleepingHeartRateSwitch { get; set; }

		public delegate void SettingNotFound ();
		public SettingNotFound OnSettingNotFound;
		/// <summary>
		/// Lets OnSettingNotFound fire at most once for each adapter. The flag is only cleared when
		/// a handler was actually called.
		/// </summary>
		bool _showSettingNotFound = true;

		/// <summary>
		/// Switch rows come first, then navigation rows, then standard rows. Each call inflates a
		/// new view and keeps its holder in Tag. For switch rows, the switch is stored before
		/// UpdateSwitchView runs, so its state as shown comes from the provider.
		/// </summary>
		public override Android.Views.View GetView(IndexPath path)
		{
			Android.Views.View view;

			if (Provider.IsSwitchCell(path.Section, path.Row))
			{
				view = GetSwitchView(path.Section, path.Row);
				var holder = (SwitchViewHolder)view.Tag;
				CacheSwitch(holder.Switch, path.Section, path.Row);
				UpdateSwitchView(holder, path.Section, path.Row);
				ApplySpecialFormattingToRow(holder, path.Section, path.Row);
			}
			else if (IsNavigationCell(path.Section, path.Row))
			{
				view = GetNavigationView(path.Section, path.Row);
			}
			else
			{
				view = GetStandardView(path.Section, path.Row);
				var holder = (StandardViewViewHolder)view.Tag;
				UpdateStandardView(holder, path.Section, path.Row);
				ApplySpecialFormattingToRow(holder, path.Section, path.Row);
			}

			return view;
		}

		/// <summary>
		/// Inflates the switch row layout and keeps its label and switch in a holder, so GetView
		/// can fill and store them.
		/// </summary>
		Android.Views.View GetSwitchView(int section, int row)
		{
			Android.Views.View v = Android.Views.View.Inflate(Context, Resource.Layout.cell_settings_dark, null);

			TextView txtLabel = v.FindViewById<TextView>(Resource.Id.txtLabel);
			CustomSwitch settingSwitch = v.FindViewById<CustomSwitch>(Resource.Id.switchSettings);

			v.Tag = new SwitchViewHolder()
			{
				Label = txtLabel,
				Switch = settingSwitch
			};

			return v;
		}

		/// <summary>
		/// Keys on the provider's section and row values, not the raw indexes. For example, section
		/// value 8 with row 2 stores DisplayMessagesOnDeviceSwitch. Section 128, and any section or
		/// row value not listed, stores nothing.
		/// </summary>
		protected virtual void CacheSwitch(CustomSwitch settingSwitch, int sectionIndex, int rowIndex)
		{
			var section = Provider.GetSectionAtIndex(sectionIndex);
			var row = Provider.GetRowAtIndex(sectionIndex, rowIndex);
			switch (section)
			{
				case 1:
					if (row == 1)
					{
						MoveTimeSwitch = settingSwitch;
					}
					break;
				case 2:
					switch (row)
					{
						case 1:
							PrivateProfileSwitch = settingSwitch;
							break;
						case 2:
							MustApproveFollowersSwitch = settingSwitch;
							break;
					}
					break;
				case 4:
					switch (row)
					{
						case 1:
							AutoSwitch = settingSwitch;
							break;
						case 2:
							PushSwitch = settingSwitch;
							break;
					}
					break;
				case 8:
					switch (row)
					{
						case 1:
							VibrationSwitch = settingSwitch;
							break;
						case 2:
							DisplayMessagesOnDeviceSwitch = settingSwitch;
							break;
					}
					break;

				case 16:
					if (row == 1)
					{
						DisplayCallsOnDeviceSwitch = settingSwitch;
						// Sets the switch from the saved preference here. GetView's following
						// UpdateSwitchView call then sets Checked again.
						DisplayCallsOnDeviceSwitch.Checked = UserPrefs.GetBool(PrefConsts.CALLS_ON_DEVICE);
					}

					break;
				case 32:
					if (row == 1)
					{
						BikeStepSwitch = settingSwitch;
					}
					break;
				case 64:
					if (row == 1)
					{
						AutoSleepSwitch = settingSwitch;
					}
					break;
				case 128:
					break;
				case 256:
					switch (row)
					{
						case 1:
							EnableHeartRateSwitch = settingSwitch;
							break;
						case 2:
							EnableSleepingHeartRateSwitch = settingSwitch;
							break;
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// If the provider throws AdvancedSettingsException for this row, the switch shows off, and
		/// the not-found callback may fire once.
		/// </summary>
		void UpdateSwitchView(SwitchViewHolder viewHolder, int section, int row)
		{
			viewHolder.Label.Text = Provider.GetTextForRow(section, row);
			try
			{
				viewHolder.Switch.Checked = Provider.IsSwitchOn(section, row);
			}
			catch (AdvancedSettingsException)
			{
				viewHolder.Switch.Checked = false;
				if (OnSettingNotFound != null && _showSettingNotFound)
				{
					OnSettingNotFound();
					_showSettingNotFound = false;
				}
			}

		}

		/// <summary>
		/// Only switch and standard rows reach this, because navigation rows skip formatting in
		/// GetView.
		/// </summary>
		protected virtual void ApplySpecialFormattingToRow(Java.Lang.Object viewHolder, int section, int row)
		{
			if (Provider.ShouldDisableRow(section, row))
			{
				ShowRowAsDisabled(viewHolder);
			}
		}

		/// <summary>
		/// Only greys the text. Any holder that is not a SwitchViewHolder is treated as a
		/// StandardViewViewHolder, which also greys its detail label.
		/// </summary>
		protected void ShowRowAsDisabled(Java.Lang.Object viewHolder)
		{
			if (viewHolder is SwitchViewHolder)
			{
				(viewHolder as SwitchViewHolder).Label.SetTextColor(CrossColor.NamedCECECE);
			}
			else
			{
				(viewHolder as StandardViewViewHolder).Label.SetTextColor(CrossColor.NamedCECECE);
				(viewHolder as StandardViewViewHolder).Detail.SetTextColor(CrossColor.NamedCECECE);
			}
		}

		/// <summary>
		/// Navigation rows keep no holder. The label is filled directly, and only if the layout
		/// inflated.
		/// </summary>
		Android.Views.View GetNavigationView(int section, int row)
		{
			Android.Views.View v = Android.Views.View.Inflate(Context, Resource.Layout.cell_navigation, null);

			if (v != null)
			{
				TextView txtLabel = v.FindViewById<TextView>(Resource.Id.txtLabel);
				txtLabel.Text = Provider.GetTextForRow(section, row);
				txtLabel.SetTextColor(Provider.GetTextColorForRow(section, row));
			}

			return v;
		}

		Android.Views.View GetStandardView(int section, int row)
		{
			Android.Views.View v = Android.Views.View.Inflate(Context, Resource.Layout.cell_standard, null);

			TextView txtLabel = v.FindViewById<TextView>(Resource.Id.txtLabel);
			TextView txtDetail = v.FindViewById<TextView>(Resource.Id.txtDetailLabel);
			var holder = new StandardViewViewHolder()
			{
				Label = txtLabel,
				Detail = txtDetail
			};
			v.Tag = holder;
			return v;
		}

		void UpdateStandardView(StandardViewViewHolder viewHolder, int section, int row)
		{
			viewHolder.Label.Text = Provider.GetTextForRow(section, row);
			viewHolder.Label.SetTextColor(Provider.GetTextColorForRow(section, row));
			viewHolder.Detail.Text = Provider.GetDetailTextForRow(section, row);
		}

		/// <summary>
		/// Flips only the switch on screen. The caller gets the new state through newSwitchVal,
		/// which is false if the switch was never stored.
		/// </summary>
		public void ToggleMoveTimeSwitch(out bool newSwitchVal)
		{
			if (MoveTimeSwitch != null)
			{
				MoveTimeSwitch.Checked = !MoveTimeSwitch.Checked;
				newSwitchVal = MoveTimeSwitch.Checked;
			}
			else
			{
				newSwitchVal = false;
			}
		}

        public void ToggleVibrationSwitch(out bool newSwitchVal)
        {
            if (VibrationSwitch != null)
            {
                VibrationSwitch.Checked = !VibrationSwitch.Checked;
                newSwitchVal = VibrationSwitch.Checked;
            }
            else
            {
                newSwitchVal = false;
            }
        }

        public void ToggleDisplayMessagesOnDevice(out bool newSwitchVal)
        {
            if (DisplayMessagesOnDeviceSwitch != null)
            {
                DisplayMessagesOnDeviceSwitch.Checked = !DisplayMessagesOnDeviceSwitch.Checked;
                newSwitchVal = DisplayMessagesOnDeviceSwitch.Checked;
            }
            else
            {
                newSwitchVal = false;
            }
        }

        public void ToggleDisplayCallsOnDevice(out bool newSwitchVal)
        {
            if (DisplayCallsOnDeviceSwitch != null)
            {
                DisplayCallsOnDeviceSwitch.Checked = !DisplayCallsOnDeviceSwitch.Checked;
                newSwitchVal = DisplayCallsOnDeviceSwitch.Checked;
            }
            else
            {
                newSwitchVal = false;
            }
        }

		/// <summary>
		/// Turning heart rate off also unchecks the sleeping heart rate switch on screen. Turning
		/// it on leaves that switch as it is.
		/// </summary>
		public void ToggleEnableHeartRate(out bool newSwitchVal)
		{
			if (EnableHeartRateSwitch != null)
			{
				EnableHeartRateSwitch.Checked = !EnableHeartRateSwitch.Checked;
				newSwitchVal = EnableHeartRateSwitch.Checked;
				if (!newSwitchVal && EnableSleepingHeartRateSwitch != null)
				{
					EnableSleepingHeartRateSwitch.Checked = false;
				}
			}
			else
			{
				newSwitchVal = false;
			}
		}

		/// <summary>
		/// Only toggles while the provider's setting says heart rate is enabled. Otherwise the
		/// switch is left alone and false is reported.
		/// </summary>
		public void ToggleEnableSleepingHeartRate(out bool newSwitchVal)
		{
			if (EnableSleepingHeartRateSwitch != null && Provider.Setting.HeartRateEnabled)
			{
				EnableSleepingHeartRateSwitch.Checked = !EnableSleepingHeartRateSwitch.Checked;
				newSwitchVal = EnableSleepingHeartRateSwitch.Checked;
			}
			else
			{
				newSwitchVal = false;
			}
		}

        public void ToggleDisplayTextsOnDevice(out bool newSwitchVal)
        {
            if (DisplayTextsOnDeviceSwitch != null)
            {
                DisplayTextsOnDeviceSwitch.Checked = !DisplayTextsOnDeviceSwitch.Checked;
                newSwitchVal = DisplayTextsOnDeviceSwitch.Checked;
            }
            else
            {
                newSwitchVal = false;
            }
        }

        /// <summary>
        /// Writes the opposite of the shown state to Provider.User first, then shows the switch
        /// from that stored value.
        /// </summary>
        public void TogglePushSwitch()
        {
            if (PushSwitch != null)
            {
                Provider.User.IsPushNoteOn = !PushSwitch.Checked;
                PushSwitch.Checked = Provider.User.IsPushNoteOn;
            }
        }

		public void ToggleAutoSwitch()
		{
			if (AutoSwitch != null)
			{
				Provider.User.IsAutoWorkoutOn = !AutoSwitch.Checked;
				AutoSwitch.Checked = Provider.User.IsAutoWorkoutOn;
			}
		}

		/// <summary>
		/// Asks the provider for the opposite of the shown state. Only on success is the switch
		/// refreshed from Provider.User. It returns false, with the switch unchanged, when the call
		/// fails or the switch was never stored.
		/// </summary>
		public async Task<bool> TogglePrivateProfileSwitch()
		{
			bool bSuccess = false;
			if (PrivateProfileSwitch != null)
			{
				bSuccess = await Provider.SetPrivateProfile(!PrivateProfileSwitch.Checked);
				if (bSuccess)
				{
					PrivateProfileSwitch.Checked = Provider.User.PrivateProfile;
				}
			}
			return bSuccess;
		}

		public async Task<bool> ToggleMustApproveFollowersSwitch()
		{
			bool bSuccess = false;
			if (MustApproveFollowersSwitch != null)
			{
				bSuccess = await Provider.SetMustApproveFollowers(!MustApproveFollowersSwitch.Checked);
				if (bSuccess)
				{
					MustApproveFollowersSwitch.Checked = Provider.User.ApproveFollowers;
				}
			}
			return bSuccess;
		}

		public async Task<bool> ToggleBikeStepSwitch()
		{
			bool bSuccess = false;
			if (BikeStepSwitch != null)
			{
				bSuccess = await Provider.SetCalcStepsWhileBiking(!BikeStepSwitch.Checked);
				if (bSuccess)
				{
					BikeStepSwitch.Checked = Provider.User.calculateStepsForCycle;
				}
			}
			return bSuccess;
		}

		public void ToggleAutoSleepSwitch(out bool newSwitchValue)
		{
			if (AutoSleepSwitch != null)
			{
				AutoSleepSwitch.Checked = !AutoSleepSwitch.Checked;
				newSwitchValue = AutoSleepSwitch.Checked;
			}
			else
			{
				newSwitchValue = false;
			}
		}

		/// <summary>
		/// Only acts when the switch is stored and on. It then turns off both the switch and the
		/// user's push flag.
		/// </summary>
		public void PushSwitchOff()
		{
			if (PushSwitch != null && PushSwitch.Checked)
			{
				PushSwitch.Checked = false;
				Provider.User.IsPushNoteOn = false;
			}
		}

		bool IsNavigationCell(int section, int row)
		{
			return Provider.RowNeedsDisclosureArrow(section, row);
		}

		/// <summary>
		/// Derives from Java.Lang.Object because View.Tag only holds Java objects.
		/// </summary>
		protected class SwitchViewHolder : Java.Lang.Object
		{
			public TextView Label { get; set; }

			public CustomSwitch Switch { get; set; }
		}

		protected class StandardViewViewHolder : Java.Lang.Object
		{
			public TextView Label { get; set; }

			public TextView Detail { get; set; }
		}
	}
}
