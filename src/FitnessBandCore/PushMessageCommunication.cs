/*
 * Delivers a text notification to the band unless it has aged past its limit. The raw protocol
 * sends the pre-built lowercase packets in order and waits for the push-message reply header. A
 * wearable gets a popup carrying the original text and type, and OnPopupReceived finishes on its
 * reply. Age is measured from construction, so time spent waiting in a queue counts.
 */
using System;

using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using System.Timers;
using bellalio;
using BleConnectionManager;



namespace FitnessBandCore
{
	public class PushMessageCommunication: BluetoothCommunication
	{
		public PushMessageCommunication (BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection, string message, int msgType): base (commManager, connection)
		{
			if (BleConnectionWearable == null)
			{
				// The packets use lowercased text, while Message keeps the original case for the
				// wearable popup.
				Packets = FitnessBandDataHelper.CreateMessagePackets (message.ToLower ());

			}

			Message = message;
			messageType = msgType;
			// The clock starts here, not in StartCommunication, so IsOldMessage includes any wait
			// before the exchange starts.
			creationTime = DateTime.Now;
		}

		byte[][] Packets { get; set; }

		public string Message { get; set; }
		DateTime creationTime;
		public int messageType;

		public override void StartCommunication ()
		{
			base.StartCommunication();

			if(!IsOldMessage())
			{
				if (BleConnectionWearable == null)
				{
					string info = "SEND_MESSAGE";
					info+=" message:"+Message;

					Logger.L("Bluetooth", info);

					// All packets are sent back to back, and completion waits for a single
					// RETURN_PUSH_MESSAGE reply.
					foreach (byte[] packet in Packets)
					{
						FitnessBandDataHelper.LogBytesSent (packet);
						BluetoothCommManager.SendBytesToFitnessBand (packet);
					}
				}
				else
				{
					Logger.L("Bluetooth", "SendSetPopupMessage:" + Message + "\tType: " + messageType);
					BleConnectionWearable.SetPopup (new WearablePopup () {Message = Message, Type = messageType});
				}
			}
			else {
				Finish ();
			}
		}

		public override void CommunicationReceived (byte[] bytes)
		{
			base.CommunicationReceived (bytes);

			if (FitnessBandDataHelper.HeadersMatch (bytes, FitnessBandConsts.RETURN_PUSH_MESSAGE))
			{
				Finish ();
			}
		}

		public override void OnPopupReceived (WearablePopup popup)
		{
			Logger.L ("Bluetooth", string.Format ("ReturnPopupMessage: {0}\tMessageType: {1}", popup.Message, popup.Type));
			int lastCommToMatch = popup.comms.Count - 1;
			// This needs the popup to carry at least one comm; the last comm's bytes go to the
			// base handler directly.
			base.CommunicationReceived (popup.comms[lastCommToMatch].bytes);

			Finish ();
		}

		bool IsOldMessage()
		{
			// Types 102 and 1 expire after 60 s, and every other type after 900 s. For example, a
			// type-1 message created at 10:00:00 and started at 10:01:30 is finished without being
			// sent.
			float secondDuration = 900f; //15 minutes
			switch(messageType)
			{
			case 102: //Call
			case 1: //Call
				secondDuration = 60f; // 60 seconds
				break;
			}
			return DateTime.Now > creationTime.AddSeconds (secondDuration);
		}
	}
}
