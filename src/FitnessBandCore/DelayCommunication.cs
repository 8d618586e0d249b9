/*
 * A queue entry that only waits: it starts like any communication, sleeps DelaySeconds on its own
 * thread and then calls Finish.
 */
using bellalio;

using System.Threading;

namespace FitnessBandCore {
    public class DelayCommunication : BluetoothCommunication
    {
        private int DelaySeconds;

        public DelayCommunication(BluetoothCommManager commManager, BleConnectionManager.BleConnectionWearable connection, int delaySeconds)
            :base(commManager, connection)
        {
            DelaySeconds = delaySeconds;
        }

        public override void StartCommunication()
        {
            base.StartCommunication();

            new Thread(()=>{
                Logger.L("FitnessBandService", "Delaying BLE communication for " + DelaySeconds + " seconds");
                Thread.Sleep(DelaySeconds * 1000);
                Finish();
            }).Start();
        }

        public override void CommunicationReceived(byte[] bytes)
        {
            base.CommunicationReceived(bytes);
        }

        public override int TimeoutAfterSeconds()
        {
            // One second past the sleep, so the watcher's deadline falls after Finish: with
            // DelaySeconds 5 the watcher waits 6 s, finds Finished true and skips Timeout.
            return DelaySeconds+1;
        }
    }
}
