/*
 * Fetches the band's settings. With a wearable connection it sends nothing: it takes the setting
 * held by the syncing layer, passes it to the service and finishes straight away. Without one it
 * also finishes immediately after logging, and a raw settings reply only ends it when byte 17
 * equals 2.
 */
using Android.Bluetooth;
using Android.Content;
using Android.Util;
using System.Timers;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// Gets the settings of the band.
	/// </summary>
	public class GetSettingsCommunication : BluetoothCommunication
	{
		public GetSettingsCommunication (BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection) : base (commManager, connection)
		{
		}

		BleConnectionManager.WearableTime WearableTime;
		BleConnectionManager.WearableSystem WearableSystem;
		BleConnectionManager.WearableUser WearableUser;
		BleConnectionManager.WearableGoal WearableGoal;

		public override void StartCommunication ()
		{
			base.StartCommunication();

			Logger.L ("Bluetooth", "NO GETSETTINGCOMMUNICATION");


			// The setting is read from the local syncing layer rather than from the device, and
			// the manager is assumed to be a FitnessBandService.
			if (BleConnectionWearable != null)
			{
				var s = SyncingLayer.Instance.GetFitnessBandSetting();
			
				(BluetoothCommManager as FitnessBandService).NotifyWatchSetting(s);
			}
			// Finish runs on both paths, so StartCommunication never waits for a reply.
			Finish();

		}

		public override void CommunicationReceived (byte[] bytes)
		{
			base.CommunicationReceived (bytes);

			if (FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_GET_SETTING))
			{
				// Only a settings reply whose byte at index 17 is 2 ends the exchange; other
				// settings replies leave it running.
				if (bytes [17] == 2)
				{
					Finish ();

					return;
				}
			}
		}
	}
}
