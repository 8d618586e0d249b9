/*
 * Requests a wearable's battery level over Bluetooth, finishing at once when there is no wearable
 * connection. The reply arrives in OnBatteryLevelReceived, which reports the exchanged bytes,
 * passes the percentage to the owning service and finishes.
 */
using bellalio;

namespace FitnessBandCore
{
	public class GetBatteryLevelCommunication : BluetoothCommunication
	{
		public GetBatteryLevelCommunication(BluetoothCommManager manager, BleConnectionManager.BleConnectionWearable connection) : base (manager, connection)
		{
		}

		public override void StartCommunication()
		{
			base.StartCommunication ();
			if (this.BleConnectionWearable != null) {
				Logger.L ("Bluetooth", "SendGetBatteryLevel");
				this.BleConnectionWearable.GetBatteryLevel ();
			} else {
				Logger.L("Bluetooth", "NO GETBATTERYLEVELCOMMUNICATION ON NON-IFIT PRO DEVICES");
				Finish();
			}
		}

		public override void OnBatteryLevelReceived(BleConnectionManager.WearableBatteryLevel batteryLevel)
		{
			// Only the last entry of comms is reported, so the list must hold at least one entry.
			CommunicationReceived (batteryLevel.comms [batteryLevel.comms.Count-1].bytes);
			Logger.L ("Bluetooth", "ReturnGetBatteryLevel: " + batteryLevel.batteryLevel + "%");
			(BluetoothCommManager as FitnessBandService).NotifyBatteryLevel (batteryLevel.batteryLevel);
			Finish ();
		}

		public override int TimeoutAfterSeconds ()
		{
			// The reply is expected within three seconds.
			return 3;
		}

	}
}
