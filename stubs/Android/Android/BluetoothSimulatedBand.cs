// Stand-in for the band itself (the device at the other end of Android.Bluetooth): a simulated
// FitPro band that advertises, takes GATT connections and answers them.
using System;
using System.Collections.Generic;

namespace Android.Bluetooth
{
	public class SimulatedBand
	{
		/// <summary>The band the adapter finds when it scans; null when none is in range.</summary>
		public static SimulatedBand InRange { get; set; }

		public SimulatedBand ()
		{
			Device = new BluetoothDevice (this);
		}

		public string Name { get; set; } = "FitPro";
		public string Address { get; set; } = "00:00:00:00:00:00";
		public int Rssi { get; set; } = -60;
		internal BluetoothDevice Device { get; }

		internal IDictionary<string, string[]> Services { get { return new Dictionary<string, string[]> (); } }

		internal byte[] ScanRecord () { return new byte[62]; }
		internal bool Connect (BluetoothGatt gatt) { return false; }
		internal void Disconnect (BluetoothGatt gatt) { }
		internal byte[] Read (string characteristicUuid) { return null; }
		internal void Write (string characteristicUuid, byte[] value) { }
		internal void SetNotifications (string characteristicUuid, bool enable) { }
	}
}
