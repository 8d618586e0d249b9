/*
 * Shows the BLE devices found by a scan in a list and lets the user pick one to connect to.
 * OnResume subscribes to MessageManager messages for discovery, connection, connect failure and
 * abort, and OnPause unsubscribes them. Each discovery rebuilds the list from the connection's
 * discovered devices. A picked row either goes to the DFU or PDU handler for special-mode devices,
 * or starts a connection and shows a progress dialog until a connected or failed message closes
 * the dialog.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using System;
using System.Linq;
using Android.Util;
using System.Collections.Generic;
using bellalio;
using BleConnectionManager;

namespace FitnessBandAndroid
{
  internal class DevicePickerDialog : DialogFragment
  {
    /// <summary>
    /// Static, so every instance shares one lock, and each constructor call replaces it.
    /// </summary>
    private static object discoveredDeviceLock;

    private ListView list;
    private ProgressDialog pd;
    private BusinessLayer BusinessLayer;
    private Action OnDismissPressed;
    public bool isDismissed;
    private bool tryingToConnect;
    /// <summary>
    /// Generation counter that lets a discovery callback skip a list rebuild once a newer callback
    /// has arrived.
    /// </summary>
    private int discoveredDeviceCount;

    /// <summary>
    /// Leaves BusinessLayer null, so OnResume dismisses the dialog at once.
    /// </summary>
    public DevicePickerDialog()
    {
    }

    public DevicePickerDialog(BusinessLayer bl, Action onDismissPressed)
    {
      BusinessLayer = bl;
      OnDismissPressed = onDismissPressed;
      this.isDismissed = false;
      DevicePickerDialog.discoveredDeviceLock = new object();
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      View view = inflater.Inflate(Resource.Layout.DevicePicker, null);
      return view;
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
      base.OnViewCreated(view, savedInstanceState);
      Dialog.SetTitle(Vernacular.Catalog.GetString("Select A Device"));
      list = view.FindViewById<ListView>(Resource.Id.device_list);
      Button cancel = view.FindViewById<Button>(Resource.Id.cancel);
      cancel.Click += (sender, e) => { AbortDevicePicker(); };

      //Create ProgressDialog.
      pd = new ProgressDialog(Activity);
      pd.SetMessage(Vernacular.Catalog.GetString("Connecting"));
      // Not cancelable, so the user cannot close it; OnDeviceConnected or OnDeviceConnectionFailed
      // has to.
      pd.SetCancelable(false);
    }

    public override void OnResume()
    {
      base.OnResume();

      if (BusinessLayer == null)
      {
        Dismiss();
        return;
      }

      list.ItemClick += ItemSelected;

      MessageManager.AddListener(this, OnDeviceConnected, "BLE_DEVICE_CONNECTED");
      MessageManager.AddListener(this, OnDeviceDiscovered, "BLE_DEVICE_DISCOVERED");
      MessageManager.AddListener(this, OnDeviceConnectionFailed, "BLE_DEVICE_CONNECT_FAILED");
      MessageManager.AddListener(this, OnDeviceConnectionFailed, "BLE_DEVICE_CONNECTION_ABORTED");
      // Called with null to fill the list with devices found before the listeners were added; null
      // skips both special-mode checks.
      OnDeviceDiscovered(null);
    }

    public override void OnPause()
    {
      base.OnPause();

      list.ItemClick -= ItemSelected;

      MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTED");
      MessageManager.RemoveListener(this, "BLE_DEVICE_DISCOVERED");
      MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECT_FAILED");
      MessageManager.RemoveListener(this, "BLE_DEVICE_CONNECTION_ABORTED");
    }


    private void ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
    {
      try
      {
        var discoveredDevices = BusinessLayer.FitnessBandConnection.DiscoveredDevices();
        // Rows are built from the non-null devices in order, so the position indexes that filtered
        // sequence; IndexOf then maps back to the full list, e.g. [A, null, B] with row 1 gives B
        // at index 2.
        var selectedDevice = discoveredDevices.Where(d => d != null).ElementAt(e.Position);
        // A device named with UD in any case and with Axis hardware goes to the DFU handler
        // instead of a normal connection.
        if (selectedDevice.Name.ToUpper().Contains("UD") && selectedDevice.HardwareData != null && selectedDevice.HardwareData.IsAxis())
        {
          BusinessLayer.FitnessBandConnection.HandleAxisInDfuMode();
          if (OnDismissPressed != null)
          {
            OnDismissPressed();
          }
          return;
        }
        if (selectedDevice.Name.ToUpper().Contains("PDU") && selectedDevice.HardwareData != null && selectedDevice.HardwareData.IsAxis())
        {
          BusinessLayer.FitnessBandConnection.HandleAxisInPduMode();
          if (OnDismissPressed != null)
          {
            OnDismissPressed();
          }
          return;
        }
        // Set before connecting so the failure handler reacts only to attempts made from this
        // dialog.
        tryingToConnect = true;
        BusinessLayer.FitnessBandConnection.ConnectDevice(discoveredDevices.ToList().IndexOf(selectedDevice));
        BusinessLayer.SendDeviceIdToWeb(selectedDevice.Identifier);
      }
      catch (ArgumentOutOfRangeException)
      {
        // Ends without showing progress when the position no longer matches the device list.
        return;
      }
      catch (ArgumentException)
      {
        return;
      }
      if (Activity != null && !Activity.IsFinishing)
      {
        pd.Show();
      }
    }

    private void OnDeviceDiscovered(object obj)
    {
      // The count is taken before the lock. If calls A and B get 1 and 2 and A enters the lock
      // second, 1 < 2 makes A return, and only B's rebuild runs.
      int currentCount = ++discoveredDeviceCount;

      lock (DevicePickerDialog.discoveredDeviceLock)
      {
        var bledata = obj as BleDevice;
        // Unlike ItemSelected, the name check here is case-sensitive, and the device must also
        // carry the stored pair key.
        if (bledata != null && bledata.Name.Contains("UD") && bledata.HardwareData != null && bledata.HardwareData.IsAxis() 
          && bledata.pairKey == CrossPrefs.getString(PrefConsts.PAIR_KEY))
        {
          SyncingLayer.Instance.FitnessBandConnection.StopScan();
          SyncingLayer.Instance.FitnessBandConnection.HandleAxisInDfuMode();
          // The extra increment makes any call that is still waiting for the lock skip its
          // rebuild.
          discoveredDeviceCount++;
          return;
        }
        if (bledata != null && bledata.Name.Contains("PDU") && bledata.HardwareData != null && bledata.HardwareData.IsAxis() 
          && bledata.pairKey == CrossPrefs.getString(PrefConsts.PAIR_KEY))
        {
          SyncingLayer.Instance.FitnessBandConnection.StopScan();
          SyncingLayer.Instance.FitnessBandConnection.HandleAxisInPduMode();
          discoveredDeviceCount++;
          return;
        }

        if (currentCount < discoveredDeviceCount) return;

        var devices = BusinessLayer.FitnessBandConnection.DiscoveredDevices();
        List<string> devlist = (from d in devices
                                where d != null
                                select d.ToString()).ToList();
        var adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, devlist);
        // The adapter is built on the calling thread, but the ListView is only changed on the UI
        // thread.
        Activity.RunOnUiThread(() => { 
          list.Adapter = adapter;
        });
      }
    }

    private void OnDeviceConnected(object obj)
    {
      if (Activity != null && !Activity.IsFinishing)
      {
        Activity.RunOnUiThread(() =>
        {
          pd.Dismiss();
          this.Dismiss();
        });
      }
    }

    private void OnDeviceConnectionFailed(object obj)
    {
      // The abort sent by AbortDevicePicker also arrives here, but acts only while a connection
      // attempt is pending.
      if (tryingToConnect)
      {
        Activity.RunOnUiThread(() =>
        {
          tryingToConnect = false;
          pd.Hide();
          this.Dismiss();
        });
      }
    }

    public override void OnCancel(IDialogInterface dialog)
    {
      base.OnCancel(dialog);
      AbortDevicePicker();
      this.isDismissed = true;
    }

    private void AbortDevicePicker()
    {
      // Broadcast, so other listeners get it too, and so does this dialog's own failure handler if
      // it is still registered.
      MessageManager.SendMessage("BLE_DEVICE_CONNECTION_ABORTED");
      if (OnDismissPressed != null)
      {
        OnDismissPressed();
      }
    }

    public override void OnDismiss(IDialogInterface dialog)
    {
      base.OnDismiss(dialog);
      // Public flag that callers can read to tell the dialog has been dismissed, cancelled or
      // detached.
      this.isDismissed = true;
    }

    public override void OnDetach()
    {
      base.OnDetach();
      this.isDismissed = true;
    }
  }
}
