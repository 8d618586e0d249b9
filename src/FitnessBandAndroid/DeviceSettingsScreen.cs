/*
 * Fragment that lists band settings through DeviceSettingsAdapter and reacts to row taps and
 * battery reports. OnResume registers it as a battery listener, asks the band for its level, and
 * rebuilds the provider and adapter so the list shows current state. OnPause unregisters the
 * battery listener and the connection message listeners. Row taps are mapped to section and row
 * and either forget the current device or open the delete data dialog.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using FitnessBandCore;
using bellalio;
using Vernacular;
using Android.Bluetooth;

namespace FitnessBandAndroid {
	public class DeviceSettingsScreen : FitnessBandFragment, BatteryLevelListener
	{
		DeviceSettingsListProvider Provider;
		DeviceSettingsAdapter Adapter;
		ListView lstSettings;

		public DeviceSettingsScreen()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.device_settings, null);

			if (view != null)
			{
				lstSettings = view.FindViewById<ListView>(Resource.Id.lstSettings);
				lstSettings.ItemClick += (sender, e) => {
					RowSelected(e.Position);
				};
			}
			return view;
		}

		public override void OnResume()
		{
			base.OnResume();
			BusinessLayer.FitnessBandConnection.AddBatteryLevelListener(this);
			BusinessLayer.FitnessBandConnection.GetBatteryLevelAgain();
			Provider = new DeviceSettingsListProvider(BusinessLayer);
			Adapter = new DeviceSettingsAdapter(Activity, Provider);
			lstSettings.Adapter = Adapter;

			Activity.SetProximaTitle(Catalog.GetString("DEVICE"));
		}

		public override void OnPause()
		{
			base.OnPause();

			BusinessLayer.FitnessBandConnection.RemoveBatteryLevelListener(this);
			// Clears any message listeners this screen may still hold, so no connection callback
			// reaches it while paused.
			MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTED");
			MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECT_FAILED");
			MessageManager.RemoveListener(this, "BLE_SCAN_TIMEOUT");
			MessageManager.RemoveListener(this, "BLE_DEVICE_DISCOVERED");
			MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTION_ABORTED");
		}

		public void RowSelected(int position)
		{
			// Positions include header and footer slots; a header tap gives row -1 and matches no
			// case.
			var indexpath = Adapter.ConvertPositionToIndexPath(position);
			switch(indexpath.Section){
			case 0:
				switch(indexpath.Row)
				{
				case 0:
					// Section 0, row 0 forgets the device; the callback drops the connection
					// message listeners once that finishes.
					DisconnectDevice(obj => {
						MessageManager.RemoveListener(this, "BLE_DEVICE_DISCONNECTED");
						MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTION_ABORTED");
						MessageManager.RemoveListener(this, "BLE_DEVICE_DISCOVERED");
						MessageManager.RemoveListener(this, "BLE_SCAN_TIMEOUT");
					});
					break;
				case 1:
					// Row 1 acts only when a saved BLE identifier exists; otherwise it alerts that
					// no device is connected.
					if(((FitnessBandCore.SyncingLayer.Instance.FitnessBandConnection) as FitnessBandService).GetSavedBleIdentifier()!=null)
					{
						DisconnectDevice(obj => {
							MessageManager.RemoveListener(this, "BLE_DEVICE_DISCONNECTED");
							MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTION_ABORTED");
							MessageManager.RemoveListener(this, "BLE_DEVICE_DISCOVERED");
							MessageManager.RemoveListener(this, "BLE_SCAN_TIMEOUT");
							Toaster(Catalog.GetString("Scan Ended."), false);

						});
					}
					else
					{
						Alert(Catalog.GetString("You are not connected to a device."),false);
					}
					break;
				}
			break;
			case 1:
				switch(indexpath.Row)
				{
				case 0:
					// Deleting device data needs an attached activity and a connected band.
					if (Activity != null)
					{
						if (BusinessLayer.IsFitnessBandConnected())
						{
							MessagesDialog messagesDialog = new MessagesDialog(Activity,BusinessLayer);
							messagesDialog.MsgDeleteDeviceDataShow();
						}
						else
						{
							Alert(Catalog.GetString("You are not connected to a device."), false);
						}

					}
					break;
				}
				break;
			}
		}

		/// <summary>
		/// When the band is not connected, ForgetCurrentDevice gets the callback directly. When
		/// connected, the callback is instead registered for BLE_DEVICE_DISCONNECTED, after
		/// removing any earlier registration so only one is held, and ForgetCurrentDevice gets
		/// null, so the callback runs when the disconnect message arrives.
		/// </summary>
		private void DisconnectDevice(Action<object> callback)
		{
			FitnessBandService ss = BusinessLayer.Instance.FitnessBandConnection as FitnessBandService;
			if (!ss.IsConnected())
			{
				BusinessLayer.FitnessBandConnection.ForgetCurrentDevice(callback);
				
			}
			else
			{
				MessageManager.RemoveListener(this, "BLE_DEVICE_DISCONNECTED");
				MessageManager.AddListener(this, callback, "BLE_DEVICE_DISCONNECTED");
				BusinessLayer.FitnessBandConnection.ForgetCurrentDevice(null);
			}
		}

		public void BatteryLevelChange(int newLevel)
		{
			// The battery level shows in the header of the device section; the band reports it off the UI thread.
			if (Activity != null)
			{
				Activity.RunOnUiThread(() => {
					if (Adapter != null)
						Adapter.NotifyDataSetChanged();
				});
			}
		}

		/// <summary>
		/// Stops the Bluetooth activation service through an intent naming its class and the
		/// application context.
		/// </summary>
		void StopService()
		{
			Intent serviceToStart = new Intent(Android.App.Application.Context, typeof(FitnessBandBluetoothActivationService));
			Android.App.Application.Context.StopService(serviceToStart);
		}
	}
}
