/*
 * Sends the raw link command and finishes when the link reply header returns, with a 4-second
 * timeout. With a wearable connection it finishes immediately, before the base start logic, so
 * nothing is sent.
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
	/// Attempts to link with the band and waits for the return link command.
	/// </summary>
	public class LinkCommandCommunication : BluetoothCommunication
	{
		public LinkCommandCommunication (BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection) : base (commManager, connection)
		{
		}

		public override void StartCommunication ()
		{
			// The early return keeps base.StartCommunication from running when no link packet will
			// be sent.
			if (BleConnectionWearable != null)
			{
				Finish ();
				return;
			}

			base.StartCommunication();


			if (BleConnectionWearable == null)
			{
				FitnessBandDataHelper.LogBytesSent (FitnessBandConsts.SEND_LINK_COMMAND);
				Logger.L ("Bluetooth", "SEND_LINK_COMMAND");

				BluetoothCommManager.SendBytesToFitnessBand (FitnessBandConsts.SEND_LINK_COMMAND);
			}
			else
			{
				Logger.L ("Bluetooth", "NO LINKCOMMANDCOMMUNICATION ON IFIT PRO DEVICES");
				Finish ();
			}
		}

		public override void CommunicationReceived (byte[] bytes)
		{
			base.CommunicationReceived (bytes);

			// Only the link reply header ends the exchange; other replies are passed to the base
			// handler and ignored here.
			if (FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_LINK_COMMAND))
			{
				Finish ();
			}
		}

		/// <summary>
		/// This gives the link exchange a 4-second timeout.
		/// </summary>
		public override int TimeoutAfterSeconds ()
		{
			return 4;
		}
	}
}
