/*
 * Scans for Bluetooth LE devices, lists them, and after the user picks one, connects over GATT and
 * shows heart-rate readings in a status label. StartBluetoothScan begins a scan that stops itself
 * after SCAN_LENGTH. Each result from OnLeScan is appended to the device list, and the list view
 * is rebuilt. Tapping a device stops the scan and connects with MyBluetoothGattCallback. Once
 * connected, the callback starts service discovery, turns on notifications for every
 * characteristic of one service, and reports each changed value back through UpdateStatus. OnPause
 * disconnects and releases the connection.
 */
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Java.Util;
using Android.Bluetooth;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using bellalio;

namespace FitnessBandAndroid
{
    /// <summary>
    /// Receives GATT events for the chosen device. These callbacks do not run on the UI thread, so
    /// all screen changes go through UpdateStatus, which posts to it.
    /// </summary>
    public class MyBluetoothGattCallback : BluetoothGattCallback
    {
        private Context context;
        private BluetoothScreen screen;
        private Queue<BluetoothGattDescriptor> pendingDescriptors = new Queue<BluetoothGattDescriptor>();

        public MyBluetoothGattCallback(Context context, BluetoothScreen screen)
        {
            this.context = context;
            this.screen = screen;
        }

        public override void OnConnectionStateChange (BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            // ProfileState of Connected (2),
            // ProfileState of Disconnected (0),

            BluetoothManager mgr = (BluetoothManager) context.GetSystemService("bluetooth");
            ProfileState state = mgr.GetConnectionState(gatt.Device, ProfileType.GattServer);

            Logger.L("Bluetooth","OnConnectionStateChange");

            if(state == ProfileState.Connected) {
                Logger.L("Bluetooth","Connected to " + gatt.Device.Name);
                screen.UpdateStatus("Connected to " + gatt.Device.Name);
                gatt.DiscoverServices();
            } else if(state == ProfileState.Disconnected) {
                Logger.L("Bluetooth","Disconnected from " + gatt.Device.Name);
                screen.UpdateStatus("Disconnected from " + gatt.Device.Name);
            }

        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status) 
        {
            if (status == GattStatus.Success)
            {
                Logger.L("Bluetooth","Service discovered");

                // Looks up one service by its fixed UUID; if the device lacks it, nothing is
                // subscribed and no readings arrive.
                var service = gatt.GetService(Java.Util.UUID.FromString("0000180d-0000-1000-8000-00805f9b34fb"));

                if (service != null) {
                    foreach(BluetoothGattCharacteristic c in service.Characteristics) {
                        // Each characteristic is enabled locally, and each of its descriptors is
                        // written with the enable-notification value so that the device starts
                        // sending changes. The writes are sent one at a time, each after the
                        // result of the previous one arrives in OnDescriptorWrite.
                        gatt.SetCharacteristicNotification(c,true);
                        foreach(BluetoothGattDescriptor d in c.Descriptors) {
                            d.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray());
                            pendingDescriptors.Enqueue(d);
                        }
                    }
                    WriteNextDescriptor(gatt);
                }

            } else {
                Logger.L("Bluetooth","Failed to find services");
            }
        }

        public override void OnCharacteristicRead (BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            if (status == GattStatus.Success)
            {
                Logger.L("Bluetooth","OnCharacteristicRead Success");
            }
            else
            {
                Logger.L("Bluetooth","OnCharacteristicRead Failure");
            }
        }

        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) 
        {
            base.OnDescriptorWrite(gatt,descriptor,status);
            if(status == GattStatus.Success) {
                Logger.L("Bluetooth","Wrote GATT Descriptor successfully");
            } else {
                Logger.L("Bluetooth","Error writing GATT Descriptor: " + status);
            }
            WriteNextDescriptor(gatt);
        }

        private void WriteNextDescriptor(BluetoothGatt gatt)
        {
            if (pendingDescriptors.Count > 0) {
                gatt.WriteDescriptor(pendingDescriptors.Dequeue());
            }
        }

        public override void OnCharacteristicChanged (BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            GattProperty mProps = characteristic.Properties;
            var heartRateType = GattFormat.Uint8;
            var format = (Android.Bluetooth.GattFormat) heartRateType;
            // Skips the first byte and reads one unsigned 8-bit value at offset 1, so readings
            // range from 0 to 255. For the bytes 0x16 0x48 the status shows "Heart Rate = 72".
            int heartRate = (int) characteristic.GetIntValue(format, 1);
            Logger.L("Bluetooth","Heart Rate = " + heartRate);
            screen.UpdateStatus("Heart Rate = " + heartRate);
        } 




    }

    [Activity (Label = "BluetoothScreen")]			
    public class BluetoothScreen : Activity, BluetoothAdapter.ILeScanCallback
    {
        /// <summary>
        /// Scan duration in milliseconds: 10 seconds.
        /// </summary>
        private static long SCAN_LENGTH = 10000;

        private Handler handler = new Handler();

        /// <summary>
        /// Guards start and stop, so repeated presses and the delayed stop after a manual one do
        /// nothing extra.
        /// </summary>
        private bool isScanning;

        /// <summary>
        /// Devices in discovery order. A device reported more than once is appended again and can
        /// appear several times.
        /// </summary>
        public List<BluetoothDevice> devices = new List<BluetoothDevice>();

        private MyBluetoothGattCallback gattCallback;
        private BluetoothAdapter bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
        private BluetoothGatt bluetoothGatt;

        private ListView lstDevices;
        private TextView lblHeartRate;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView (Resource.Layout.bluetooth);

            // Lack of BLE support only produces a warning; setup continues either way.
            if (!PackageManager.HasSystemFeature("android.hardware.bluetooth_le")) {
                Toast.MakeText(this, "This device does not support BLE, but you can try it anyways.", ToastLength.Short).Show();
            }
                
            BluetoothManager bluetoothManager = (BluetoothManager) GetSystemService(BluetoothService);
            bluetoothAdapter = bluetoothManager.Adapter;

            gattCallback = new MyBluetoothGattCallback(this, this);

            if (bluetoothAdapter == null || !bluetoothAdapter.IsEnabled)
            {
                Toast.MakeText(this, "Bluetooth is not enabled",ToastLength.Short).Show();
            }

            lblHeartRate = FindViewById<TextView>(Resource.Id.bluetoothLblHeartRate);

            Button btnStart = FindViewById<Button>(Resource.Id.bluetoothBtnStart);
            btnStart.Click += (sender,e) => { StartBluetoothScan(); };

            Button btnStop = FindViewById<Button>(Resource.Id.bluetoothBtnStop);
            btnStop.Click += (sender,e) => { StopBluetoothScan(); };

            lstDevices = FindViewById<ListView>(Resource.Id.bluetoothLstResults);
            // The adapter shows each device by its ToString text and holds a copy of the list, so
            // it is replaced whenever a device is added.
            lstDevices.Adapter = new ArrayAdapter<BluetoothDevice>(this,Android.Resource.Layout.SimpleListItem1,devices.ToArray());
            lstDevices.ItemClick += (sender,e) => {

                StopBluetoothScan();

                BluetoothDevice device = (BluetoothDevice)lstDevices.Adapter.GetItem(e.Position);
                // autoConnect is true, so the system connects when the device becomes available;
                // events go to gattCallback.
                bluetoothGatt = device.ConnectGatt(this,true, gattCallback);

                lblHeartRate.Text = "Connecting";
            };
        }

        protected override void OnPause ()
        {
            DisconnectBluetooth();
            base.OnPause ();
        }

        void DisconnectBluetooth()
        {
            if (bluetoothGatt != null)
            {
                Logger.L("Bluetooth","Disconnecting");
                bluetoothGatt.Disconnect();
                // Close releases the GATT client after Disconnect. The field is cleared, so a
                // second call does nothing.
                bluetoothGatt.Close();
                bluetoothGatt = null;

                lblHeartRate.Text = "Disconnecting";
            }
        }


        public void AddBluetoothDevice(BluetoothDevice device)
        {
            devices.Add(device);
            RunOnUiThread( () =>
           {
               lstDevices.Adapter = new ArrayAdapter<BluetoothDevice>(this,Android.Resource.Layout.SimpleListItem1,devices.ToArray());
           });
        }

        void StartBluetoothScan()
        {
            if (!isScanning && bluetoothAdapter != null)
            {
                isScanning = true;
                Toast.MakeText(this, "Start Scanning",ToastLength.Short).Show();
                Logger.L("Bluetooth","Start Scanning");

                lblHeartRate.Text = "Scanning";

                // Schedules the automatic stop SCAN_LENGTH after the scan starts.
                handler.RemoveCallbacksAndMessages(null);
                handler.PostDelayed(() => StopBluetoothScan(),SCAN_LENGTH);
                bluetoothAdapter.StartLeScan(this);
            }
        }

        void StopBluetoothScan()
        {
            if (isScanning)
            {
                isScanning = false;
                Toast.MakeText(this, "Stopped Scanning",ToastLength.Short).Show();
                Logger.L("Bluetooth","Stopped Scanning");

                lblHeartRate.Text = "Stopped";

                bluetoothAdapter.StopLeScan(this);
            }
        }

        #region ILeScanCallback
        public void OnLeScan (BluetoothDevice device, int rssi, byte[] scanRecord)
        {
            Logger.L("Bluetooth","BluetoothDevice found: " + device.Name);
            AddBluetoothDevice(device);
        }
        #endregion

        /// <summary>
        /// Can be called from any thread, because the label change is posted to the UI thread.
        /// </summary>
        public void UpdateStatus(string status)
        {
            RunOnUiThread( () =>
            {
                lblHeartRate.Text = status;
            });


        }





    
    }
}
