/*
 * Writes a set of scheduled text messages to a wearable and logs each one, with its day mask in
 * binary and its enabled days, both when sending and when the band echoes them back. With a
 * connection it sends them and waits for OnMessagesReceived to finish; without one it logs that
 * the feature is unavailable and finishes at once.
 */
using System;

namespace FitnessBandCore
{
	public class SetMessagesCommunication : BluetoothCommunication
	{
		private BleConnectionManager.WearableMessages WearableMessages = null;

		public SetMessagesCommunication (BluetoothCommManager manager, BleConnectionManager.BleConnectionWearable connection, BleConnectionManager.WearableMessages messages) : base (manager, connection)
		{
			WearableMessages = messages;
		}

		public override void StartCommunication()
		{
			base.StartCommunication ();

			if (null != BleConnectionWearable)
			{
				bellalio.Logger.L ("Bluetooth", string.Format("SendSetMessagesCommunication Number of Messages: {0}", WearableMessages.Messages.Count));
				foreach (BleConnectionManager.WearableMessages.Message message in WearableMessages.Messages)
				{
					// OR-ing with 0x80 forces eight binary digits, then the leading 1 is dropped
					// and a 0 put back; e.g. mask 5 gives 10000101, then 0000101, then 00000101.
					string dayMask = "0" + Convert.ToString(message.DayMask | 0x80, 2).Substring(1);
					bellalio.Logger.L ("Bluetooth", string.Format("WearableMessage: {0}\tDayMask: {1}\tHour: {2}\tMinute: {3}\tOn Days: {4}", message.Text, dayMask, message.Hour, message.Minute, GenerateDaysString(message)));
				}

				BleConnectionWearable.SetMessages (WearableMessages);
			} 
			else // (non-pro not supported at this time)
			{
				bellalio.Logger.L ("Bluetooth", "NO SETMESSAGESCOMMUNICATION ON NON-IFIT PRO DEVICES");
				Finish();
			}
		}

		public override void OnMessagesReceived(BleConnectionManager.WearableMessages messages)
		{
			bellalio.Logger.L ("Bluetooth", string.Format("SendSetMessagesCommunication Number of Messages: {0}", messages.Messages.Count));
			foreach (BleConnectionManager.WearableMessages.Message message in messages.Messages)
			{
				string dayMask = "0" + Convert.ToString(message.DayMask | 0x80, 2).Substring(1);
				bellalio.Logger.L ("Bluetooth", string.Format("WearableMessage: {0}\tDayMask: {1}\tHour: {2}\tMinute: {3}\tOn Days: {4}", message.Text, dayMask, message.Hour, message.Minute, GenerateDaysString(message)));
			}

			// Passes the final exchange's bytes to the base handler before finishing; comms must
			// hold at least one entry.
			base.CommunicationReceived (messages.comms [messages.comms.Count - 1].bytes);
			Finish ();
		}

		/// <summary>
		/// Joins the enabled days as comma-separated names; the trailing separator is trimmed
		/// unless Saturday comes last, and no enabled days gives an empty string.
		/// </summary>
		private string GenerateDaysString(BleConnectionManager.WearableMessages.Message m)
		{
			string days = string.Empty;

			if (m.IsEnabledSunday)
				days += "Sunday, ";

			if (m.IsEnabledMonday)
				days += "Monday, ";

			if (m.IsEnabledTuesday)
				days += "Tuesday, ";

			if (m.IsEnabledWednesday)
				days += "Wednesday, ";

			if (m.IsEnabledThursday)
				days += "Thursday, ";

			if (m.IsEnabledFriday)
				days += "Friday, ";

			if (m.IsEnabledSaturday)
				days += "Saturday";
			else if (days.Length >= 2)
				days = days.Substring (0, days.Length - 2);

			return days;
		}											
	}
}
