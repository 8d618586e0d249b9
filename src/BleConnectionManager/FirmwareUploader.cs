/*
 * Drives a firmware update of a BLE wearable over two characteristics of a BleConnectionWearable,
 * and converts Intel HEX text into raw image bytes. UploadToWearable registers an uploader as the
 * connection's receive listener, then sends the start request and a 12-byte size packet. After
 * that, each success reply arriving in OnBytesReceivedFromDevice triggers the next stage: init
 * packets, image transfer, validation, then activate and reset. The image goes out in batches of
 * 20-byte writes, and each later batch is released by a packet receipt notification; two
 * lock-guarded flags keep only one batch running at a time. After requests that await an answer, a
 * ten-second watchdog compares a shared reply counter and fails the update if nothing arrived.
 * BinaryConverter parses HEX records in two passes, first sizing the output array and then filling
 * it.
 */
using System;
using System.IO;
using Android.Bluetooth;
using System.Threading.Tasks;

namespace BleConnectionManager
{
    /// <summary>
    /// Implements DeviceReadCallback so the connection hands it incoming notifications.
    /// UploadToWearable creates one instance per update, and that instance carries all the state of
    /// that update.
    /// </summary>
    public class FirmwareUploader : DeviceReadCallback
    {
        /// <summary>
        /// Passed to IFirmwareUpdateListener.OnError. NullControlPointCharacteristic is also
        /// reported when the link drops during the opening delays of UploadToWearable.
        /// </summary>
        public enum UpdateError
        {
            NullControlPointCharacteristic,
            ErrorWhileInitializing,
            ErrorWhileTransferring,
            ErrorWhileValidating,
        };

        /// <summary>
        /// Reported through OnUpdateEvent in stage order: Enabling before the start request,
        /// Initializing before the init packets, StartingTransfer after the packet counts are
        /// computed, TransferComplete on the image-received reply, and UpdateComplete just before
        /// the activate request.
        /// </summary>
        public enum UpdateEvent
        {
            Enabling,
            Initializing,
            StartingTransfer,
            TransferComplete,
            UpdateComplete,
        }


        /// <summary>
        /// Request opcodes, written as the first byte to dfuControlPointCharacteristic. Replies
        /// headed by RESPONSE_CODE echo the opcode in their second byte.
        /// </summary>
        private const byte START_DFU_REQUEST = 0x01;
        private const byte INITIALIZE_DFU_PARAMETERS_REQUEST = 0x02;
        private const byte RECEIVE_FIRMWARE_IMAGE_REQUEST = 0x03;
        private const byte VALIDATE_FIRMWARE_REQUEST = 0x04;
        private const byte ACTIVATE_AND_RESET_REQUEST = 0x05;
        private const byte RESET_REQUEST = 0x06;

        /// <summary>
        /// First byte of an incoming message. RESPONSE_CODE heads a reply laid out as opcode then
        /// status, while PACKET_RECEIPT_NOTIFICATION_RESPONSE asks for the next image batch.
        /// </summary>
        private const byte RESPONSE_CODE = 0x10;
        private const byte PACKET_RECEIPT_NOTIFICATION_RESPONSE = 0x11;

        /// <summary>
        /// Second byte of INITIALIZE_DFU_PARAMETERS_REQUEST, sent before and after metaData.
        /// </summary>
        private const byte START_INIT_PACKET = 0x00;
        private const byte END_INIT_PACKET = 0x01;

        private const byte PACKET_RECEIPT_NOTIFICATION_REQUEST = 0x08;
        /// <summary>
        /// Used both as the count sent in the notification request and as the batch size in
        /// DfuPacketNext. The two uses must stay equal so that each notification lines up with one
        /// finished batch.
        /// </summary>
        private const byte PACKETS_NOTIFICATION_INTERVAL = 0x0A;

        /// <summary>
        /// Image type byte of the start request. UploadToWearable picks SOFTDEVICE_AND_BOOTLOADER
        /// when isBootloader is set, and APPLICATION otherwise.
        /// </summary>
        private const byte SOFTDEVICE_AND_BOOTLOADER = 0x03;
        private const byte APPLICATION = 0x04;

        /// <summary>
        /// Milliseconds DfuPacketNext waits before each bootloader packet.
        /// </summary>
        public const int DEFAULT_TRANSFER_DELAY = 25;
        public const int LONG_TRANSFER_DELAY = 75;
        /// <summary>
        /// Milliseconds ExpectReply waits for any reply before failing the update.
        /// </summary>
        public const int REPLY_TIMEOUT = 10000;
        
        private FirmwareDownloader.File file;
        private BleConnectionWearable connection;
        /// <summary>
        /// binData is sent in 20-byte packets and metaData whole in DfuInitPackets. bootloaderData
        /// is read only when isBootloader is set; the null check in DfuPacketStart lets it be null
        /// otherwise.
        /// </summary>
        private byte[] binData;
        private byte[] metaData;
        private byte[] bootloaderData;

        /// <summary>
        /// Total and already-sent packet counts for binData. Both are set in DfuPacketStart, and
        /// only DfuPacketNext advances the sent count.
        /// </summary>
        private int numPackets = 0;
        private int packetCt = 0;

		/// <summary>
		/// Set by UploadToWearable. It selects the start-request type, the layout of the size
		/// packet, and whether bootloaderData follows binData.
		/// </summary>
		public bool isBootloader;

		/// <summary>
		/// Same pair of counts for bootloaderData; numBoots stays 0 when bootloaderData is null.
		/// </summary>
		private int numBoots = 0;
		private int bootCt = 0;

        /// <summary>
        /// Dereferenced without a null check by every stage and error path, so UploadToWearable
        /// sets it right after construction.
        /// </summary>
        public IFirmwareUpdateListener updateListener;

        private const bool shouldWait = true;

        /// <summary>
        /// packetLock guards packetIsTransferring and packetIsPending. Together they stop
        /// DfuPacketNext from running twice at once when a receipt notification arrives while a
        /// batch is still being written.
        /// </summary>
        private object packetLock = new object();
        private bool packetIsTransferring = false;
        private bool packetIsPending = false;
        /// <summary>
        /// Count of messages received on the watched characteristic. ExpectReply only compares
        /// snapshots of it, so any message of any kind counts as a reply.
        /// </summary>
        private int replies = 0;

        public FirmwareUploader(FirmwareDownloader.File file, BleConnectionWearable connection,
            byte[] binData, byte[] metaData, byte[] bootloaderData)
        {
            this.file = file;
            this.connection = connection;
            this.binData = binData;
            this.metaData = metaData;
            this.bootloaderData = bootloaderData;
        }

        /// <summary>
        /// Waits 2 s, enables notifications on the control point, waits 4.5 s more and then, if
        /// still connected, writes two bytes equal to START_DFU_REQUEST and APPLICATION. No
        /// listener is registered here, so nothing handles the reply.
        /// </summary>
        public static async Task EnableDfuMode(BleConnectionWearable connection)
        {
            await Task.Delay(2000);
            connection.TurnOnNotificationsForCharacteristic(connection.dfuControlPointCharacteristic);
            await Task.Delay(4500);
            if (connection.IsConnected)
            {
                connection.SendBytesToDevice(new byte[] { 0x01, 0x04 }, connection.dfuControlPointCharacteristic, GattWriteType.Default);
            }
        }

        /// <summary>
        /// Same timing and checks as EnableDfuMode, but the first byte written is RESET_REQUEST.
        /// </summary>
        public static async Task ResetDevice(BleConnectionWearable connection)
        {
            await Task.Delay(2000);
            connection.TurnOnNotificationsForCharacteristic(connection.dfuControlPointCharacteristic);
            await Task.Delay(4500);
            if (connection.IsConnected)
            {
                connection.SendBytesToDevice(new byte[] { RESET_REQUEST, 0x04 }, connection.dfuControlPointCharacteristic, GattWriteType.Default);
            }

        }

        /// <summary>
        /// A band that stops answering the control point fails the update: with no reply within
        /// REPLY_TIMEOUT the error is reported and the link dropped, as for an error reply.
        /// </summary>
        private async void ExpectReply(UpdateError error)
        {
            // Snapshot taken before the wait. Because this method is async void, the caller
            // continues at once and each call arms its own independent timer, so every batch
            // starts a new ten-second check.
            int before = replies;
            await Task.Delay(REPLY_TIMEOUT);
            if (replies == before && connection.IsConnected)
            {
                updateListener.OnError(error);
                connection.RemoveReceiveListener(this);
                connection.Disconnect();
            }
        }

        /// <summary>
        /// Writes the low length bytes of value into data starting at index, least significant byte
        /// first. For example, 70000 (0x11170) with length 4 gives 0x70, 0x11, 0x01, 0x00.
        /// </summary>
        private static void SetIntBackwards(byte[] data, int index, int length, int value)
        {
            for (int i = 0; i < length; ++i)
            {
                byte currentByte = (byte)((value >> (i * 8)) % 256);
                data[index + i] = currentByte;
            }
        }

        /// <summary>
        /// Runs on the success reply to the start request. It sends the start-init request, then
        /// metaData on the packet characteristic, then the end-init request, with fixed 4.5 s
        /// pauses between writes. It then arms the watchdog for the init reply.
        /// </summary>
        private async void DfuInitPackets()
        {
            System.Console.WriteLine("Majora 2");
            updateListener.OnUpdateEvent(UpdateEvent.Initializing);
            connection.SendBytesToDevice(new byte[] { INITIALIZE_DFU_PARAMETERS_REQUEST, START_INIT_PACKET }, connection.dfuControlPointCharacteristic, GattWriteType.Default);
            await Task.Delay(4500); // wait for start init send
            SendDFUPacketBytesToDevice(connection, metaData);
            await Task.Delay(4500); // wait for end init send
            connection.SendBytesToDevice(new byte[] { INITIALIZE_DFU_PARAMETERS_REQUEST, END_INIT_PACKET }, connection.dfuControlPointCharacteristic, GattWriteType.Default);
            ExpectReply(UpdateError.ErrorWhileInitializing);
        }

        private async void DfuPacketStart()
        {
            System.Console.WriteLine("Majora 3");
            // Asks for a receipt notification every PACKETS_NOTIFICATION_INTERVAL packets; the
            // interval byte is followed by a zero byte.
            connection.SendBytesToDevice(new byte[] { PACKET_RECEIPT_NOTIFICATION_REQUEST, PACKETS_NOTIFICATION_INTERVAL, 0x00 }, connection.dfuControlPointCharacteristic, GattWriteType.Default);
            await Task.Delay(4500);
            connection.SendBytesToDevice(new byte[] { RECEIVE_FIRMWARE_IMAGE_REQUEST}, connection.dfuControlPointCharacteristic, GattWriteType.Default);
            await Task.Delay(4500);
            System.Console.WriteLine("Majora packets");
            // Packets are 20 bytes with a shorter last one. A 1005-byte image gives 51 packets,
            // and the last holds 5 bytes.
            numPackets = (int)Math.Ceiling((double)binData.Length / 20);
            if (bootloaderData != null)
            {
                numBoots = (int)Math.Ceiling((double)bootloaderData.Length / 20);
            }
            packetCt = 0;
			bootCt = 0;
            updateListener.OnUpdateEvent(UpdateEvent.StartingTransfer);
            // Both flags are cleared so the first DfuPacketNextStart call always starts a batch.
            packetIsTransferring = false;
            packetIsPending = false;
            DfuPacketNextStart(); // kick off the chain
        }
        
        /// <summary>
        /// Entry point for each batch request, from DfuPacketStart and from every receipt
        /// notification. It starts a batch if none is running; otherwise it marks one as owed so
        /// DfuPacketNextEnd sends it. Only one owed batch is remembered, however many notifications
        /// arrive meanwhile.
        /// </summary>
        private void DfuPacketNextStart()
        {
            bool startSendingData = false;
            lock (packetLock)
            {
                if (!packetIsTransferring)
                {
                    packetIsPending = false;
                    packetIsTransferring = true;
                    startSendingData = true;
                }
                else
                {
                    packetIsPending = true;
                }
            }
            if (startSendingData)
            {
                DfuPacketNext();
            }
        }

        /// <summary>
        /// Called at the end of every batch. It clears the running flag and, if a request came in
        /// meanwhile, runs the owed batch at once on the same call chain.
        /// </summary>
        private void DfuPacketNextEnd()
        {
            bool startSendingData = false;
            lock (packetLock)
            {
                packetIsTransferring = false;
                // this indicates that data came while we were sending stuff, so send it now
                if (packetIsPending)
                {
                    packetIsPending = false;
                    packetIsTransferring = true;
                    startSendingData = true;
                }
            }
            if (startSendingData)
            {
                DfuPacketNext();
            }
        }

        /// <summary>
        /// Sends one batch: up to PACKETS_NOTIFICATION_INTERVAL image packets starting at packetCt.
        /// Once the image is exhausted and isBootloader is set, it then sends up to the same number
        /// of bootloader packets. With 47 image packets, the fifth batch sends packets 40 to 46 and
        /// then, in the same call, bootloader packets 0 to 9.
        /// </summary>
        private async void DfuPacketNext()
        {
                int packetsToSend = packetCt + PACKETS_NOTIFICATION_INTERVAL;
                while (packetCt < packetsToSend && packetCt < numPackets)
                {
                    int length = 20;
                    if (packetCt == numPackets - 1 && (binData.Length % 20) != 0)
                    {
                        length = binData.Length % 20;
                    }
                    byte[] dataBuffer = new byte[length];
                    for (int i = 0; i < length; i++)
                    {
                        dataBuffer[i] = binData[packetCt * 20 + i];
                    }

                    SendDFUPacketBytesToDevice(connection, dataBuffer);
                    packetCt++;
                }
                // Image batches end on multiples of 10 except the last, so progress is reported
                // every third batch (30, 60, and so on). A final count such as 47 is not reported.
                if (packetCt % 30 == 0)
                {
                    System.Console.WriteLine("packetCt = " + packetCt + " out of " + numPackets);
                    updateListener.OnUploadProgress((float)packetCt / numPackets);
                }


                // After transfering the application, transfer the bootloader
                if (isBootloader && packetCt >= numPackets)
                {
                    // bootCt is zero only on the first bootloader batch.
                    if (bootCt == 0)
                    {
                        System.Console.WriteLine("Majora bootloader start");
                    }

                    int bootsToSend = bootCt + PACKETS_NOTIFICATION_INTERVAL;
                    while (bootCt < bootsToSend && bootCt < numBoots)
                    {
                        // Each bootloader packet is preceded by a DEFAULT_TRANSFER_DELAY pause,
                        // whereas image packets are written back to back.
                        await Task.Delay(DEFAULT_TRANSFER_DELAY);
                        int length = 20;
                        if (bootCt == numBoots - 1 && (bootloaderData.Length % 20) != 0)
                        {
                            length = bootloaderData.Length % 20;
                        }
                        byte[] dataBuffer = new byte[length];
                        for (int i = 0; i < length; i++)
                        {
                            dataBuffer[i] = bootloaderData[bootCt * 20 + i];
                        }

                        SendDFUPacketBytesToDevice(connection, dataBuffer);

                        // Checked before bootCt is incremented, so progress is reported at packets
                        // 0, 30, 60 and so on, as a fraction of numBoots.
                        if (bootCt % 30 == 0)
                        {
                            updateListener.OnUploadProgress((float)bootCt / (float)numBoots);

                            System.Console.WriteLine("" + bootCt + " packets transfered out of " + numBoots);
                        }
                        bootCt++;
                    }
                }
                // Arms a watchdog after every batch, then releases the flags through
                // DfuPacketNextEnd, which runs any owed batch. A call made after all packets are
                // sent writes nothing but still arms the watchdog.
                ExpectReply(UpdateError.ErrorWhileTransferring);
                DfuPacketNextEnd();
        }

        /// <summary>
        /// Runs on the image-received success reply; the watchdog reports ErrorWhileValidating if
        /// nothing answers.
        /// </summary>
        private void DfuValidateFirmware()
        {
            System.Console.WriteLine("Majora 4");
            connection.SendBytesToDevice(new byte[]{VALIDATE_FIRMWARE_REQUEST}, connection.dfuControlPointCharacteristic, GattWriteType.Default);
            ExpectReply(UpdateError.ErrorWhileValidating);
        }

        /// <summary>
        /// Final stage: UpdateComplete is reported before the activate request is written. The
        /// listener is then removed, so no later message reaches this instance, and no watchdog is
        /// armed.
        /// </summary>
        private void DfuActivateAndReset()
        {
            updateListener.OnUpdateEvent(UpdateEvent.UpdateComplete);
            System.Console.WriteLine("Majora 5");
            connection.SendBytesToDevice(new byte[] { ACTIVATE_AND_RESET_REQUEST }, connection.dfuControlPointCharacteristic, GattWriteType.Default);
            System.Console.WriteLine("Majora end");
            connection.RemoveReceiveListener(this);
        }

        /// <summary>
        /// Dispatches replies by their first two bytes. Status 0x01 advances to the next stage, any
        /// larger status reports the matching error, and status 0x00 does nothing. The connection
        /// parameter shadows the field; only the closing check uses the parameter.
        /// </summary>
        public void OnBytesReceivedFromDevice(BleConnection connection, byte[] bytes, string characteristicUuid)
        {
            // Only messages on this one UUID, compared case-insensitively, are counted or acted
            // on.
            if (characteristicUuid.ToUpper() == "00001531-1212-EFDE-1523-785FEABCD123")
            {
                // Counted before parsing, so an unrecognised or short message still satisfies any
                // pending watchdog.
                replies++;
                if (bytes.Length >= 3 && bytes[0] == RESPONSE_CODE && bytes[1] == START_DFU_REQUEST)
                {
                    if (bytes[2] > 0x01)
                    {
                        Console.WriteLine("DFU FAILURE on START DFU");
                        updateListener.OnError(UpdateError.ErrorWhileInitializing);
                    }
                    else if (bytes[2] == 0x01)
                    {
                        DfuInitPackets();
                    }
                }
                else if (bytes.Length >= 3 && bytes[0] == RESPONSE_CODE && bytes[1] == INITIALIZE_DFU_PARAMETERS_REQUEST)
                {
                    if (bytes[2] > 0x01)
                    {
                        Console.WriteLine("DFU FAILURE on INIT PACKETS");
                        updateListener.OnError(UpdateError.ErrorWhileInitializing);
                    }
                    else if (bytes[2] == 0x01)
                    {
                        DfuPacketStart();
                    }
                } else if (bytes.Length >= 1 && bytes[0] == PACKET_RECEIPT_NOTIFICATION_RESPONSE) {
                    // A receipt notification needs only its first byte. It requests the next
                    // batch, which is deferred if one is still being written.
                    DfuPacketNextStart();
                }
                else if (bytes.Length >= 3 && bytes[0] == RESPONSE_CODE && bytes[1] == RECEIVE_FIRMWARE_IMAGE_REQUEST)
                {
                    if (bytes[2] > 0x01)
                    {
                        Console.WriteLine("DFU FAILURE on PACKETS");
                        updateListener.OnError(UpdateError.ErrorWhileTransferring);
                    }
                    else if (bytes[2] == 0x01)
                    {
                        updateListener.OnUpdateEvent(UpdateEvent.TransferComplete);
                        DfuValidateFirmware();
                    }
                } else if (bytes.Length >= 3 && bytes[0] == RESPONSE_CODE && bytes[1] == VALIDATE_FIRMWARE_REQUEST)
                {
                    if (bytes[2] > 0x01)
                    {
                        Console.WriteLine("DFU FAILURE on VALIDATE FIRMWARE");
                        updateListener.OnError(UpdateError.ErrorWhileValidating);
                    }
                    else if (bytes[2] == 0x01)
                    {
                        DfuActivateAndReset();
                    }
                }
                // After any error reply, or once the link is down, this instance stops listening
                // and the link is closed if still open. An error status qualifies whatever opcode
                // it carries, recognised or not.
                if ((bytes.Length >= 3 && bytes[0] == RESPONSE_CODE && bytes[2] > 0x01) || !connection.IsConnected)
                {
                    connection.RemoveReceiveListener(this);
                    if (connection.IsConnected)
                    {
                        connection.Disconnect();
                    }
                }
            }
        }


        /// <summary>
        /// Upload the correct firmware to a wearble using the standard Nordic protocol.
        /// </summary>
        public async static void UploadToWearable(FirmwareDownloader.File file, BleConnectionWearable connection, byte[] binData, byte[] metaData, byte[] bootloaderData, IFirmwareUpdateListener updateListener)
        {
            System.Console.WriteLine("Majora Start");
            bool isBootloader = FirmwareDownloader.IsFileSoftDeviceAndBootloader(file);
            FirmwareUploader fwUploader = new FirmwareUploader(file, connection, binData, metaData, bootloaderData);
            fwUploader.isBootloader = isBootloader;
            fwUploader.updateListener = updateListener;
            // Registered before the first write so the reply to the start request reaches this
            // uploader. From here on, OnBytesReceivedFromDevice drives every later stage.
            connection.AddReceiveListener(fwUploader);
            
            // Both checks report NullControlPointCharacteristic, even when the only cause is a
            // dropped link.
            await Task.Delay(4500);
            if (!connection.IsConnected || connection.dfuControlPointCharacteristic == null)
            {
                updateListener.OnError(UpdateError.NullControlPointCharacteristic);
                return;
            }
            connection.TurnOnNotificationsForCharacteristic(connection.dfuControlPointCharacteristic);
            await Task.Delay(4500);
            if (!connection.IsConnected)
            {
                updateListener.OnError(UpdateError.NullControlPointCharacteristic);
                return;
            }
            System.Console.WriteLine("uploading to wearable BAM BABY!!!");
            byte type = APPLICATION;
            if (isBootloader)
            {
                type = SOFTDEVICE_AND_BOOTLOADER;
            }
            updateListener.OnUpdateEvent(UpdateEvent.Enabling);
            // The size packet follows the start request after a fixed 2 s pause, and goes on the
            // packet characteristic rather than the control point.
            connection.SendBytesToDevice(new byte[] { START_DFU_REQUEST, type }, connection.dfuControlPointCharacteristic, GattWriteType.Default);
            await Task.Delay(2000);
            // Total length of image files.
            byte[] dataBuffer = new byte[12];
            // The 12-byte packet holds three 4-byte least-significant-first slots. An application
            // image fills only bytes 8 to 11. With isBootloader set, binData's length goes in
            // bytes 0 to 3 and bootloaderData's in 4 to 7, leaving 8 to 11 zero.
            if (!isBootloader)
            {
                int byteLength = binData.Length;
                SetIntBackwards(dataBuffer, 8, 4, byteLength);
            }
            else
            {
                int byteLength = binData.Length;
                SetIntBackwards(dataBuffer, 0, 4, byteLength);

                int bootLength = bootloaderData.Length;
                SetIntBackwards(dataBuffer, 4, 4, bootLength);
            }
            SendDFUPacketBytesToDevice(connection, dataBuffer);
            // This watchdog covers the start-request reply, whose success triggers DfuInitPackets.
            fwUploader.ExpectReply(UpdateError.ErrorWhileInitializing);
            await Task.Delay(4500);
            // Read after a further 4.5 s; unless the result arrives on the watched UUID,
            // OnBytesReceivedFromDevice ignores it.
            connection.ReadCharacteristic(connection.dfuVersionCharacteristic);
        }

        /// <summary>
        /// All image, metadata and size data go through the packet characteristic, while requests
        /// go to the control point. Returns SendBytesToDevice's result, which the callers here
        /// discard.
        /// </summary>
        private static bool SendDFUPacketBytesToDevice(BleConnectionWearable connection, byte[] packet)
        {
            return connection.SendBytesToDevice(packet, connection.dfuPacketCharacteristic, GattWriteType.Default);
        }

      
    }

    /// <summary>
    /// Converts Intel HEX text, given as ASCII bytes, into a flat binary image.
    /// </summary>
    public static class BinaryConverter
    {
        /// <summary>
        /// Maps one uppercase hex digit to its value: 'A' (0x41) gives 10 and '0' gives 0. Bytes
        /// below '0' give 0xFF.
        /// </summary>
        private static byte Ascii2Char(byte ascii)
        {
            if (ascii >= 0x41) // A - F (uppercase)
                return (byte)(ascii - 0x37);
            if (ascii >= 0x30) // 0 - 9
                return (byte)(ascii - 0x30);
            return 0xFF;
        }

        /// <summary>
        /// Combines the two digits at pointer, high digit first: "3F" gives 0x3F.
        /// </summary>
        private static byte ReadByte(byte[] hex, int pointer)
        {
            byte high = Ascii2Char(hex[pointer]);
            byte low = Ascii2Char(hex[pointer + 1]);
            return (byte)((high << 4) | low);
        }

        /// <summary>
        /// Reads four digits as a big-endian 16-bit value: "1A00" gives 0x1A00.
        /// </summary>
        private static ushort ReadAddress(byte[] hex, int pointer)
        {
            byte high = ReadByte(hex, pointer);
            byte low = ReadByte(hex, pointer + 2);
            return (ushort)((high << 8) | low);
        }

        /// <summary>
        /// First pass over the records. It counts data bytes with the same rules HexToBin uses to
        /// copy them, so the array sized from its result fits exactly. Returns 0 for null or empty
        /// input, or for any record not starting with ':'. Checksums are never verified.
        /// </summary>
        private static int CalculateBinLength(byte[] hex)
        {
            if (hex == null || hex.Length == 0)
                return 0;

            int bytesCount = 0;
            int hexSize = hex.Length;

            int pointer = 0;

            // Holds the full base address; the continuity checks compare only its upper 16 bits.
            uint binAddressBase = 0;

            // simple parser to calculate binary length
            do
            {
                byte separator = hex[pointer];
                pointer++;
                if (separator != (byte)':')
                    return 0;   // error: record must start with ':'

                byte lineLength = ReadByte(hex, pointer);
                pointer += 2;

                ushort lineOffset = ReadAddress(hex, pointer);
                pointer += 4;

                byte type = ReadByte(hex, pointer);
                pointer += 2;

                switch (type)
                {
                    case 0x04: // base address for linear address
                        {
                            uint newBase = ReadAddress(hex, pointer);
                            // Once data has been counted, a new linear base must be exactly the
                            // next 64 KiB block. After base 0x0001, a base of 0x0002 continues,
                            // but 0x0003 ends the count.
                            if (bytesCount > 0 && newBase != ((binAddressBase >> 16) + 1))
                                return bytesCount;          // stop at nonlinear address change
                            binAddressBase = newBase << 16;
                            break;
                        }

                    case 0x02: // base address for segment (<<4)
                        {
                            // A segment base is shifted left by 4, and only its upper 16 bits must
                            // be the next block. Segment 0x2000 gives 0x20000, which is accepted
                            // after a base in block 1.
                            uint newBase = (uint)(((uint)ReadAddress(hex, pointer)) << 4);
                            if (bytesCount > 0 && (newBase >> 16) != ((binAddressBase >> 16) + 1))
                                return bytesCount;          // stop at nonlinear address change
                            binAddressBase = newBase;
                            break;
                        }

                    case 0x00: // data
                        {
                            // The whole record is kept or dropped by its start address. Offset
                            // 0x0FF0 under base 0 is dropped entirely even though its bytes reach
                            // past 0x1000, while offset 0x1000 is kept.
                            if (binAddressBase + lineOffset >= ((int)0x1000))        // skip bootloader address
                                bytesCount += lineLength;
                            break;
                        }
                }

                // Every record type, base records included, is skipped here by its declared length
                // in hex digits, which is twice the byte count.
                pointer += (lineLength << 1);  // skip data block
                pointer += 2;   // not interested in checksum, skip it

                // Accepts CR LF, LF alone, or no break between records. The loop ends when the
                // pointer reaches the end of the input.
                if (pointer < hexSize && hex[pointer] == 0x0D)
                    pointer++;
                if (pointer < hexSize && hex[pointer] == 0x0A)
                    pointer++;
            }
            while (pointer < hexSize);
            return bytesCount;
        }

        /// <summary>
        /// Second pass with the same record rules as CalculateBinLength. It copies the kept data
        /// bytes in file order, not by address, into an array of the computed size. Returns null if
        /// a record lacks ':', and at a discontinuous base change returns what has been copied so
        /// far.
        /// </summary>
        public static byte[] HexToBin(byte[] hex)
        {
            int binLength = CalculateBinLength(hex);
            int hexSize = hex.Length;

            int pointer = 0;
            int bytesCount = 0;

            uint binAddressBase = 0;

            byte[] bin = new byte[binLength];
            int binPointer = 0;
          
            do
            {
                byte separator = hex[pointer];
                pointer++;
                if (separator != (byte)':')
                    return null;        // error: record must start with ':'
                
                byte lineLength = ReadByte(hex, pointer);
                pointer += 2;

                ushort lineOffset = ReadAddress(hex, pointer);
                pointer += 4;

                byte type = ReadByte(hex, pointer);
                pointer += 2;

                switch (type)
                {
                    case 0x04: // base address for linear address
                        {
                            uint newBase = ReadAddress(hex, pointer);
                            // Unlike in CalculateBinLength, base records advance the pointer
                            // inside their own case, so the default case below skips only the
                            // other record types.
                            pointer += 4;
                            if (bytesCount > 0 && newBase != ((binAddressBase >> 16) + 1))
                                return TruncateArray(bin, bytesCount);          // stop at nonlinear address change
                            binAddressBase = newBase << 16;
                            break;
                        }

                    case 0x02: // base address for segment (<<4)
                        {
                            uint newBase = (uint)(((uint)ReadAddress(hex, pointer)) << 4);
                            pointer += 4;
                            if (bytesCount > 0 && (newBase >> 16) != ((binAddressBase >> 16) + 1))
                                return TruncateArray(bin, bytesCount);          // stop at nonlinear address change
                            binAddressBase = newBase;
                            break;
                        }

                    case 0x00: // data
                        {
                            if (binAddressBase + lineOffset >= ((int)0x1000))        // skip bootloader address
                            {
                                for (int i = 0; i < lineLength; i++)
                                {
                                    bin[binPointer] = ReadByte(hex, pointer);
                                    binPointer++;
                                    pointer += 2;
                                    bytesCount++;
                                }
                            }
                            else
                            {
                                pointer += (lineLength << 1);
                            }
                            break;
                        }

                    // End-of-file and any other record types are skipped by their length.
                    default:
                        pointer += (lineLength << 1);
                        break;
                }

                pointer += 2;   // not interested in checksum, skip it

                if (pointer < hexSize && hex[pointer] == 0x0D)
                    pointer++;
                if (pointer < hexSize && hex[pointer] == 0x0A)
                    pointer++;
            }
            while (pointer < hexSize);
            // bytesCount normally equals the computed length, so the array is returned without
            // copying.
            return TruncateArray(bin, bytesCount);
        }

        /// <summary>
        /// Returns sourceArr itself when it already has the requested length; otherwise returns a
        /// new array holding its first length bytes.
        /// </summary>
        private static byte[] TruncateArray(byte[] sourceArr, int length)
        {
            if (sourceArr.Length == length)
                return sourceArr;

            byte[] destArr = new byte[length];
            Array.Copy(sourceArr, destArr, length);
            return destArr;
        }
    }
}
