/*
 * Sends the delete-data command through BluetoothCommManager and finishes when a reply whose
 * header matches RETURN_DELETE_DATA arrives. When a wearable connection is supplied, it finishes
 * at once without sending anything.
 */
using bellalio;


namespace FitnessBandCore {
    public class DeleteCommunication : BluetoothCommunication
    {
        public DeleteCommunication(BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection)
            :base(commManager, connection)
        {

        }

        public override void StartCommunication()
        {
            // Returning before base.StartCommunication means this path starts no watcher thread
            // and sends no syncer notification, and Started stays false.
            if (BleConnectionWearable != null)
            {
                Finish();
                return;
            }

            base.StartCommunication();

            if (BleConnectionWearable == null)
            {
                FitnessBandDataHelper.LogBytesSent(FitnessBandConsts.SEND_DELETE_DATA);
                Logger.L("Bluetooth", "SEND_DELETE_DATA");
                BluetoothCommManager.SendBytesToFitnessBand(FitnessBandConsts.SEND_DELETE_DATA);
            }
            else
            {
                Logger.L("Bluetooth", "NO DELETECOMMUNICATION ON IFIT PRO DEVICES");
                Finish();
            }
        }

        public override void CommunicationReceived(byte[] bytes)
        {
            base.CommunicationReceived(bytes);

            // Any other packet only resets the timeout clock through the base call and leaves the
            // exchange open.
            if (FitnessBandDataHelper.HeadersMatch(bytes, FitnessBandConsts.RETURN_DELETE_DATA))
            {
                Logger.L("Bluetooth", "RETURN_DELETE_DATA");
                Finish();
            }
        }
    }
}
