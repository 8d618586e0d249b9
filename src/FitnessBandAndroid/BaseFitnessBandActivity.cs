// The app's base activity: a FragmentActivity with an action bar that shows one screen at a time
// in its main content and titles it, and that, while in front, answers the app-wide messages:
// sign-out and an unauthorized request (BaseActivityExtensions), a sync tried with Bluetooth off,
// a band found by a scan while none is saved (DevicePickerDialog lists them to pick one), and a
// newer firmware for the band (FirmwareUpdateDialog shows the update it starts). It puts the
// band's failures and warnings before the user as MessagesDialog's dialogs (a failed sync, a
// failed connection to the saved band, a low battery) and opens the hard-reset help when asked.
using System;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using bellalio;
using FitnessBandCore;

namespace FitnessBandAndroid
{
	public class BaseFitnessBandActivity : FragmentActivity, IBaseActivity, BatteryLevelListener
	{
		/// <summary>False while a screen must not be left with the back button (MainActivity then closes the app).</summary>
		public static bool ShouldBackButtonBeAllowed = true;

		/// <summary>Whether the screen shown after SetupUser should start a band sync.</summary>
		public bool ShouldStartSync { get; set; }

		DevicePickerDialog devicePicker;

		public BusinessLayer BusinessLayer
		{
			get { return BusinessLayer.Instance; }
		}

		protected override void OnResume()
		{
			base.OnResume();
			MessageManager.AddListener(this, msg => this.LogoutCleanupGoToPrelogin(this, msg), SyncMessageManagerConsts.LOGOUT_CLEANUP_PRELOGIN);
			MessageManager.AddListener(this, msg => this.HandleUnauthorizedRequest(this, msg), BaseRestRequest.UnauthorizedRequest);
			MessageManager.AddListener(this, msg => RunOnUiThread(ShowDevicePicker), SyncMessageManagerConsts.BLE_DEVICE_DISCOVERED);
			MessageManager.AddListener(this, msg => RunOnUiThread(() => ShowFirmwareUpdate((FirmwareUpdater)msg)), SyncMessageManagerConsts.FIRMWARE_UPDATE_AVAILABLE);
			var messages = new MessagesDialog(this, BusinessLayer);
			MessageManager.AddListener(this, msg => messages.MsgDeviceSyncFailedShow(FitnessBandApp.GetInstance().lastEnterForeground, msg), SyncMessageManagerConsts.SYNC_FAILED);
			MessageManager.AddListener(this, msg => messages.MsgDialogBleDeviceConnectionFailedShow(FitnessBandApp.GetInstance().lastEnterForeground, msg), SyncMessageManagerConsts.BLE_DEVICE_CONNECT_FAILED);
			MessageManager.AddListener(this, msg => {
				if (TrackMessageManagerConsts.HARD_RESET_SCREEN.Equals(msg))
					RunOnUiThread(() => HelpSettingsScreen.GoToHardResetHelp(SupportFragmentManager));
			}, TrackMessageManagerConsts.GO_TO_SCREEN);
			BusinessLayer.FitnessBandConnection.AddBatteryLevelListener(this);
		}

		void ShowFirmwareUpdate(FirmwareUpdater firmwareUpdater)
		{
			if (FirmwareUpdater.UpdatePopupShowing)
				return;
			FirmwareUpdater.UpdatePopupShowing = true;
			var dialog = new FirmwareUpdateDialog(firmwareUpdater) { Cancelable = false };
			dialog.Show(FragmentManager, "FirmwareUpdate");
			dialog.StartUpdate();
		}

		public void BatteryLevelChange(int newLevel)
		{
			new MessagesDialog(this, BusinessLayer).MsgBatteryLevelChangeShow(newLevel);
		}

		void ShowDevicePicker()
		{
			if (BusinessLayer.FitnessBandConnection.SavedDeviceIdentifier() != null || (devicePicker != null && !devicePicker.isDismissed))
				return;
			devicePicker = new DevicePickerDialog(BusinessLayer, null);
			devicePicker.Show(FragmentManager, "DevicePicker");
		}

		protected override void OnPause()
		{
			MessageManager.RemoveListener(this, SyncMessageManagerConsts.LOGOUT_CLEANUP_PRELOGIN);
			MessageManager.RemoveListener(this, BaseRestRequest.UnauthorizedRequest);
			MessageManager.RemoveListener(this, SyncMessageManagerConsts.BLE_DEVICE_DISCOVERED);
			MessageManager.RemoveListener(this, SyncMessageManagerConsts.FIRMWARE_UPDATE_AVAILABLE);
			MessageManager.RemoveListener(this, SyncMessageManagerConsts.SYNC_FAILED);
			MessageManager.RemoveListener(this, SyncMessageManagerConsts.BLE_DEVICE_CONNECT_FAILED);
			MessageManager.RemoveListener(this, TrackMessageManagerConsts.GO_TO_SCREEN);
			BusinessLayer.FitnessBandConnection.RemoveBatteryLevelListener(this);
			base.OnPause();
		}

		/// <summary>Shows the screen in the main content (a screen of that type already there is shown again).</summary>
		public virtual void SetMainFragment(Android.Support.V4.App.Fragment fragment, bool addToBackStack = true, bool clearBackStack = false)
		{
			if (clearBackStack)
				SupportFragmentManager.PopBackStack(null, (int)PopBackStackFlags.Inclusive);
			if (fragment == null)
				return;

			string name = fragment.GetType().Name;
			var transaction = SupportFragmentManager.BeginTransaction();
			if (addToBackStack)
				transaction.AddToBackStack(name);
			transaction.Replace(Resource.Id.mainContent, SupportFragmentManager.FindFragmentByTag(name) ?? fragment, name).CommitAllowingStateLoss();
		}

		/// <summary>The screen in the main content.</summary>
		public FitnessBandFragment GetActiveFragment()
		{
			return SupportFragmentManager.FindFragmentById(Resource.Id.mainContent) as FitnessBandFragment;
		}

		/// <summary>The action bar's title in the app's font; a tap on it runs onTitleTapped. No title: the bar's own.</summary>
		public void SetProximaTitle(string title, Action onTitleTapped = null)
		{
			if (title == null) {
				ActionBar.SetDisplayShowCustomEnabled(false);
				return;
			}
			var label = new ProximaTextView(this) { Text = title };
			if (onTitleTapped != null)
				label.Click += (sender, e) => onTitleTapped();
			ActionBar.CustomView = label;
			ActionBar.SetDisplayShowCustomEnabled(true);
		}

		/// <summary>Asks Google's push service for this app's registration id; MyIntentService receives the answer.</summary>
		public void RegisterForGcm()
		{
			var intent = new Intent("com.google.android.c2dm.intent.REGISTER");
			intent.PutExtra("sender", GcmSenderId);
			StartService(intent);
		}

		const string GcmSenderId = "YOUR_GCM_SENDER_ID";

		/// <summary>A sync was tried with Bluetooth off: MessagesDialog says so, once each time the app comes to the front.</summary>
		public void SyncAttemptedWithBluetoothOff(object syncing)
		{
			var app = FitnessBandApp.GetInstance();
			if (app != null && app.lastBleDisabledAlert > app.lastEnterForeground)
				return;
			if (app != null)
				app.lastBleDisabledAlert = DateTime.Now;
			new MessagesDialog(this, BusinessLayer).MsgBluetoothNotTurnedOn();
		}
	}
}
