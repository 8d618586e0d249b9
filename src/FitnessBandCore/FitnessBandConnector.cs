/*
 * Declares how the app finds and manages a fitness band over Bluetooth LE. Callers can check that
 * Bluetooth is enabled and BLE is supported, or await a Task that waits a given number of seconds
 * for Bluetooth to be enabled. Devices are scanned for and connected either by index or by a
 * BleDevice from the discovered list, or auto-connected from a saved identifier. A saved device
 * can be forgotten or unpaired.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Bluetooth;

namespace FitnessBandCore
{
	/// <summary>
	/// A class that connects to Fitness Bands and tells you which have been discovered
	/// </summary>
	public interface FitnessBandConnector
	{
		Task<bool> WaitForBluetoothEnabledFor (int seconds);
		bool IsBluetoothEnabled ();
		bool IsBleSupported ();
		bool IsConnecting ();
		bool IsConnected ();
		bool IsPairedToCurrentDevice ();
		bool IsScanning ();
		void Shutdown ();
		void StartScan (Action scanTimeout = null);
		void StopScan ();
		List<BleConnectionManager.BleDevice> DiscoveredDevices ();
		void ConnectDevice (int deviceIndex);
		void ConnectToDevice (BleConnectionManager.BleDevice device);
		void DisconnectDevice ();
		string ConnectedDeviceName ();
		string ConnectedDeviceIdentifier ();
		string SavedDeviceIdentifier ();
		void AutoConnect (Action callback = null);
		void GetBatteryLevelAgain ();
		bool PhoneHasConnectedDeviceUnknownToApp();
		bool TryConnectToKnownDeviceWithoutScanning ();
		bool ShouldAutoConnect ();
		void HandleDeviceStuckInDfuMode ();
		void HandleAxisInDfuMode ();
		void HandleAxisInPduMode ();

		void StopAutoConnect ();
		void ForgetCurrentDevice(Action<Object> callback = null);
		void UnpairCurrentDevice();
		void QueueDisconnect ();
		string ConnectedDeviceDisplayNameForSettings();
		string SavedDeviceDisplayNameForSettings();

		string GetLastDeviceType ();

	}
}
