/*
 * Manages one GATT connection to a scanned BleDevice and passes its events on to registered
 * callbacks. CreateConnection picks a subclass by device type. Connect posts ConnectGatt to the
 * main looper with a nested BluetoothGattCallback, which routes each GATT event back into this
 * object's virtual handlers. Connection callbacks hear connect, ready, disconnect and failure,
 * while receive listeners get bytes from both reads and notifications. Writes with response go out
 * one at a time: writeQueue, isWriting and a five-second timeout thread share one lock, and each
 * finished write or timeout sends the next queued entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Threading;

using Android.Bluetooth;
using Android.OS;

namespace BleConnectionManager
{
    public class BleConnection : IDisposable
    {
        /// <summary>
        /// Aliases for the two Android write types. SendBytesToDevice queues and times only the
        /// Default (with-response) kind; NoResponse writes go straight out.
        /// </summary>
        public const GattWriteType WriteWithResponse = GattWriteType.Default;
        public const GattWriteType WriteWithoutResponse = GattWriteType.NoResponse;

        /// <summary>
        /// Standard Bluetooth UUID strings in lower case, so they match Java UUID.ToString() output
        /// the way GetBatteryLevel compares them. The 2902 descriptor is the client characteristic
        /// configuration written to switch notifications on or off.
        /// </summary>
        public const String SRVC_BATTERY = "0000180f-0000-1000-8000-00805f9b34fb";
        public const String CHAR_BATTERY_LEVEL = "00002a19-0000-1000-8000-00805f9b34fb";
        public const String DESC_CHARACTERISTIC_CONFIGURATION = "00002902-0000-1000-8000-00805f9b34fb";

        /// <summary>
        /// True while a with-response write awaits its OnCharacteristicWrite or its timeout. It is
        /// read and written under the writeQueue lock, which also guards the queue of pending
        /// writes.
        /// </summary>
        public bool isWriting;
        public Queue<WriteBytes> writeQueue = new Queue<WriteBytes>();

        /// <summary>
        /// Set by OnDeviceConnected and cleared on disconnect; most public GATT operations check it
        /// for null first.
        /// </summary>
        protected BluetoothGatt btGatt;

        protected BleLogger Logger;
        public BleDevice device;
        protected List<DeviceConnectionCallback> deviceConnectionCallbacks;
        protected bool IsTurningOnNotifications { get; set;}
        private List<DeviceReadCallback> receiveListeners;

        /// <summary>
        /// Token source of the latest timeout thread. Replacing it does not stop an older thread,
        /// which is why StopWriteTimeout cancels the old one before a new one is made.
        /// </summary>
        private CancellationTokenSource writeTimeout;
        private bool isConnected;
        private bool isCanceled,
                     isDeviceReadyToCommunicate;

        /// <summary>
        /// Initialize is virtual and runs before any subclass constructor body, so an override must
        /// create both callback lists before the first callback is added here.
        /// </summary>
        protected BleConnection(BleDevice bleDevice, DeviceConnectionCallback callbacks, BleLogger logger)
        {
            this.device = bleDevice;
            this.Logger = logger;
            Initialize(); 
            deviceConnectionCallbacks.Add(callbacks);
        }

        /// <summary>
        /// Each with-response write gets its own watchdog thread, which captures its own token so a
        /// later reassignment of writeTimeout cannot affect it. If five seconds pass without
        /// cancellation, the thread acts like a write completion: it clears isWriting and sends the
        /// next queued entry.
        /// </summary>
        private void StartWriteTimeout()
        {
            StopWriteTimeout ();
            // .NET cannot abort a thread: a stopped timeout is cancelled instead.
            CancellationTokenSource cancel = writeTimeout = new CancellationTokenSource();
            new Thread(() =>
            {
                // WaitOne returns true as soon as the token is cancelled, meaning the write
                // completed or failed in time; false means 5000 ms elapsed.
                if (cancel.Token.WaitHandle.WaitOne(5*1000))
                {
                    return;
                }
                lock (writeQueue)
                {
                    isWriting = false;
                    if (writeQueue.Count > 0)
                    {
                        WriteBytes w = writeQueue.Dequeue();
                        
                        // This runs inside the lock. C# locks are re-entrant for the same thread,
                        // so taking the lock again in SendBytesToDevice does not deadlock.
                        SendBytesToDevice(w.bytes, w.characteristic, WriteWithResponse);
                    }
                }
            }).Start ();    
        }

        private void StopWriteTimeout()
        {
            if (writeTimeout != null)
                writeTimeout.Cancel ();
        }

        /// <summary>
        /// Only the connection callbacks are cleared; receive listeners and any open GATT link are
        /// left in place.
        /// </summary>
        public void Dispose()
        {
            if (deviceConnectionCallbacks == null)
            {
                return;
            }
            deviceConnectionCallbacks.Clear();
        }

        /// <summary>
        /// ConnectGatt is posted to the main looper, so this returns before the attempt begins.
        /// autoConnect is false, and results arrive later through the nested callback.
        /// </summary>
        protected virtual void ConnectDevice(BleDevice device)
        {
            new Handler(Android.App.Application.Context.MainLooper).Post(() =>
            {
                FitnessBandGattCallback callback = new FitnessBandGattCallback(Android.App.Application.Context, this);
                device.Device.ConnectGatt(Android.App.Application.Context, false, callback);
            });

        }

        /// <summary>
        /// This only starts the teardown. Close and the disconnected notifications happen when the
        /// state-change callback reports the link down.
        /// </summary>
        protected void DisconnectDevice(BleDevice device)
        {
            if (btGatt != null)
            {
                btGatt.Disconnect();
            }
        }

        /// <summary>
        /// A pending with-response write, holding the payload and its target characteristic in
        /// writeQueue until the current write finishes.
        /// </summary>
        public class WriteBytes
        {
            public byte[] bytes;
            public BluetoothGattCharacteristic characteristic;

            public WriteBytes(byte[] bytes, BluetoothGattCharacteristic c)
            {
                this.bytes = bytes;
                this.characteristic = c;
            }
        }

        /// <summary>
        /// isWriting is reset because a fresh link has no write in flight. Callbacks hear of the
        /// connection before service discovery starts, so btGatt.Services is not yet filled when
        /// they run.
        /// </summary>
        protected virtual void OnDeviceConnected(BluetoothGatt gatt)
        {
            isWriting = false;
            btGatt = gatt;
            OnDeviceConnected();
            btGatt.DiscoverServices();
        }

        /// <summary>
        /// Closes the stored gatt, or the one passed in when none was stored, so the link is
        /// released before listeners hear of the disconnect.
        /// </summary>
        protected virtual void OnDeviceDisconnected(BluetoothGatt gatt)
        {
            if (btGatt != null)
            {
                btGatt.Close();
                btGatt = null;
            }
            else
            {
                gatt.Close();
            }
            OnDeviceDisconnected();
        }

        protected virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            Log("onServicesDiscovered status: " +status);
        }

        protected virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            if (status == GattStatus.Success)
            {
                Log("Wrote GATT Descriptor successfully "+ descriptor.Characteristic.Uuid.ToString());
            }
            else
            {
                Log("Error writing GATT Descriptor " + descriptor.Characteristic.Uuid.ToString() +" status: " + status);
            }
        }

        /// <summary>
        /// The status is not checked; whatever value the characteristic holds goes down the same
        /// path as notifications.
        /// </summary>
        protected virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            string characteristicUuid = characteristic.Uuid.ToString();
            byte[] bytes = characteristic.GetValue();
            OnReceivedBytesFromDevice(bytes, characteristicUuid);
        }

        public void  ReadCharacteristic(BluetoothGattCharacteristic c)
        {
            if (btGatt != null)
            {
                btGatt.ReadCharacteristic(c);
            }
            else
            {
				Log("Could not read characteristic, btGatt is null.");
            }
        }
        /// <summary>
        /// With response, three quick calls send the first at once and start its timeout. The other
        /// two are queued and go out one by one as each OnCharacteristicWrite or timeout arrives. A
        /// queued call returns true before anything is sent.
        /// </summary>
        public bool SendBytesToDevice(byte[] bytes, BluetoothGattCharacteristic c, GattWriteType writeType = WriteWithResponse)
        {
            // The GATT callback thread sends queued writes too: one thread at a time.
            lock (writeQueue)
            {
            if (btGatt != null && device != null && device.Device != null && c != null)
            {
                if (writeType == WriteWithResponse)
                {
                    if (isWriting)
                    {
                        writeQueue.Enqueue(new WriteBytes(bytes, c));
                        return true;
                    }
                    isWriting = true;
                    StartWriteTimeout();
                }
                c.SetValue(bytes);
                c.WriteType = writeType;
                if (btGatt.WriteCharacteristic(c))
                {
					String s = "sending bytes: ";

					s += BitConverter.ToString (bytes);
					Log (s);
                    return true;
                }
                else
                {
					Log ("Failed to send bytes");
                    // When WriteCharacteristic refuses the request, the busy flag and timeout are
                    // undone so a later call is not blocked.
                    if (writeType == WriteWithResponse)
                    {
                        isWriting = false;
                        StopWriteTimeout();
                    }
                }
            }
            else
            {
				Log ("Sending bytes failed. Null: btGatt: " + (btGatt==null)+" Device: "+(device == null)+" Characteristic: "+(c == null));
            }
            return false;
            }
        }

        /// <summary>
        /// Enabling takes two steps: the local SetCharacteristicNotification, then a write of the
        /// enable value to the configuration descriptor, whose outcome comes back through
        /// OnDescriptorWrite. Without that descriptor, only the local step is done.
        /// </summary>
        public void TurnOnNotificationsForCharacteristic(BluetoothGattCharacteristic c)
        {
            IsTurningOnNotifications = true;
            btGatt.SetCharacteristicNotification(c, true);
            BluetoothGattDescriptor desc = c.GetDescriptor(Java.Util.UUID.FromString(DESC_CHARACTERISTIC_CONFIGURATION));
            if(desc != null)
            {
                byte[] val = BluetoothGattDescriptor.EnableNotificationValue.ToArray<byte>();
                desc.SetValue(val);
                btGatt.WriteDescriptor(desc);
            }
        }

        public void TurnOffNotificationsForCharacteristic(BluetoothGattCharacteristic c)
        {
            btGatt.SetCharacteristicNotification(c, false);
            BluetoothGattDescriptor desc = c.GetDescriptor(Java.Util.UUID.FromString(DESC_CHARACTERISTIC_CONFIGURATION));
            if (desc != null)
            {
                byte[] val = BluetoothGattDescriptor.DisableNotificationValue.ToArray<byte>();
                desc.SetValue(val);
                btGatt.WriteDescriptor(desc);
            }
        }

        public void DiscoverServices()
        {
            if (btGatt != null)
            {
                btGatt.DiscoverServices();
            }
        }

        /// <summary>
        /// This only issues reads. Each battery-level value arrives later through
        /// OnCharacteristicRead and goes to the receive listeners. Services are empty until
        /// discovery has finished.
        /// </summary>
        public virtual void GetBatteryLevel()
        {
            if (btGatt != null)
            {
                foreach (BluetoothGattService service in btGatt.Services)
                {
                    if (SRVC_BATTERY.Equals(service.Uuid.ToString()))
                    {
                        foreach (BluetoothGattCharacteristic charact in service.Characteristics)
                        {
                            if (CHAR_BATTERY_LEVEL.Equals(charact.Uuid.ToString()))
                            {
                                ReadCharacteristic(charact);
                            }
                        }
                    }
                }
            }
        }

        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
            protected set
            {
                isConnected = value;
            }
        }

        public bool IsCanceled
        {
            get
            {
                return isCanceled;
            }
            protected set
            {
                isCanceled = value;
            }
        }

        public bool IsDeviceReadyToCommunicate
        {
            get
            {
                return isDeviceReadyToCommunicate;
            }
            protected set
            {
                isDeviceReadyToCommunicate = value;
            }
        }

        /// <summary>
        /// Chooses the class by scanned device type: three types get their own subclasses, and any
        /// other type gets the base class, whose byte-only SendBytesToDevice sends nothing.
        /// </summary>
        public static BleConnection CreateConnection(BleDevice bleDevice, DeviceConnectionCallback callbacks, BleLogger logger, IFitnessBandDb bandDb)
        {
            if (bleDevice.DeviceType == BleDeviceType.FitPro)
            {
                return new BleConnectionWearable(bleDevice, callbacks, logger, bandDb);
            }
            if (bleDevice.DeviceType == BleDeviceType.National)
                return new BleConnectionNational(bleDevice, callbacks, logger);
            if (bleDevice.DeviceType == BleDeviceType.FitProInsole)
            {
                return new BleConnectionShoe(bleDevice, callbacks, logger, bandDb);
            }
            return new BleConnection(bleDevice, callbacks, logger);
        }

        /// <summary>
        /// Duplicates are ignored, so a listener added twice still gets each packet once.
        /// </summary>
        public void AddReceiveListener(DeviceReadCallback readCallback)
        {
            if (!receiveListeners.Contains(readCallback))
                receiveListeners.Add(readCallback);
        }

        public void RemoveReceiveListener(DeviceReadCallback readCallback)
        {
            receiveListeners.Remove(readCallback);
        }

        public void AddDeviceConnectionCallback(DeviceConnectionCallback connectionCallback)
        {
            if (!deviceConnectionCallbacks.Contains(connectionCallback))
                deviceConnectionCallbacks.Add(connectionCallback);
        }

        public void RemoveDeviceConnectionCallback(DeviceConnectionCallback connectionCallback)
        {
            deviceConnectionCallbacks.Remove(connectionCallback);
        }

        /// <summary>
        /// Called from the constructor; subclasses may override it to set up their own state.
        /// </summary>
        protected virtual void Initialize()
        {
            this.receiveListeners = new List<DeviceReadCallback>();
            this.deviceConnectionCallbacks = new List<DeviceConnectionCallback>();
        }

        /// <summary>
        /// With no logger, messages are dropped silently.
        /// </summary>
        protected void Log(String message)
        {
			if (Logger == null) {
				return;
			}
			Logger.L(Logger.Tag, message);
        }

        protected void LogError(ErrorCode errorCode)
        {
			if (Logger == null) {
				return;
			}
			Logger.LogError (errorCode);
        }

        /// <summary>
        /// Each notifier iterates a ToArray snapshot, so a callback may add or remove callbacks
        /// while being notified; null entries are skipped.
        /// </summary>
        protected void OnDeviceConnected()
        {
			this.IsConnected = true;

			foreach (DeviceConnectionCallback callback in deviceConnectionCallbacks.ToArray())
			{
				if (callback == null)
				{
					continue;
				}
				callback.OnDeviceConnected(device);
			}
        }

        protected virtual void OnDeviceReadyToCommunicate()
        {            
			this.IsDeviceReadyToCommunicate = true;

			foreach (DeviceConnectionCallback callback in deviceConnectionCallbacks.ToArray())
			{
				if (callback == null)
				{
					continue;
				}
				callback.OnDeviceReadyToCommunicate(device);
			}
        }

        /// <summary>
        /// Both flags drop before the callbacks run, so a callback reading IsConnected sees false.
        /// </summary>
        protected void OnDeviceDisconnected()
        {
			this.IsConnected = false;
			this.IsDeviceReadyToCommunicate = false;

			foreach (DeviceConnectionCallback callback in deviceConnectionCallbacks.ToArray())
			{
				if (callback == null)
				{
					continue;
				}
				callback.OnDeviceDisconnected(device);
			}
        }
        protected void OnConnectionFailed(ErrorCode errorCode, string errorMessage)
        {
            foreach (DeviceConnectionCallback callback in deviceConnectionCallbacks.ToArray())
            {
				if (callback == null)
				{
					continue;
				}
				callback.OnConnectionFailed(errorCode, errorMessage);
            }
        }

        /// <summary>
        /// Clears the cancel flag and the ready state before connecting, so readiness must be
        /// signalled again through OnDeviceReadyToCommunicate.
        /// </summary>
        public virtual void Connect()
        {
            this.isCanceled = false;
            this.IsDeviceReadyToCommunicate = false;
            this.ConnectDevice(device);
        }

        /// <summary>
        /// Records through IsCanceled that the disconnect was requested before asking the link to
        /// drop.
        /// </summary>
        public virtual void Disconnect()
        {
            this.isCanceled = true;
            this.DisconnectDevice(device);
        }

        /// <summary>
        /// The base class sends nothing and reports false.
        /// </summary>
        public virtual bool SendBytesToDevice(byte[] bytes)
        {
            return false;
        }

		/// <summary>
		/// Reached from both reads and notifications. Listeners are walked by index over the live
		/// list rather than a snapshot, and they are not null-checked.
		/// </summary>
		protected virtual void OnReceivedBytesFromDevice(byte[] bytes, string characteristicUuid)
        {
			Log ("received bytes: " + BitConverter.ToString (bytes));
            
            for (int i = 0; i < receiveListeners.Count; i++)
            {
                DeviceReadCallback receiveCallback = receiveListeners[i];

                receiveCallback.OnBytesReceivedFromDevice(this, bytes, characteristicUuid);
            }
		}

        /// <summary>
        /// Empty hooks in the base class.
        /// </summary>
        public virtual void SetBasicInfoCmds(List<ConsoleFieldCommand> cmds)
        {
        }

        public virtual void SetBasicInfoCmds(params ConsoleFieldCommand[] cmds)
        {
        }

        /// <summary>
        /// Passes Android GATT events back into the owning connection and holds no state beyond the
        /// context and that connection.
        /// </summary>
        class FitnessBandGattCallback : BluetoothGattCallback
        {
            private Android.Content.Context Context;
            private BleConnection Connection;

            public FitnessBandGattCallback(Android.Content.Context context, BleConnection connection)
            {
                Context = context;
                Connection = connection;
            }

            /// <summary>
            /// The branch depends on the BluetoothManager's current connection state for the
            /// device, not on newState. Any state other than connected or disconnected is ignored.
            /// </summary>
            public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
            {
                BluetoothManager manager = (BluetoothManager)Context.GetSystemService(Android.Content.Context.BluetoothService);
                ProfileState connectionState = manager.GetConnectionState(gatt.Device, ProfileType.GattServer);

                if (connectionState == ProfileState.Connected)
                {
                    Connection.Log("Connected to " + gatt.Device.Name);
                    Connection.OnDeviceConnected(gatt);
                }
                else if (connectionState == ProfileState.Disconnected)
                {
                    Connection.Log("Disconnected from " + gatt.Device.Name +" Status: " + status);
                    Connection.OnDeviceDisconnected(gatt);
                }
            }
            public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
            {
                Connection.OnServicesDiscovered(gatt, status);
            }
            /// <summary>
            /// Notifications take the same route as read results, to OnReceivedBytesFromDevice.
            /// </summary>
            public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
            {
                string charac = characteristic.Uuid.ToString();
                byte[] bytes = characteristic.GetValue();

                Connection.OnReceivedBytesFromDevice(bytes, charac);

            }

            public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
            {
                Connection.OnCharacteristicRead(gatt, characteristic, status);
            }

            /// <summary>
            /// Completes the in-flight with-response write whatever the status: it clears
            /// isWriting, cancels the timeout, then sends the next queued entry. All of this runs
            /// under the queue lock, so the timeout thread cannot send the same entry.
            /// </summary>
            public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
            {
                lock (Connection.writeQueue)
                {
                Connection.isWriting = false;
                Connection.StopWriteTimeout();
                if (status == GattStatus.Success)
                {
                    Connection.Log("OnCharacteristicWrite Success " + characteristic.Uuid.ToString());
                }
                else
                {
                    Connection.Log("OnCharacteristicWrite Failure " + characteristic.Uuid.ToString());
                }
                if (Connection.writeQueue.Count > 0)
                {
                    WriteBytes w = Connection.writeQueue.Dequeue();
                    Connection.SendBytesToDevice(w.bytes, w.characteristic, WriteWithResponse);
                }
                }
            }

            public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
            {
                Connection.OnDescriptorWrite(gatt, descriptor, status);
            }

            public override void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
            {
                Connection.Log("OnDescriptorRead " + descriptor.Characteristic.Uuid.ToString());
            }
        }
    }
}
