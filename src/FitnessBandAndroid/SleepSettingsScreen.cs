/*
 * Fragment for the band's sleep settings, backed by a SleepSettingsListProvider and an adapter
 * chosen by the connected device type stored in preferences. OnResume builds the provider and
 * list, and leaves the screen if no band is connected or there is no setting. Row taps toggle
 * switches or open time and wake window pickers, and each picked value marks the provider dirty.
 * OnPause writes the setting to the band only when it is dirty.
 */
using System;

using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.Content;
using FitnessBandCore;
using System.Diagnostics;
using bellalio;
using Java.Lang;
using Vernacular;

namespace FitnessBandAndroid {
	public class SleepSettingsScreen : FitnessBandFragment {
		
		SleepSettingsListProvider Provider;
		SleepSettingsAdapter Adapter;
		ListView lstSettings;

		public SleepSettingsScreen()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.sleep_settings, null);
			
			if (view != null)
			{
				
				lstSettings = view.FindViewById<ListView>(Resource.Id.lstSettings);
				lstSettings.ItemClick += (sender, e) => {
					RowSelected(e.Position);
				};
			}
			return view;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override void OnResume()
		{
			base.OnResume();
			
			Provider = new SleepSettingsListProvider(BusinessLayer);
			
			// For link, vue and axis devices manual sleep is turned off on the loaded setting
			// before the list is built.
			if (Provider.Setting != null && ("link".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)) || "vue".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE)) || "axis".Equals(CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE))))
			{
				Provider.Setting.IsManualSleep = false;
			}
			
			// The adapter is attached before the connection check, so the list has one even when
			// the screen then leaves.
			Adapter = CreateSleepSettingsAdapter(Activity, Provider);
			lstSettings.Adapter = Adapter;
			
			bool isDeviceConnected = BusinessLayer.IsFitnessBandConnected();
			bool isSettingNull = Provider.Setting == null;
			
			if (!isDeviceConnected || isSettingNull)
			{
				Toaster(FitnessBandService.ReplaceTextForProduct(Catalog.GetString("Device is not connected")), false);
				// Popping the back stack returns to the previous screen when there is nothing to
				// edit.
				FragmentManager.PopBackStack();
			}

			Activity.SetProximaTitle(Catalog.GetString("SLEEP"));
		}

		public override void OnPause()
		{
			base.OnPause();
			
			// Nothing is sent unless the provider reports dirty, and a null setting is never sent.
			if (Provider.Setting != null)
			{
				if (Provider.IsDirty) 
				{
					BusinessLayer.SetFitnessBandWatchSetting(Provider.Setting, false);
					GAUtil.LogEvent("SLEEP_SETTINGS_SET");
				}
			}
		}



		/// <summary>
		/// act gets ActSleepSettingsAdapter, vue, link and axis get FitProSleepSettingsAdapter, and
		/// any other value, null included, falls back to SleepSettingsAdapter. The Provider field
		/// is passed; OnResume assigns it just before calling, so it is the same object as
		/// provider.
		/// </summary>
		private SleepSettingsAdapter CreateSleepSettingsAdapter(Context context, SleepSettingsListProvider provider)
		{
			string monitorType = CrossPrefs.getString(PrefConsts.CONNECTED_DEVICE_TYPE);
			if ("act".Equals (monitorType)) 
			{
				return new ActSleepSettingsAdapter(context, Provider);
			}
			if ("vue".Equals(monitorType) || "link".Equals(monitorType) || "axis".Equals(monitorType))
			{
				return new FitProSleepSettingsAdapter(context, Provider);
			}
			
			return new SleepSettingsAdapter(context, Provider);
		}
		
		
		
		public void RowSelected(int position)
		{
			var indexpath = Adapter.ConvertPositionToIndexPath(position);

			// Only the row is checked, not the section; header slots map to row -1 and match no
			// case.
			switch(indexpath.Row){
			case 0:
				Adapter.ToggleAutoSleepSwitch();
				break;
			case 1:
				Adapter.ToggleAlarmSwitch();
				break;
			case 2:
				AddToBedTimePicker();
				break;
			case 3:
				AddToWakeUpTimePicker();
				break;
			case 4:
				AddWakeUpWindowPicker();
				break;
			}
		}

		private void AddToBedTimePicker()
		{
			int hourOfDay = Provider.Setting.ToBedHour;
			int minute = Provider.Setting.ToBedMinute;
			EventHandler<Android.App.TimePickerDialog.TimeSetEventArgs> timeListener = (sender, e) => ToBedTimePicked(e.HourOfDay, e.Minute);
			// The final false shows the picker in 12-hour mode; it opens at the setting's current
			// bed time.
			Android.App.TimePickerDialog timePickerDialog = new Android.App.TimePickerDialog(Activity, timeListener, hourOfDay, minute, false);
			
			if (Activity != null)
			{
				if (!Activity.IsFinishing)
				{
					timePickerDialog.Show();
				}
			}
		}
		
		private void ToBedTimePicked(int hour, int minute)
		{
			Logger.L("Settings", string.Format("{0}:{1}",hour,minute)); 
			// Marking dirty is what makes OnPause send the new time; NotifyDataSetChanged redraws
			// the row text.
			Provider.Dirty();
			Provider.Setting.ToBedHour = hour;
			Provider.Setting.ToBedMinute = minute;
			Adapter.NotifyDataSetChanged();
		}
		private void AddToWakeUpTimePicker()
		{
			int hourOfDay = Provider.Setting.WakeUpHour;
			int minute = Provider.Setting.WakeUpMinute;
			EventHandler<Android.App.TimePickerDialog.TimeSetEventArgs> timeListener = (sender, e) => WakeUpTimePicked(e.HourOfDay, e.Minute);
			Android.App.TimePickerDialog timePickerDialog = new Android.App.TimePickerDialog(Activity, timeListener, hourOfDay, minute, false);
			
			if (Activity != null)
			{
				if (!Activity.IsFinishing)
				{
					timePickerDialog.Show();
				}
			}
		}
		
		private void WakeUpTimePicked(int hour, int minute)
		{
			Logger.L("Settings", string.Format("{0}:{1}",hour,minute)); 
			Provider.Dirty();
			Provider.Setting.WakeUpHour = hour;
			Provider.Setting.WakeUpMinute = minute;
			Adapter.NotifyDataSetChanged();
		}

		
		private void WakeUpWindowPicked(int window){
			Provider.Dirty();
			Provider.Setting.WakeUpWindow = window;
			Adapter.NotifyDataSetChanged();
		}
		
		private void AddWakeUpWindowPicker()
		{
			// The wake window dialog opens at the current window and reports back through
			// WakeUpWindowPicked.
			WakeUpWindowPickerDialog dialog = new WakeUpWindowPickerDialog(new WakeUpWindowPickerProvider(){
				InitialWakeWindow = Provider.Setting.WakeUpWindow
			}, WakeUpWindowPicked);
			if (Activity != null)
			{
				if (!Activity.IsFinishing)
				{
					dialog.Show(FragmentManager, null); 
				}
			}
		}

	}
}
