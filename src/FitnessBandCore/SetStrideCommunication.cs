/*
 * Sends walk and run stride lengths to the band and finishes when the band replies with the stride
 * header. With a wearable connection present, it finishes at once without sending anything.
 */
using System;
using System.Linq;

namespace FitnessBandCore
{
	/// <summary>
	/// Communication class for setting stride length on the wearable.
	/// </summary>
	public class SetStrideCommunication : BluetoothCommunication
	{
		private byte[] Packet { get; set; }
		private int WalkStrideCm { get; set; }
		private int RunStrideCm { get; set; }

		/// <summary>
		/// The packet and stride values are set only when there is no wearable connection.
		/// Otherwise they stay null and zero, which StartCommunication never reads because it
		/// returns early.
		/// </summary>
		public SetStrideCommunication(BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection, int walkStrideCm, int runStrideCm) : base(commManager, connection)
		{
			if (BleConnectionWearable == null) {
				Packet = FitnessBandDataHelper.CreateRegulateStridePacket (walkStrideCm, runStrideCm);
				WalkStrideCm = walkStrideCm;
				RunStrideCm = runStrideCm;
			}
		}

		public override void StartCommunication ()
		{
			if (BleConnectionWearable != null) {
				//Not necessary on ifit pro
				Finish ();
				return;
			}

			base.StartCommunication ();

			if (BleConnectionWearable == null) {
				FitnessBandDataHelper.LogBytesSent (this.Packet);
				string tag = "SEND_REGULATE_STRIDE";
				bellalio.Logger.L ("Bluetooth", String.Concat (tag, " walkStrideCm:", this.WalkStrideCm, " runStrideCm:", this.RunStrideCm));
				this.BluetoothCommManager.SendBytesToFitnessBand (this.Packet);
			} else {
				bellalio.Logger.L ("Bluetooth", "NO SETSTRIDECOMMUNICATION ON IFIT PRO DEVICES");
				Finish ();
			}
		}

		public override void CommunicationReceived (byte[] bytes)
		{
			base.CommunicationReceived (bytes);

			// Other replies still reach the base class but keep this communication open until the
			// stride acknowledgement arrives.
			if (FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_REGULATE_STRIDE)) {
				Finish ();
			}
		}
	}
}
