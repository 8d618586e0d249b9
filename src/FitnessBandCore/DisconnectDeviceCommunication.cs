/*
 * Asks the connected device to disconnect and completes when the BLE_DEVICE_DISCONNECTED message
 * arrives. For any device type other than BleDeviceType.DEVICE_IFIT, or for a manager that is not
 * a FitnessBandService, it finishes immediately.
 */
using bellalio;

using System;

namespace FitnessBandCore {
    public class DisconnectDeviceCommunication : BluetoothCommunication
    {
        public DisconnectDeviceCommunication(BluetoothCommManager manager)
            : base(manager, null)
        {
        }

        public override void StartCommunication()
        {
            // The base call first starts the default 30 second watcher, so if the disconnect
            // message never arrives the exchange ends in Timeout and then OnError.
            base.StartCommunication();

            FitnessBandService fitnessBandService = BluetoothCommManager as FitnessBandService;

            // check here first: only do something, if we have an iFit (Pro) device connected. for non-iFit Pro devices, do NOT send the command.
            if (fitnessBandService != null && fitnessBandService.ConnectedDeviceType == BleConnectionManager.BleDeviceType.DEVICE_IFIT)
            {
                // Registered before DisconnectDevice is called, so a message raised during that
                // call is not missed.
                MessageManager.AddListener(this, OnDeviceDisconnected, "BLE_DEVICE_DISCONNECTED");

                Logger.L("Bluetooth", "SendDisconnectDevice");
                fitnessBandService.DisconnectDevice();
            }
            else
            {
                Logger.L("Bluetooth", "NO DISCONNECTDEVICECOMMUNICATION ON NON-IFIT PRO DEVICES");
                Finish();
            }
        }

        private void OnDeviceDisconnected(Object obj)
        {
            MessageManager.RemoveListener(this, "BLE_DEVICE_DISCONNECTED");

            Logger.L("Bluetooth", "DisconnectDeviceCommunication: Device Disconnected");
            Finish();
        }
    }
}
