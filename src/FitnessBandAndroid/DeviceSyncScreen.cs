/*
 * Lists the Bluetooth LE devices a scan finds and connects to the one the user taps. Scanning and
 * listener setup start in OnResume and are undone in OnPause. The business layer reports progress
 * through named messages: discovery messages rebuild the list, and success or failure messages
 * close the progress dialog. A successful connection pops this fragment off the back stack.
 */
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using bellalio;

namespace FitnessBandAndroid
{
	/// <summary>
	/// List of discovered BLE devices to connect to. Choosing a device from the listview connects it to the app.
	/// </summary>
	public class DeviceSyncScreen : FitnessBandFragment
	{
		Android.Widget.ListView list;

		Android.App.ProgressDialog pd;

		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			Android.Views.View view = inflater.Inflate (Resource.Layout.DeviceSyncScreen, null);
			if(view != null)
			{
				list = view.FindViewById<Android.Widget.ListView> (Resource.Id.devicelist);

				// The dialog cannot be cancelled by the user, so it stays up until a connected or
				// connect-failed message dismisses it.
				pd = new Android.App.ProgressDialog (Activity);
				pd.SetMessage (Vernacular.Catalog.GetString ("Connecting"));
				pd.SetCancelable (false);
			}

			return view;
		}

		public override void OnResume ()
		{
			base.OnResume ();
            BusinessLayer.FitnessBandConnection.StartScan(null);
			list.ItemClick += ItemSelected;

			MessageManager.AddListener(this, OnDeviceConnected, "BLE_DEVICE_CONNECTED");
			MessageManager.AddListener(this, OnDeviceDiscovered, "BLE_DEVICE_DISCOVERED");
			MessageManager.AddListener(this, OnDeviceConnectFailed, "BLE_DEVICE_CONNECT_FAILED");

		}


		/// <summary>
		/// Mirrors OnResume, so the click handler and message listeners are not registered twice
		/// when the fragment resumes again.
		/// </summary>
		public override void OnPause ()
		{
			base.OnPause ();
			list.ItemClick -= ItemSelected;
			MessageManager.RemoveListener (this, "BLE_DEVICE_CONNECTED");
			MessageManager.RemoveListener (this, "BLE_DEVICE_DISCOVERED");
			MessageManager.RemoveListener (this, "BLE_DEVICE_CONNECT_FAILED");
		}

		void ItemSelected (object sender, AdapterView.ItemClickEventArgs e)
		{
			// The clicked position is used as the device index, which matches because the adapter
			// is built from DiscoveredDevices in the same order.
			BusinessLayer.FitnessBandConnection.ConnectDevice (e.Position);
			if (Activity != null && !Activity.IsFinishing)
				pd.Show ();
		}

		void OnDeviceDiscovered(object obj)
		{
			// Each discovery message rebuilds the whole list from every device found so far
			// instead of appending one entry.
			List<string> items = BusinessLayer.FitnessBandConnection.DiscoveredDevices ().Select (d=>d.ToString()).ToList ();
				
			var adapter = new ArrayAdapter<string> (Activity, Android.Resource.Layout.SimpleListItem1, items);
			// The adapter is assigned through RunOnUiThread so the list view is only changed on
			// the UI thread.
			Activity.RunOnUiThread (() => list.Adapter = adapter);
		}
		void OnDeviceConnected(object obj)
		{
			Toaster (Vernacular.Catalog.GetString("Connected"));

			Activity.RunOnUiThread (() =>
			{
				pd.Dismiss();
				FragmentManager.PopBackStack();
			});
		}

		void OnDeviceConnectFailed(object obj)
		{
			// A failure only closes the dialog, and the list stays in place so another device can
			// be chosen.
			Activity.RunOnUiThread (() => pd.Dismiss());
		}


	}
}
