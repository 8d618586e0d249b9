/*
 * Follows a band in PulseOn mode ("PDU") while it installs the heart-rate sensor's firmware. The
 * band reports on the DFU control point's notifications: [0x20, percent] for progress, [0x21] when
 * done, [0x22, code] on an error.
 */
namespace BleConnectionManager
{
    /// <summary>
    /// Built only through StartListening, since its constructor is private. It registers itself on
    /// the connection and removes itself on the complete or error status, so one instance follows
    /// one install.
    /// </summary>
    public class PulseOnStatusMonitor : DeviceReadCallback
    {
        public const byte STATUS_PROGRESS = 0x20;
        public const byte STATUS_COMPLETE = 0x21;
        public const byte STATUS_ERROR = 0x22;

        private IPulseOnStatusListener listener;

        private PulseOnStatusMonitor(IPulseOnStatusListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// With no connection, a link that is not connected, or no DFU control point, it reports
        /// FailedToConnect straight away and registers nothing. Otherwise the listener is added
        /// before notifications are turned on, so a status notified at once already has a receiver.
        /// </summary>
        public static void StartListening(BleConnectionWearable connection, IPulseOnStatusListener listener)
        {
            if (connection == null || !connection.IsConnected || connection.dfuControlPointCharacteristic == null)
            {
                listener.OnPulseOnError(PulseOnError.FailedToConnect);
                return;
            }
            connection.AddReceiveListener(new PulseOnStatusMonitor(listener));
            connection.TurnOnNotificationsForCharacteristic(connection.dfuControlPointCharacteristic);
        }

        /// <summary>
        /// Every read on the connection arrives here, so bytes from other characteristics and empty
        /// packets are dropped first.
        /// </summary>
        public void OnBytesReceivedFromDevice(BleConnection connection, byte[] bytes, string characteristicUuid)
        {
            if (!BleConnectionWearable.CHAR_DFU_CONTROL_POINT.Equals(characteristicUuid) || bytes == null || bytes.Length == 0)
            {
                return;
            }
            switch (bytes[0])
            {
                case STATUS_PROGRESS:
                    // A progress packet without its percent byte is ignored; for example, [0x20,
                    // 0x32] reports 50.
                    if (bytes.Length > 1)
                    {
                        listener.OnPulseOnProgress(bytes[1]);
                    }
                    break;
                case STATUS_COMPLETE:
                    // The monitor takes itself off before telling the listener, so later packets
                    // no longer reach it. Unknown first bytes match no case and are ignored.
                    connection.RemoveReceiveListener(this);
                    listener.OnPulseOnComplete();
                    break;
                case STATUS_ERROR:
                    connection.RemoveReceiveListener(this);
                    listener.OnPulseOnError(PulseOnError.ErrorReceived);
                    break;
            }
        }
    }
}
