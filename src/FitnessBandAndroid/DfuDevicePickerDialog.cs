/*
 * Shows a dialog that lists Bluetooth LE devices by name and pair key. Tapping a row connects the
 * firmware updater to that device and closes the dialog, and the cancel button runs the caller's
 * onDismiss action. IsDismissed becomes true on cancel, dismiss or detach. The row tap handler is
 * attached only while the dialog is resumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Vernacular;

using FitnessBandCore;
using Android.Util;
using Android.Graphics;
using BleConnectionManager;

namespace FitnessBandAndroid
{
	class DfuDevicePickerDialog : DialogFragment
	{
		public bool IsDismissed { get; set; }


		ListView list;
		FirmwareUpdater firmwareUpdater;
		List<BleDevice> devices;
		Action onDismiss; 

		/// <summary>
		/// Leaves the updater, the device list and onDismiss null; with a null list, OnViewCreated
		/// dismisses the dialog at once.
		/// </summary>
		public DfuDevicePickerDialog()
		{
		}

		public DfuDevicePickerDialog(FirmwareUpdater firmwareUpdater, List<BleDevice> devices, Action onDismiss)
		{
			IsDismissed = false;
			this.firmwareUpdater = firmwareUpdater;
			this.devices = devices;
			this.onDismiss = onDismiss; 
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.fragment_device_picker_dfu, null);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			Dialog.SetTitle(Catalog.GetString("Select A Device"));

			list = view.FindViewById<ListView>(Resource.Id.listView);

			if (devices == null)
			{
				Dismiss();
				return;
			}

			// Rows are built from the devices list in its own order, so a row's position indexes
			// straight back into that list.
			var deviceNames = devices.Select(d => String.Format("Device:{0}, PairKey:{1}",d.Name, d.pairKey)).ToList();
			var adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, deviceNames);

			Activity.RunOnUiThread(() =>
			{
				list.Adapter = adapter;
			});

			var cancel = view.FindViewById<Button>(Resource.Id.btnCancelOta);
			cancel.Click += (sender, e) =>
			{
				onDismiss();
			};
		}


		public override void OnResume()
		{
			base.OnResume();

			// Subscribing here and unsubscribing in OnPause keeps exactly one handler attached
			// across pause and resume cycles, so one tap cannot connect twice.
			list.ItemClick += ItemSelected;
		}

		public override void OnPause()
		{
			base.OnPause();
			list.ItemClick -= ItemSelected;
		}

		void ItemSelected(object sender, ListView.ItemClickEventArgs e)
		{
			var itemPosition = e.Position;

			// Position 2, for example, is the third device passed to the constructor.
			var device = this.devices[itemPosition];
			firmwareUpdater.Connect(device);
			Dismiss();
		}

		/// <summary>
		/// A back press or an outside tap runs onDismiss like the cancel button, but only when one
		/// was given.
		/// </summary>
		public override void OnCancel(IDialogInterface dialog)
		{
			base.OnCancel(dialog);
			IsDismissed = true;
			if (onDismiss != null)
			{
				onDismiss();
			}
		}

		public override void OnDismiss(IDialogInterface dialog)
		{
			base.OnDismiss(dialog);
			IsDismissed = true;
		}

		public override void OnDetach()
		{
			base.OnDetach();
			IsDismissed = true;
		}
	}

}
