// Stand-in for Android.Bluetooth (the Bluetooth LE central API): the adapter's LE scan, devices,
// and the GATT client with its callback. There is no radio: the device in range is a simulated
// band (SimulatedBand). As on Android, GATT calls return at once and their results reach the
// BluetoothGattCallback later on a background thread, one callback at a time and in order. Turning
// the adapter on or off is broadcast (ActionStateChanged); while it is off nothing connects, and
// turning it off drops the band's link.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Java.Util;

namespace Android.Bluetooth
{
	public enum State { Off = 10, TurningOn = 11, On = 12, TurningOff = 13 }

	public enum GattStatus { Success = 0, Failure = 257 }

	public enum GattWriteType { NoResponse = 1, Default = 2 }

	public enum ProfileState { Disconnected = 0, Connecting = 1, Connected = 2, Disconnecting = 3 }

	public enum ProfileType { Gatt = 7, GattServer = 8 }

	[Flags]
	public enum GattProperty { Broadcast = 1, Read = 2, WriteNoResponse = 4, Write = 8, Notify = 16, Indicate = 32, SignedWrite = 64, ExtendedProps = 128 }

	/// <summary>How a characteristic's value is read: the low nibble is the size in bytes, 0x20 marks signed.</summary>
	public enum GattFormat { Uint8 = 17, Uint16 = 18, Uint32 = 20, Sint8 = 33, Sint16 = 34, Sint32 = 36, Sfloat = 50, Float = 52 }

	public class BluetoothAdapter : Java.Lang.Object
	{
		public interface ILeScanCallback
		{
			void OnLeScan (BluetoothDevice device, int rssi, byte[] scanRecord);
		}

		public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter ();

		readonly HashSet<ILeScanCallback> scans = new HashSet<ILeScanCallback> ();

		public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
		public const string ExtraState = "android.bluetooth.adapter.extra.STATE";
		State state = State.On;

		/// <summary>Turning the adapter on or off tells the receivers of ActionStateChanged; off drops the band's link.</summary>
		public State State {
			get { return state; }
			// Set directly, with no TurningOn or TurningOff step and no previous-state extra in
			// the broadcast; on Android the state is read-only, changed through enable and
			// disable, and passes through the turning states.
			set {
				if (state == value)
					return;
				state = value;
				if (value == State.Off)
					SimulatedBand.InRange?.DropLink ();
				Broadcasts.Send (new Intent (ActionStateChanged).PutExtra (ExtraState, (int)value));
			}
		}
		public bool IsEnabled { get { return State == State.On; } }

		/// <summary>Reports the band in range (if any) to the callback once, on a background thread.</summary>
		public bool StartLeScan (ILeScanCallback callback)
		{
			if (State != State.On)
				return false;
			lock (scans)
				scans.Add (callback);
			var band = SimulatedBand.InRange;
			if (band != null)
				Task.Run (() => {
					lock (scans)
						if (!scans.Contains (callback))
							return;
					callback.OnLeScan (band.Device, band.Rssi, band.ScanRecord ());
				});
			return true;
		}

		public void StopLeScan (ILeScanCallback callback)
		{
			lock (scans)
				scans.Remove (callback);
		}
	}

	public class BluetoothManager : Java.Lang.Object
	{
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register ()
		{
			SystemServices.Makers [Context.BluetoothService] = () => new BluetoothManager ();
		}

		public BluetoothAdapter Adapter { get { return BluetoothAdapter.DefaultAdapter; } }

		public ProfileState GetConnectionState (BluetoothDevice device, ProfileType profile)
		{
			return device.ConnectionState;
		}
	}

	public class BluetoothDevice : Java.Lang.Object
	{
		readonly SimulatedBand band;

		internal BluetoothDevice (SimulatedBand band) { this.band = band; }

		/// <summary>A device is its address, as on Android: the band in range with that address, else the one it was found as.</summary>
		internal SimulatedBand Band
		{
			get { var inRange = SimulatedBand.InRange; return inRange != null && inRange.Address == band.Address ? inRange : band; }
		}
		internal ProfileState ConnectionState { get; set; }

		public string Name { get { return Band.AdvertisedName; } }
		public string Address { get { return Band.Address; } }
		/// <summary>As on Android, a device reads as its address (e.g. in a list of devices).</summary>
		public override string ToString () { return Address; }

		/// <summary>
		/// The context and autoConnect are ignored: a refused connection is reported once and never
		/// retried, whereas Android with autoConnect true connects whenever the device comes into
		/// range.
		/// </summary>
		public BluetoothGatt ConnectGatt (Context context, bool autoConnect, BluetoothGattCallback callback)
		{
			var gatt = new BluetoothGatt (this, callback);
			gatt.Connect ();
			return gatt;
		}
	}

	public abstract class BluetoothGattCallback : Java.Lang.Object
	{
		public virtual void OnConnectionStateChange (BluetoothGatt gatt, GattStatus status, ProfileState newState) { }
		public virtual void OnServicesDiscovered (BluetoothGatt gatt, GattStatus status) { }
		public virtual void OnCharacteristicRead (BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
		public virtual void OnCharacteristicWrite (BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }
		public virtual void OnCharacteristicChanged (BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
		public virtual void OnDescriptorRead (BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) { }
		public virtual void OnDescriptorWrite (BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) { }
	}

	public class BluetoothGatt : Java.Lang.Object
	{
		readonly BluetoothGattCallback callback;
		readonly List<BluetoothGattService> services;
		readonly object sync = new object ();
		Task callbacks = Task.CompletedTask;
		bool discovered, closed;

		internal BluetoothGatt (BluetoothDevice device, BluetoothGattCallback callback)
		{
			Device = device;
			this.callback = callback;
			services = device.Band.Services.Select (s => new BluetoothGattService (s.Key, s.Value)).ToList ();
		}

		public BluetoothDevice Device { get; }

		/// <summary>The device's services once DiscoverServices has reported them.</summary>
		public IList<BluetoothGattService> Services { get { return discovered ? services : new List<BluetoothGattService> (); } }

		bool Connected { get { return Device.ConnectionState == ProfileState.Connected; } }

		public BluetoothGattService GetService (UUID uuid)
		{
			return Services.FirstOrDefault (s => s.Uuid.Equals (uuid));
		}

		/// <summary>Runs one callback after the ones already queued, off the caller's thread.</summary>
		void Queue (Action action)
		{
			lock (sync)
				callbacks = callbacks.ContinueWith (_ => {
					if (closed)
						return;
					try {
						action ();
					} catch (Exception e) {
						Console.Error.WriteLine ("Uncaught exception in a GATT callback: " + e);
					}
				}, TaskScheduler.Default);
		}

		internal void Connect ()
		{
			Queue (() => {
				bool accepted = BluetoothAdapter.DefaultAdapter.IsEnabled && Device.Band.Connect (this);
				Device.ConnectionState = accepted ? ProfileState.Connected : ProfileState.Disconnected;
				callback.OnConnectionStateChange (this, accepted ? GattStatus.Success : GattStatus.Failure, Device.ConnectionState);
			});
		}

		public void Disconnect ()
		{
			Queue (() => {
				if (!Connected)
					return;
				Device.Band.Disconnect (this);
				Device.ConnectionState = ProfileState.Disconnected;
				callback.OnConnectionStateChange (this, GattStatus.Success, ProfileState.Disconnected);
			});
		}

		/// <summary>The band dropped the link (out of range, switched off).</summary>
		internal void LinkLost ()
		{
			Queue (() => {
				if (!Connected)
					return;
				Device.ConnectionState = ProfileState.Disconnected;
				callback.OnConnectionStateChange (this, GattStatus.Failure, ProfileState.Disconnected);
			});
		}

		public void Close ()
		{
			lock (sync)
				closed = true;
			if (Connected) {
				Device.Band.Disconnect (this);
				Device.ConnectionState = ProfileState.Disconnected;
			}
		}

		public bool DiscoverServices ()
		{
			if (!Connected)
				return false;
			Queue (() => {
				discovered = true;
				callback.OnServicesDiscovered (this, GattStatus.Success);
			});
			return true;
		}

		/// <summary>
		/// Every call is queued, even with another GATT operation pending, and Properties are not
		/// checked; Android returns false while an operation is outstanding or when the
		/// characteristic lacks Read.
		/// </summary>
		public bool ReadCharacteristic (BluetoothGattCharacteristic characteristic)
		{
			if (!Connected || characteristic == null)
				return false;
			Queue (() => {
				byte[] value = Device.Band.Read (characteristic.Uuid.ToString ());
				if (value != null)
					characteristic.SetValue (value);
				callback.OnCharacteristicRead (this, characteristic, value != null ? GattStatus.Success : GattStatus.Failure);
			});
			return true;
		}

		public bool WriteCharacteristic (BluetoothGattCharacteristic characteristic)
		{
			// WriteType is not read, and a silent band gets no OnCharacteristicWrite at all,
			// whereas Android reports each accepted write, with or without response.
			if (!Connected || characteristic == null || characteristic.GetValue () == null)
				return false;
			byte[] value = (byte[])characteristic.GetValue ().Clone ();
			Queue (() => {
				Device.Band.Write (characteristic.Uuid.ToString (), value);
				if (!Device.Band.Silent)
					callback.OnCharacteristicWrite (this, characteristic, GattStatus.Success);
			});
			return true;
		}

		public bool SetCharacteristicNotification (BluetoothGattCharacteristic characteristic, bool enable)
		{
			if (characteristic == null)
				return false;
			characteristic.NotifyLocally = enable;
			return true;
		}

		public bool WriteDescriptor (BluetoothGattDescriptor descriptor)
		{
			if (!Connected || descriptor == null || descriptor.GetValue () == null)
				return false;
			// Any value but EnableNotificationValue switches the band's notifications off,
			// including the indication value 0x02 0x00, which on Android turns indications on.
			bool enable = descriptor.GetValue ().SequenceEqual (BluetoothGattDescriptor.EnableNotificationValue);
			Queue (() => {
				Device.Band.SetNotifications (descriptor.Characteristic.Uuid.ToString (), enable);
				callback.OnDescriptorWrite (this, descriptor, GattStatus.Success);
			});
			return true;
		}

		/// <summary>A notification from the band: reaches the app if it turned notifications on.</summary>
		internal void Notify (string characteristicUuid, byte[] value)
		{
			Queue (() => {
				var characteristic = services.SelectMany (s => s.Characteristics).FirstOrDefault (c => c.Uuid.ToString () == characteristicUuid);
				if (!Connected || characteristic == null || !characteristic.NotifyLocally)
					return;
				characteristic.SetValue (value);
				callback.OnCharacteristicChanged (this, characteristic);
			});
		}
	}

	public class BluetoothGattService : Java.Lang.Object
	{
		internal BluetoothGattService (string uuid, IEnumerable<string> characteristics)
		{
			Uuid = UUID.FromString (uuid);
			Characteristics = characteristics.Select (c => new BluetoothGattCharacteristic (this, c)).ToList ();
		}

		public UUID Uuid { get; }
		public IList<BluetoothGattCharacteristic> Characteristics { get; }

		public BluetoothGattCharacteristic GetCharacteristic (UUID uuid)
		{
			return Characteristics.FirstOrDefault (c => c.Uuid.Equals (uuid));
		}
	}

	public class BluetoothGattCharacteristic : Java.Lang.Object
	{
		const string ClientConfiguration = "00002902-0000-1000-8000-00805f9b34fb";
		byte[] value;

		internal BluetoothGattCharacteristic (BluetoothGattService service, string uuid)
		{
			Service = service;
			Uuid = UUID.FromString (uuid);
			Descriptors = new List<BluetoothGattDescriptor> { new BluetoothGattDescriptor (this, ClientConfiguration) };
		}

		internal bool NotifyLocally { get; set; }

		public UUID Uuid { get; }
		public BluetoothGattService Service { get; }
		public IList<BluetoothGattDescriptor> Descriptors { get; }
		public GattWriteType WriteType { get; set; } = GattWriteType.Default;
		public GattProperty Properties { get; internal set; } = GattProperty.Read | GattProperty.Write | GattProperty.WriteNoResponse | GattProperty.Notify;

		public byte[] GetValue () { return value; }

		/// <summary>The integer at offset in the value, little-endian (null when the value is too short).</summary>
		public Java.Lang.Integer GetIntValue (GattFormat formatType, int offset)
		{
			// Float formats are not refused: Sfloat (50) gives size 2 with the signed bit, so it
			// reads as a signed 16-bit integer, and Float (52) as a signed 32-bit one, whereas
			// Android returns null for them.
			int size = (int)formatType & 0xF;
			if (value == null || size > 4 || offset < 0 || offset + size > value.Length)
				return null;
			long v = 0;
			for (int i = size - 1; i >= 0; i--)
				v = (v << 8) | value [offset + i];
			if (((int)formatType & 0x20) != 0 && (v & (1L << (size * 8 - 1))) != 0)
				v -= 1L << (size * 8);
			return new Java.Lang.Integer ((int)v);
		}
		public bool SetValue (byte[] value) { this.value = value; return true; }

		public BluetoothGattDescriptor GetDescriptor (UUID uuid)
		{
			return Descriptors.FirstOrDefault (d => d.Uuid.Equals (uuid));
		}
	}

	public class BluetoothGattDescriptor : Java.Lang.Object
	{
		byte[] value;

		internal BluetoothGattDescriptor (BluetoothGattCharacteristic characteristic, string uuid)
		{
			Characteristic = characteristic;
			Uuid = UUID.FromString (uuid);
		}

		public static IList<byte> EnableNotificationValue { get; } = Array.AsReadOnly (new byte[] { 0x01, 0x00 });
		public static IList<byte> DisableNotificationValue { get; } = Array.AsReadOnly (new byte[] { 0x00, 0x00 });

		public UUID Uuid { get; }
		public BluetoothGattCharacteristic Characteristic { get; }

		public byte[] GetValue () { return value; }
		public bool SetValue (byte[] value) { this.value = value; return true; }
	}
}
