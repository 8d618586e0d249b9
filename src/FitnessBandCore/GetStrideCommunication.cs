/*
 * Sends a stride-regulation packet with walk and run strides of zero, and completes when the
 * stride reply header arrives. Only the raw byte protocol does this: with a wearable connection
 * the exchange finishes before the base start logic runs.
 */
using Android.Bluetooth;
using Android.Content;
using Android.Util;
using Android.OS;
using System.Timers;
using Android.Runtime;
using Android.Widget;
using bellalio;

namespace FitnessBandCore
{
	/// <summary>
	/// Sends the stride regulation to the band.
	/// </summary>
	public class GetStrideCommunication : BluetoothCommunication
	{
		public GetStrideCommunication (BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection) : base (commManager, connection)
		{
			// The packet is built only for the raw protocol, so Packet stays null when a wearable
			// is present.
			if (BleConnectionWearable == null) {
				Packet = FitnessBandDataHelper.CreateRegulateStridePacket (0, 0);
			}
		}

		byte[] Packet { get; set; }

		public override void StartCommunication ()
		{
			// The early return ensures the null Packet is never sent.
			if (BleConnectionWearable != null) {
				Finish ();
				return;
			}

			base.StartCommunication ();

			if (BleConnectionWearable == null) {
				FitnessBandDataHelper.LogBytesSent (Packet);

				string info = "SEND_REGULATE_STRIDE";

				// The logged zeros match the values used to build Packet in the constructor.
				info += " walkStrideCm:" + 0 + " runStrideCm:" + 0;

				Logger.L ("Bluetooth", info);

				BluetoothCommManager.SendBytesToFitnessBand (Packet);
			} else {
				Logger.L ("Bluetooth", "NO GETSTRIDECOMMUNICATION ON IFIT PRO DEVICES");
				Finish ();
			}
		}

		public override void CommunicationReceived (byte[] bytes)
		{
			base.CommunicationReceived (bytes);

			// Any reply carrying the stride header ends the exchange, whatever its contents.
			if (FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_REGULATE_STRIDE)) {
				Finish ();
			}
		}
	}
}
