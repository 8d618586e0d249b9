/*
 * Sends the band's vibration-setting packet over Bluetooth and finishes when the band answers with
 * the matching return header. The constructor builds the packets, and StartCommunication sends the
 * first one and logs the calls and texts preferences along with it.
 */
using System;
using bellalio;
using Cats = Vernacular.Catalog;

namespace FitnessBandCore
{
    public class SetVibrationCommunication : BluetoothCommunication
    {
        public SetVibrationCommunication(BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection) : base(commManager, connection)
        {
            // Packets are built only when BleConnectionWearable is null, which is the same case in
            // which StartCommunication sends them; otherwise it finishes at once.
            if (BleConnectionWearable == null) {
                Packets = FitnessBandDataHelper.CreateSetVibrationPackets();
            }
        }


        byte[][] Packets {
            get;
            set;
        }

        public override void StartCommunication()
        {
            base.StartCommunication();
            if (BleConnectionWearable == null) {
                FitnessBandDataHelper.LogBytesSent(Packets[0]);
                String log = "SEND_VIBRATION_SETTING packet:" + Packets[0][18];

                log += " Calls On Device:" + UserPrefs.GetBool(PrefConsts.CALLS_ON_DEVICE);
                log += " Texts On Device:" + UserPrefs.GetBool(PrefConsts.TEXTS_ON_DEVICE);
                Logger.L("Bluetooth", log);

                BluetoothCommManager.SendBytesToFitnessBand (Packets[0]);
            } else {
                Finish();
            }
        }

		public override void CommunicationReceived(byte[] bytes)
		{
			base.CommunicationReceived(bytes);
			if (FitnessBandDataHelper.HeadersMatch(bytes, FitnessBandConsts.RETURN_SET_VIBRATION))
			{
				bool hasError = false;
                // Bytes 4 and 5 reading 'O' and 'K' count as success. Any other value is logged as
                // an error, and the communication finishes either way.
                if (bytes[4] == (byte)'O' && bytes[5] == (byte)'K')
                {
                    BandCommunicationAnalytics.LogSuccessfulSetVibrationSync();
                }
                else
                {
					hasError = true;
                }

				if (hasError)
				{
					ErrorHelper.LogError(BleErrorCodes.GEN_NO_PID);
				}

				Logger.L("Bluetooth", "CommunicationReceived: Vibration packet 0");
                Finish();
			}
		}
    }
}
