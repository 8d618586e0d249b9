/*
 * The link to a FitPro band. The band keeps its data in "files" (WearableIndex.FileType); the app
 * reads and writes whole files, and every reply reaches each IWearableListener as the filled
 * Wearable* record, with the packets of the exchange in its comms (sent first, then received).
 *
 * GATT: service 00001533-1412-efde-1523-785feabcd123; the app writes requests to 00001534-1412-...
 * (with response) and the band notifies replies on 00001535-1412-... . Battery: 0x180F/0x2A19.
 * Nordic DFU: service 00001530-1212-..., control point 1531, packet 1532, version 1534.
 *
 * Framing: each message (requests and replies alike) is at most 74 bytes and goes in 20-byte
 * packets as MessageSizeManager splits it: an info packet [0xFE, 0x02, length, packet count], then
 * [number, size, payload <= 18] numbered 0, 1, ..., the last one numbered 0xFF.
 *
 * Message: [op, file type, arg, part, part count, data <= 69 bytes]. A file longer than 69 bytes
 * goes in several messages (parts 0 .. count-1, in order); its bytes are the parts' data joined.
 *   op 0x01 read: the request has no data; the band answers with the file.
 *   op 0x02 write: the request carries the file; the band answers with the file as it now holds it.
 *   op 0x03 error: the band's answer when it has no such file or cannot take it; data [code].
 *   op 0x04 console: a message to and from the treadmill console linked to the band (see
 *        BleConnectionWearableConsole); file type 0, arg the message's number.
 *   arg: the weekday 0 (Sunday) .. 6, or 0xFF for all days (DAY, HOUR, HEART_RATE); the file's
 *        index from the index file (WORKOUT); otherwise 0.
 *
 * Files (numbers little-endian; yy = year - 2000; "totals" = calories consumed s16, calories
 * burned s16, steps total, walk, run, cycle, other s32, meters total, walk, run s32, bpm u8: 37 bytes):
 *   INDEX           pairs [file index, file type]
 *   VERSION         three strings [length, ASCII] (CSEM library, ICON library, release), pair key u16
 *   SYSTEM_SETTINGS UI mode u16, [bit0 12-hour, bit1 buzzer, bit2 vibrator, bit3 metric], language,
 *                   LogTotals, Flag0, heart-rate interval u16, screen count, screens
 *   TIME            yy, month, day, hour, minute, second
 *   USER            stride cm u16, weight kg/10 u16, height cm u16, male 0/1, age, resting RMR u16
 *   GOAL            steps, walk, run, cycle s32, meters s32, calories consumed s16, burned s16,
 *                   move minutes u16, alert start hour, minute, end hour, minute
 *   CURRENT_TOTALS, OFFSET_TOTALS   totals
 *   MESSAGE         per message: day mask, hour, minute, text length, ASCII text, 0x00
 *   POPUP           type, text length, ASCII text (at most 61)
 *   WORKOUT         start yy, month, day, hour, minute, second; end the same; steps s32, meters s32,
 *                   calories s16, average and max kph*100 u16, minutes u16, per minute kph*10 u16, bpm
 *   DAY             per day: weekday, yy, month, day, totals
 *   HOUR            per day: weekday, yy, month, day, hour count, per hour: hour 0-23, totals
 *   SLEEP           count u16, per entry: yy, month, day, hour, minute, state (0 awake, 1 light, 2 deep)
 *   HEART_RATE      per day: weekday, yy, month, day, group count, per group: kind (HeartRateOpCode),
 *                   hour, minute, interval seconds u16, reading count, bpm each
 *   DEBUG           the band's debug bytes
 *
 * On connecting the link turns on the reply notifications and reads the index (it tells how many
 * workout files there are), then reports the device ready to communicate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.Bluetooth;

namespace BleConnectionManager
{
    public partial class BleConnectionWearable : BleConnection
    {
        /// <summary>
        /// The FitPro request and reply characteristics live under this service;
        /// OnServicesDiscovered looks all three up here, and Send refuses to run while the request
        /// characteristic is missing.
        /// </summary>
        public const string SRVC_FIT_PRO = "00001533-1412-efde-1523-785feabcd123";
        public const string CHAR_FIT_PRO_REQUEST = "00001534-1412-efde-1523-785feabcd123";
        public const string CHAR_FIT_PRO_REPLY = "00001535-1412-efde-1523-785feabcd123";
        /// <summary>
        /// These DFU characteristics are only looked up and exposed through the public properties;
        /// nothing in this class writes to them.
        /// </summary>
        public const string SRVC_DFU = "00001530-1212-efde-1523-785feabcd123";
        public const string CHAR_DFU_CONTROL_POINT = "00001531-1212-efde-1523-785feabcd123";
        public const string CHAR_DFU_PACKET = "00001532-1212-efde-1523-785feabcd123";
        public const string CHAR_DFU_VERSION = "00001534-1212-efde-1523-785feabcd123";

        /// <summary>
        /// The op byte opens every message. A reply keeps the op of its request, except OP_ERROR,
        /// which TakeMessage matches back to a pending read or write.
        /// </summary>
        private const byte OP_READ = 0x01;
        private const byte OP_WRITE = 0x02;
        private const byte OP_ERROR = 0x03;
        /// <summary>
        /// Sent as the arg byte to ask for every day at once. Deliver also tests the reply's arg
        /// against it to choose between the all-days and one-day DAY callbacks.
        /// </summary>
        private const byte ALL_DAYS = 0xFF;
        /// <summary>
        /// Five header bytes open each message: op, file type, arg, part number and part count.
        /// </summary>
        private const int HEADER_SIZE = 5;
        /// <summary>
        /// The file bytes that fit in one message after the header. With the 74-byte limit the
        /// header gives, that is 69, so a 150-byte file goes as parts of 69, 69 and 12 bytes.
        /// </summary>
        private const int PART_SIZE = MessageSizeManager.MAX_TOTAL_MSG_SIZE - HEADER_SIZE;

        /// <summary>
        /// A request waiting for its reply: when it went and the packets it took.
        /// </summary>
        private class Request
        {
            /// <summary>
            /// Set when Send builds the record, just before its packets are queued. Deliver reports
            /// the seconds from this moment to the reply's delivery as the data's delay.
            /// </summary>
            public DateTime sentAt = DateTime.Now;
            /// <summary>
            /// Every packet of the request, in sending order, so the delivered record can show the
            /// whole exchange.
            /// </summary>
            public List<WearableBaseData.Comm> comms = new List<WearableBaseData.Comm>();
        }

        /// <summary>
        /// The reply being received: its packets and the data of the parts so far.
        /// </summary>
        private class Reply
        {
            /// <summary>
            /// Taken from part 0's header. Later parts must carry the same file type and the part
            /// number in nextPart, or TakeMessage drops the reply.
            /// </summary>
            public byte op, fileType, arg;
            public int nextPart;
            /// <summary>
            /// The parts' data is appended here in order; the finished file is the whole stream.
            /// </summary>
            public MemoryStream data = new MemoryStream();
        }

        /// <summary>
        /// Guarded by its own lock rather than sync, so listeners can be added or removed while a
        /// reply is being decoded.
        /// </summary>
        private readonly List<IWearableListener> listeners = new List<IWearableListener>();
        /// <summary>
        /// Guards pending, reply, replyComms, merger and NumPacketsReturned, which both Send and
        /// the notification callback touch.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// Joins reply packets back into messages. Requests use a fresh splitter in Send, so
        /// outgoing framing never disturbs a half-received reply.
        /// </summary>
        private readonly MessageSizeManager merger = new MessageSizeManager();
        /// <summary>
        /// Requests still waiting for a reply, keyed by Key(op, file type, arg). A second request
        /// with the same key replaces the first, so its reply is matched to the latest one.
        /// </summary>
        private readonly Dictionary<int, Request> pending = new Dictionary<int, Request>();
        private IFitnessBandDb bandDb;
        private BluetoothGattCharacteristic requestCharacteristic;
        private BluetoothGattCharacteristic replyCharacteristic;
        /// <summary>
        /// Null when no reply is in progress. The first packet of a reply creates it, and it is
        /// handed to the delivered record and reset once the last part arrives or the reply is
        /// dropped.
        /// </summary>
        private List<WearableBaseData.Comm> replyComms;
        /// <summary>
        /// The message being assembled. Part 0 creates it, and it goes back to null when the reply
        /// completes, is dropped or the link goes down.
        /// </summary>
        private Reply reply;
        /// <summary>
        /// The last index read. It stays null until the first INDEX reply and again after a
        /// disconnect, and that null is how Deliver recognises the first index of a connection.
        /// </summary>
        private WearableIndex index;
        /// <summary>
        /// The last VERSION reply; nothing clears it on disconnect.
        /// </summary>
        private WearableVersion version;

        /// <summary>
        /// The bandDb argument is only stored here.
        /// </summary>
        public BleConnectionWearable(BleDevice bleDevice, DeviceConnectionCallback callbacks, BleLogger logger, IFitnessBandDb bandDb)
            : base(bleDevice, callbacks, logger)
        {
            this.bandDb = bandDb;
        }

        public BluetoothGattCharacteristic dfuControlPointCharacteristic { get; private set; }
        public BluetoothGattCharacteristic dfuPacketCharacteristic { get; private set; }
        public BluetoothGattCharacteristic dfuVersionCharacteristic { get; private set; }

        /// <summary>
        /// Packets received of the current reply (0 until its first packet).
        /// </summary>
        public int NumPacketsReturned { get; private set; }

        /// <summary>
        /// Workout files in the band's index, as read on connecting.
        /// </summary>
        public int NumWorkoutFiles
        {
            // Zero until the index has been read, because WorkoutIndexes returns an empty array
            // while index is null.
            get { return WorkoutIndexes().Length; }
        }

        /// <summary>
        /// The heart-rate sensor's (CSEM) library version from the last version read; empty before.
        /// </summary>
        public string CSEMVersion
        {
            // Guards both a missing version read and a version whose first string is null.
            get { return version != null && version.csemLibraryVersion != null ? version.csemLibraryVersion : string.Empty; }
        }

        public void AddListener(IWearableListener listener)
        {
            lock (listeners)
            {
                // A listener already added is not added twice, so it gets each callback once.
                if (!listeners.Contains(listener))
                    listeners.Add(listener);
            }
        }

        public void RemoveListener(IWearableListener listener)
        {
            lock (listeners)
            {
                listeners.Remove(listener);
            }
        }

        #region requests

        /// <summary>
        /// The same index read runs on every connect from OnDescriptorWrite; its first reply is
        /// what reports the device ready.
        /// </summary>
        public void GetIndex() { Read(WearableIndex.FileType.INDEX, 0); }
        public void GetVersion() { Read(WearableIndex.FileType.VERSION, 0); }
        public void GetTime() { Read(WearableIndex.FileType.TIME, 0); }
        public void GetUser() { Read(WearableIndex.FileType.USER, 0); }
        public void GetGoal() { Read(WearableIndex.FileType.GOAL, 0); }
        public void GetSystem() { Read(WearableIndex.FileType.SYSTEM_SETTINGS, 0); }
        public void GetCurrentTotals() { Read(WearableIndex.FileType.CURRENT_TOTALS, 0); }
        public void GetOffsetTotals() { Read(WearableIndex.FileType.OFFSET_TOTALS, 0); }
        public void GetMessages() { Read(WearableIndex.FileType.MESSAGE, 0); }
        public void GetSleep() { Read(WearableIndex.FileType.SLEEP, 0); }
        public void GetDebugFile() { Read(WearableIndex.FileType.DEBUG, 0); }

        /// <param name="weekday">0 (Sunday) to 6.</param>
        public void GetDailyOneDay(int weekday) { Read(WearableIndex.FileType.DAY, weekday); }
        /// <summary>
        /// Per Deliver, this reply goes to OnDailyAllReceived with every day the band returned,
        /// while a single weekday goes to OnDailyOneDayReceived.
        /// </summary>
        public void GetDailyAll() { Read(WearableIndex.FileType.DAY, ALL_DAYS); }

        /// <summary>
        /// One OnHoursReceived for the day.
        /// </summary>
        public void GetHourForDay(int weekday) { Read(WearableIndex.FileType.HOUR, weekday); }

        /// <summary>
        /// One OnHoursReceived per day the band holds, in the band's order.
        /// </summary>
        public void GetHourAll() { Read(WearableIndex.FileType.HOUR, ALL_DAYS); }

        /// <summary>
        /// One OnHeartRateReceived with the day's groups.
        /// </summary>
        public void GetHeartRateForDay(int weekday) { Read(WearableIndex.FileType.HEART_RATE, weekday); }

        /// <summary>
        /// One OnHeartRateReceived with the groups of every day (each group carries its date).
        /// </summary>
        public void GetHeartRateAll() { Read(WearableIndex.FileType.HEART_RATE, ALL_DAYS); }

        /// <summary>
        /// Reads every workout file of the index: one OnWorkoutReceived per file (NumWorkoutFiles).
        /// </summary>
        public void GetWorkouts()
        {
            // Nothing is sent before the index has been read. Each file is a separate request
            // whose arg is its index, so their keys differ and all can be pending at once.
            foreach (int fileIndex in WorkoutIndexes())
            {
                Read(WearableIndex.FileType.WORKOUT, fileIndex);
            }
        }

        public void SetTime(WearableTime time)
        {
            // Each field goes as one byte in the TIME layout order, cut to its low 8 bits. Deliver
            // reads these bytes back without adding 2000, so both directions use the value as this
            // record holds it.
            Write(WearableIndex.FileType.TIME, new byte[] { (byte)time.year, (byte)time.month, (byte)time.day, (byte)time.hour, (byte)time.minute, (byte)time.second });
        }

        public void SetUser(WearableUser user)
        {
            List<byte> file = new List<byte>();
            // Put writes the low bytes little-endian, so the USER layout's 2-byte fields take only
            // the low 16 bits. For example, a stride of 300 goes as 0x2C, 0x01.
            Put(file, user.strideCm, 2);
            Put(file, user.weightKgTenths, 2);
            Put(file, user.heightCm, 2);
            Put(file, user.isMale ? 1 : 0, 1);
            Put(file, user.age, 1);
            Put(file, user.restingRmr, 2);
            Write(WearableIndex.FileType.USER, file.ToArray());
        }

        public void SetGoal(WearableGoal goal)
        {
            List<byte> file = new List<byte>();
            // Thirty bytes in the GOAL order that ReadGoal decodes: five 4-byte counts, two 2-byte
            // calories, 2-byte move minutes, then four 1-byte alert times.
            Put(file, goal.goalSteps, 4);
            Put(file, goal.goalStepsWalk, 4);
            Put(file, goal.goalStepsRun, 4);
            Put(file, goal.goalStepsCycle, 4);
            Put(file, goal.goalDistanceMeters, 4);
            Put(file, goal.goalCaloriesConsumed, 2);
            Put(file, goal.goalCaloriesBurned, 2);
            Put(file, goal.moveTimeMinutes, 2);
            Put(file, goal.moveAlertStartHour, 1);
            Put(file, goal.moveAlertStartMinute, 1);
            Put(file, goal.moveAlertEndHour, 1);
            Put(file, goal.moveAlertEndMinute, 1);
            Write(WearableIndex.FileType.GOAL, file.ToArray());
        }

        public void SetSystem(WearableSystem system)
        {
            List<byte> file = new List<byte>();
            Put(file, system.UiMode, 2);
            // The four switches pack into one byte. For example, a 12-hour clock with metric units
            // gives 0x01 | 0x08 = 0x09.
            Put(file, (system.Is12Hour ? 0x01 : 0) | (system.IsBuzzerEnabled ? 0x02 : 0) | (system.IsVibratorEnabled ? 0x04 : 0) | (system.IsMetric ? 0x08 : 0), 1);
            file.Add(system.Language);
            file.Add(system.LogTotals);
            file.Add(system.Flag0);
            Put(file, system.HeartRateInterval, 2);
            // The count byte comes from ScreenListLength, while the bytes that follow come from
            // ScreenList. ReadSystem reads exactly as many screens as this byte says.
            file.Add((byte)system.ScreenListLength);
            if (system.ScreenList != null)
                file.AddRange(system.ScreenList);
            Write(WearableIndex.FileType.SYSTEM_SETTINGS, file.ToArray());
        }

        public void SetOffsetTotals(WearableOffsetTotals offsetTotals)
        {
            List<byte> file = new List<byte>();
            // The same 37-byte totals layout that ReadTotals decodes.
            PutTotals(file, offsetTotals);
            Write(WearableIndex.FileType.OFFSET_TOTALS, file.ToArray());
        }

        public void SetMessages(WearableMessages messages)
        {
            List<byte> file = new List<byte>();
            foreach (WearableMessages.Message message in messages.Messages)
            {
                // A null text is sent as an empty string. Characters outside ASCII become single
                // replacement bytes, so the byte length still equals the character count.
                byte[] text = Encoding.ASCII.GetBytes(message.Text ?? string.Empty);
                file.Add(message.DayMask);
                file.Add((byte)message.Hour);
                file.Add((byte)message.Minute);
                // The length byte comes before the text and a 0x00 follows it. ReadMessages skips
                // that terminator by stepping past length + 1 bytes after the 4-byte head.
                file.Add((byte)text.Length);
                file.AddRange(text);
                file.Add(0x00);
            }
            Write(WearableIndex.FileType.MESSAGE, file.ToArray());
        }

        public void SetPopup(WearablePopup popup)
        {
            string message = popup.Message ?? string.Empty;
            // The message is cut to the limit before encoding. ASCII gives one byte per character,
            // so the length byte never exceeds MESSAGE_MAX_LENGTH.
            if (message.Length > WearablePopup.MESSAGE_MAX_LENGTH)
                message = message.Substring(0, WearablePopup.MESSAGE_MAX_LENGTH);
            byte[] text = Encoding.ASCII.GetBytes(message);
            List<byte> file = new List<byte> { (byte)popup.Type, (byte)text.Length };
            file.AddRange(text);
            Write(WearableIndex.FileType.POPUP, file.ToArray());
        }

        private void Read(WearableIndex.FileType fileType, int arg)
        {
            // A read carries no data. Send still makes one message of one part, so the band gets a
            // bare 5-byte header.
            Send(OP_READ, fileType, arg, new byte[0]);
        }

        private void Write(WearableIndex.FileType fileType, byte[] file)
        {
            // Writes always carry arg 0, so one write per file type can be pending at a time.
            Send(OP_WRITE, fileType, 0, file);
        }

        /// <summary>
        /// Splits the file into parts, frames each part and queues all its packets at once, so the
        /// packets of two requests never mix.
        /// </summary>
        private void Send(byte op, WearableIndex.FileType fileType, int arg, byte[] file)
        {
            // This happens before service discovery, after a disconnect, or on a band that exposes
            // only DFU. The request is logged and dropped, with no pending entry and no callback.
            if (requestCharacteristic == null)
            {
                Log("Cannot send the request for " + fileType + ": the band's request characteristic was not found.");
                return;
            }
            // Ceiling division with at least one part. For example, an empty file gives Max(1, 0)
            // = 1 and a 69-byte file gives 1, while 70 bytes give 2.
            int partCount = Math.Max(1, (file.Length + PART_SIZE - 1) / PART_SIZE);
            Request request = new Request();
            lock (sync)
            {
                // The count is reset only when no reply is being received. A reply in progress
                // keeps its count even when a new request goes out meanwhile.
                if (replyComms == null)
                    NumPacketsReturned = 0;
                // The request is registered before its first packet leaves, so a quick reply can
                // still find it. Casting arg to a byte keeps only its low 8 bits.
                pending[Key(op, (byte)fileType, (byte)arg)] = request;
                MessageSizeManager splitter = new MessageSizeManager();
                for (int part = 0; part < partCount; part++)
                {
                    // Every part is full except possibly the last. With 150 bytes, part 2 takes
                    // Min(69, 150 - 138) = 12.
                    int length = Math.Min(PART_SIZE, file.Length - part * PART_SIZE);
                    byte[] message = new byte[HEADER_SIZE + length];
                    message[0] = op;
                    message[1] = (byte)fileType;
                    message[2] = (byte)arg;
                    message[3] = (byte)part;
                    message[4] = (byte)partCount;
                    Buffer.BlockCopy(file, part * PART_SIZE, message, HEADER_SIZE, length);
                    splitter.SetMessage(message);
                    // Each message is split into its info packet and numbered data packets. Every
                    // packet is both recorded in the request's comms and queued as a write with
                    // response.
                    for (int i = splitter.GetNumberOfMessages(); i > 0; i--)
                    {
                        byte[] packet = splitter.GetNextMessage();
                        request.comms.Add(new WearableBaseData.Comm(packet, true));
                        SendBytesToDevice(packet, requestCharacteristic, WriteWithResponse);
                    }
                }
            }
        }

        #endregion

        #region GATT events

        /// <summary>
        /// Characteristic lookups tolerate missing services, so each field may stay null. That is
        /// why the reply characteristic decides the next step.
        /// </summary>
        protected override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            base.OnServicesDiscovered(gatt, status);
            if (status != GattStatus.Success)
            {
                LogError(ErrorCode.GattError);
                return;
            }
            // Send checks this field, so requests only work once discovery has found it.
            requestCharacteristic = FindCharacteristic(gatt, SRVC_FIT_PRO, CHAR_FIT_PRO_REQUEST);
            replyCharacteristic = FindCharacteristic(gatt, SRVC_FIT_PRO, CHAR_FIT_PRO_REPLY);
            dfuControlPointCharacteristic = FindCharacteristic(gatt, SRVC_DFU, CHAR_DFU_CONTROL_POINT);
            dfuPacketCharacteristic = FindCharacteristic(gatt, SRVC_DFU, CHAR_DFU_PACKET);
            dfuVersionCharacteristic = FindCharacteristic(gatt, SRVC_DFU, CHAR_DFU_VERSION);
            if (replyCharacteristic != null)
            {
                // Readiness is not reported here. OnDescriptorWrite goes on to read the index, and
                // the first INDEX reply reports the device ready.
                TurnOnNotificationsForCharacteristic(replyCharacteristic);
            }
            else
            {
                // A band in DFU mode has only the DFU service: nothing more to set up.
                OnDeviceReadyToCommunicate();
            }
        }

        protected override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            base.OnDescriptorWrite(gatt, descriptor, status);
            // Only the descriptor write that enables reply notifications counts. Clearing the flag
            // keeps later descriptor writes from reading the index again.
            if (IsTurningOnNotifications && replyCharacteristic != null && descriptor.Characteristic.Uuid.Equals(replyCharacteristic.Uuid))
            {
                // After a failed write the flag is still cleared, so the error is logged once and
                // the device is never reported ready.
                IsTurningOnNotifications = false;
                if (status == GattStatus.Success)
                    GetIndex();
                else
                    LogError(ErrorCode.GattError);
            }
        }

        protected override void OnDeviceDisconnected(BluetoothGatt gatt)
        {
            // Queued packets are dropped first, so nothing from the old link is written after a
            // reconnect.
            lock (writeQueue)
            {
                writeQueue.Clear();
            }
            lock (sync)
            {
                // Dropping pending requests and any half-built reply means packets from the next
                // connection start a fresh reply.
                pending.Clear();
                reply = null;
                merger.MergerClear();
            }
            // Nulling the request characteristic makes Send refuse until the next discovery.
            // Nulling index makes the next connection's first INDEX reply report ready again.
            requestCharacteristic = replyCharacteristic = null;
            index = null;
            base.OnDeviceDisconnected(gatt);
        }

        protected override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            base.OnCharacteristicRead(gatt, characteristic, status);
            byte[] bytes = characteristic.GetValue();
            // Only a successful one-byte read of the battery level characteristic is handled; any
            // other read is left to the base class.
            if (status != GattStatus.Success || !CHAR_BATTERY_LEVEL.Equals(characteristic.Uuid.ToString()) || bytes == null || bytes.Length != 1)
            {
                return;
            }
            WearableBatteryLevel batteryLevel = WearableBatteryLevel.CreateFromBytesReceived(bytes);
            // A battery read is one packet received and none sent, so no request comms or delay
            // are filled.
            batteryLevel.comms.Add(new WearableBaseData.Comm(bytes, false));
            batteryLevel.numPacketsReturned = 1;
            ForEachListener(l => l.OnBatteryLevelReceived(batteryLevel));
        }

        protected override void OnReceivedBytesFromDevice(byte[] bytes, string characteristicUuid)
        {
            base.OnReceivedBytesFromDevice(bytes, characteristicUuid);
            // Every notification is offered to the accelerometer handler before the FitPro reply
            // check, whichever characteristic sent it.
            OnAccelerometerBytes(bytes, characteristicUuid);
            // Anything under two bytes cannot hold a packet's number and size bytes, so it is not
            // counted or merged.
            if (!CHAR_FIT_PRO_REPLY.Equals(characteristicUuid) || bytes == null || bytes.Length < 2)
            {
                return;
            }
            Action deliver = null;
            lock (sync)
            {
                // The first packet of a reply starts a new packet list and count. Later packets
                // add to them until TakeMessage hands them over or drops them.
                if (replyComms == null)
                {
                    NumPacketsReturned = 0;
                    replyComms = new List<WearableBaseData.Comm>();
                }
                // The packet is counted and kept before merging, so a packet the merger rejects
                // still shows up in the reply's comms.
                NumPacketsReturned++;
                replyComms.Add(new WearableBaseData.Comm(bytes, false));
                if (!merger.MergeMessage(bytes))
                {
                    Log("Dropped a reply packet out of order: " + BitConverter.ToString(bytes));
                    return;
                }
                // A null message means more packets are still due for this message, and the packet
                // simply waits in the merger.
                byte[] message = merger.GetMergedMessage();
                if (message == null)
                {
                    return;
                }
                // The merger is cleared after each complete message, so the next part's info
                // packet starts clean.
                merger.MergerClear();
                deliver = TakeMessage(message);
            }
            // The delivery runs after the lock is released. Listener callbacks and decoding then
            // never hold up Send or other notifications waiting on sync.
            if (deliver != null)
            {
                deliver();
            }
        }

        #endregion

        #region replies

        /// <summary>
        /// Adds one merged message to the reply; when it was the last part, returns the delivery of
        /// the decoded file.
        /// </summary>
        private Action TakeMessage(byte[] message)
        {
            // A short message is dropped without touching reply, so a reply already in progress
            // can still finish.
            if (message.Length < HEADER_SIZE)
            {
                Log("Dropped a reply message shorter than its header.");
                return null;
            }
            byte part = message[3], partCount = message[4];
            // Part 0 always starts a new reply and throws away any unfinished one, but the packets
            // of the discarded reply remain in replyComms.
            if (part == 0)
            {
                reply = new Reply { op = message[0], fileType = message[1], arg = message[2] };
            }
            else if (reply == null || part != reply.nextPart || message[1] != reply.fileType)
            {
                // After a gap or a different file type, the whole reply and its packets are
                // discarded. The pending request stays registered, so a later complete reply can
                // still be matched.
                Log("Dropped a reply whose part " + part + " came out of order.");
                reply = null;
                replyComms = null;
                return null;
            }
            reply.data.Write(message, HEADER_SIZE, message.Length - HEADER_SIZE);
            // For example, after part 0 of 3, nextPart is 1 and the listener sees progress 1 of 3.
            // After part 2 it is 3, which is not below 3, so the reply is complete.
            reply.nextPart = part + 1;
            if (partCount > 1)
            {
                ForEachListener(l => l.OnProgressUpdate(part + 1, partCount));
            }
            if (reply.nextPart < partCount)
            {
                return null;
            }

            Reply done = reply;
            List<WearableBaseData.Comm> received = replyComms;
            reply = null;
            replyComms = null;
            // An error reply carries the file type and arg of the request it refuses, but not its
            // op. The read with that key is tried first, then the write.
            byte requestOp = done.op == OP_ERROR ? OP_READ : done.op;
            Request request;
            int key = Key(requestOp, done.fileType, done.arg);
            // This second lookup only happens for errors. A normal reply that matches nothing
            // leaves request null, and Deliver then fills only the received side.
            if (!pending.TryGetValue(key, out request) && done.op == OP_ERROR)
            {
                key = Key(OP_WRITE, done.fileType, done.arg);
                pending.TryGetValue(key, out request);
            }
            // The key is removed even when nothing was found there, which has no effect on the
            // dictionary.
            pending.Remove(key);
            // The count and file bytes are captured while still under the lock, so a new reply
            // starting before delivery cannot change what this delivery reports.
            int numPacketsReturned = NumPacketsReturned;
            byte[] file = done.data.ToArray();
            return () => Deliver(done, file, request, received, numPacketsReturned);
        }

        private void Deliver(Reply done, byte[] file, Request request, List<WearableBaseData.Comm> received, int numPacketsReturned)
        {
            WearableIndex.FileType fileType = (WearableIndex.FileType)done.fileType;
            // Console messages bypass the file decoding and the error check, and go to
            // DeliverConsoleReply with the same exchange data.
            if (done.op == OP_CONSOLE) { DeliverConsoleReply(done.arg, file, request, received, numPacketsReturned); return; }
            if (done.op == OP_ERROR)
            {
                // The band's error code is the first data byte, or 0 when the error message has no
                // data.
                string error = "The band refused the request for " + fileType + " (error " + (file.Length > 0 ? file[0] : 0) + ").";
                ForEachListener(l => l.OnError(error));
                return;
            }
            // Every delivered record gets the sent packets first and the received packets after
            // them. With no matched request, the sent count and delay keep whatever the record
            // started with.
            Func<WearableBaseData, WearableBaseData> fill = data =>
            {
                if (request != null)
                {
                    data.comms.AddRange(request.comms);
                    data.numPacketsSent = request.comms.Count;
                    data.delay = (DateTime.Now - request.sentAt).TotalSeconds;
                }
                data.comms.AddRange(received);
                data.numPacketsReturned = numPacketsReturned;
                return data;
            };
            try
            {
                switch (fileType)
                {
                    case WearableIndex.FileType.INDEX:
                        WearableIndex newIndex = (WearableIndex)fill(ReadIndex(file));
                        // Only the first index after connecting reports the device ready. Later
                        // index reads just replace the stored index and notify listeners.
                        bool first = index == null;
                        // The index is stored before listeners run, so a listener that calls
                        // GetWorkouts inside OnIndexReceived already sees the new workout files.
                        index = newIndex;
                        ForEachListener(l => l.OnIndexReceived(newIndex));
                        if (first)
                        {
                            OnDeviceReadyToCommunicate();
                        }
                        break;
                    case WearableIndex.FileType.VERSION:
                        WearableVersion newVersion = (WearableVersion)fill(ReadVersion(file));
                        version = newVersion;
                        ForEachListener(l => l.OnVersionReceived(newVersion));
                        break;
                    case WearableIndex.FileType.SYSTEM_SETTINGS:
                        WearableSystem system = (WearableSystem)fill(ReadSystem(file));
                        ForEachListener(l => l.OnSystemReceived(system));
                        break;
                    case WearableIndex.FileType.TIME:
                        // The year byte is stored as is, without the +2000 the other date readers
                        // add.
                        WearableTime time = (WearableTime)fill(new WearableTime { year = file[0], month = file[1], day = file[2], hour = file[3], minute = file[4], second = file[5] });
                        ForEachListener(l => l.OnTimeReceived(time));
                        break;
                    case WearableIndex.FileType.USER:
                        // These offsets follow the 10-byte USER layout that SetUser writes. A
                        // shorter file throws and ends in the catch below.
                        WearableUser user = (WearableUser)fill(new WearableUser
                        {
                            strideCm = ByteUtils.GetIntFromBytes(file, 0, 2),
                            weightKgTenths = ByteUtils.GetIntFromBytes(file, 2, 2),
                            heightCm = ByteUtils.GetIntFromBytes(file, 4, 2),
                            isMale = file[6] != 0,
                            age = file[7],
                            restingRmr = ByteUtils.GetIntFromBytes(file, 8, 2)
                        });
                        ForEachListener(l => l.OnUserReceived(user));
                        break;
                    case WearableIndex.FileType.GOAL:
                        WearableGoal goal = (WearableGoal)fill(ReadGoal(file));
                        ForEachListener(l => l.OnGoalReceived(goal));
                        break;
                    case WearableIndex.FileType.CURRENT_TOTALS:
                        WearableCurrentTotals currentTotals = (WearableCurrentTotals)fill(ReadTotals(file, 0, new WearableCurrentTotals()));
                        ForEachListener(l => l.OnCurrentTotalsReceived(currentTotals));
                        break;
                    case WearableIndex.FileType.OFFSET_TOTALS:
                        WearableOffsetTotals offsetTotals = (WearableOffsetTotals)fill(ReadTotals(file, 0, new WearableOffsetTotals()));
                        ForEachListener(l => l.OnOffsetTotalsReceived(offsetTotals));
                        break;
                    case WearableIndex.FileType.MESSAGE:
                        WearableMessages messages = (WearableMessages)fill(ReadMessages(file));
                        ForEachListener(l => l.OnMessagesReceived(messages));
                        break;
                    case WearableIndex.FileType.POPUP:
                        // The text length comes from byte 1 and the text starts at byte 2. A
                        // length past the end of the file throws an ArgumentException, which the
                        // catch below handles.
                        WearablePopup popup = (WearablePopup)fill(new WearablePopup { Type = file[0], Message = Encoding.ASCII.GetString(file, 2, file[1]) });
                        ForEachListener(l => l.OnPopupReceived(popup));
                        break;
                    case WearableIndex.FileType.WORKOUT:
                        WearableWorkout workout = (WearableWorkout)fill(ReadWorkout(file));
                        ForEachListener(l => l.OnWorkoutReceived(workout));
                        break;
                    case WearableIndex.FileType.DAY:
                        WearableDailyDays dailyDays = (WearableDailyDays)fill(ReadDays(file));
                        // When all days were asked for, the whole list is reported, even an empty
                        // one. When one weekday was asked for, only the first decoded day is
                        // reported, and nothing is reported if none was decoded.
                        if (done.arg == ALL_DAYS)
                        {
                            ForEachListener(l => l.OnDailyAllReceived(dailyDays));
                        }
                        else if (dailyDays.days.Count > 0)
                        {
                            // The day object is filled as well, so the one-day callback carries
                            // the exchange's packets too.
                            WearableDay day = (WearableDay)fill(dailyDays.days[0]);
                            ForEachListener(l => l.OnDailyOneDayReceived(day));
                        }
                        break;
                    case WearableIndex.FileType.HOUR:
                        // Each day of the HOUR file becomes its own filled record and callback, so
                        // GetHourAll produces one OnHoursReceived per day.
                        foreach (WearableHours hours in ReadHours(file))
                        {
                            WearableHours dayHours = (WearableHours)fill(hours);
                            ForEachListener(l => l.OnHoursReceived(dayHours));
                        }
                        break;
                    case WearableIndex.FileType.SLEEP:
                        WearableSleeps sleeps = (WearableSleeps)fill(ReadSleeps(file));
                        ForEachListener(l => l.OnSleepsReceived(sleeps));
                        break;
                    case WearableIndex.FileType.HEART_RATE:
                        WearableHeartRate heartRate = (WearableHeartRate)fill(ReadHeartRate(file));
                        ForEachListener(l => l.OnHeartRateReceived(heartRate));
                        break;
                    case WearableIndex.FileType.DEBUG:
                        WearableDebugData debug = (WearableDebugData)fill(new WearableDebugData { DebugBytes = file });
                        ForEachListener(l => l.OnDebugDataReceived(debug));
                        break;
                    default:
                        Log("Ignored a reply for file type " + fileType + ".");
                        break;
                }
            }
            catch (IndexOutOfRangeException)
            {
                string error = "The band's " + fileType + " file is shorter than its layout.";
                ForEachListener(l => l.OnError(error));
            }
            catch (ArgumentException)
            {
                string error = "The band's " + fileType + " file is shorter than its layout.";
                ForEachListener(l => l.OnError(error));
            }
        }

        private static WearableIndex ReadIndex(byte[] file)
        {
            WearableIndex index = new WearableIndex();
            // The file is read in [index, type] pairs; an odd trailing byte is ignored.
            for (int i = 0; i + 1 < file.Length; i += 2)
            {
                index.AddIndex(file[i], (WearableIndex.FileType)file[i + 1]);
            }
            return index;
        }

        private static WearableVersion ReadVersion(byte[] file)
        {
            int at = 0;
            WearableVersion version = new WearableVersion();
            version.csemLibraryVersion = ReadString(file, ref at);
            version.iconLibraryVersion = ReadString(file, ref at);
            version.act2ReleaseVersion = ReadString(file, ref at);
            // The two pair-key bytes are swapped before hex formatting, so the little-endian u16
            // shows most significant byte first. For example, bytes 0x34, 0x12 give "1234".
            version.iconCreatedPairKey = BitConverter.ToString(new byte[] { file[at + 1], file[at] }).Replace("-", string.Empty);
            return version;
        }

        private static WearableSystem ReadSystem(byte[] file)
        {
            WearableSystem system = new WearableSystem();
            system.UiMode = ByteUtils.GetIntFromBytes(file, 0, 2);
            system.Is12Hour = (file[2] & 0x01) != 0;
            system.IsBuzzerEnabled = (file[2] & 0x02) != 0;
            system.IsVibratorEnabled = (file[2] & 0x04) != 0;
            system.IsMetric = (file[2] & 0x08) != 0;
            system.Language = file[3];
            system.LogTotals = file[4];
            system.Flag0 = file[5];
            system.HeartRateInterval = ByteUtils.GetIntFromBytes(file, 6, 2);
            // The screen count comes from byte 8 and the screens start at byte 9, mirroring
            // SetSystem.
            system.ScreenList = new byte[file[8]];
            Buffer.BlockCopy(file, 9, system.ScreenList, 0, system.ScreenList.Length);
            return system;
        }

        private static WearableGoal ReadGoal(byte[] file)
        {
            WearableGoal goal = new WearableGoal();
            goal.goalSteps = ByteUtils.GetIntFromBytes(file, 0, 4);
            goal.goalStepsWalk = ByteUtils.GetIntFromBytes(file, 4, 4);
            goal.goalStepsRun = ByteUtils.GetIntFromBytes(file, 8, 4);
            goal.goalStepsCycle = ByteUtils.GetIntFromBytes(file, 12, 4);
            goal.goalDistanceMeters = ByteUtils.GetIntFromBytes(file, 16, 4);
            // The calorie goals are the only signed fields here; all others are read unsigned.
            goal.goalCaloriesConsumed = ByteUtils.GetSignedIntFromBytes(file, 20, 2);
            goal.goalCaloriesBurned = ByteUtils.GetSignedIntFromBytes(file, 22, 2);
            goal.moveTimeMinutes = ByteUtils.GetIntFromBytes(file, 24, 2);
            goal.moveAlertStartHour = file[26];
            goal.moveAlertStartMinute = file[27];
            goal.moveAlertEndHour = file[28];
            goal.moveAlertEndMinute = file[29];
            return goal;
        }

        private static WearableMessages ReadMessages(byte[] file)
        {
            WearableMessages messages = new WearableMessages();
            // The loop needs at least a full 4-byte head. Each step skips the head, the text and
            // its 0x00, so "Hi" takes 4 + 2 + 1 = 7 bytes.
            for (int at = 0; at + 4 <= file.Length; )
            {
                WearableMessages.Message message = new WearableMessages.Message();
                message.DayMask = file[at];
                message.Hour = file[at + 1];
                message.Minute = file[at + 2];
                message.Text = Encoding.ASCII.GetString(file, at + 4, file[at + 3]);
                messages.AddMessage(message);
                at += 4 + file[at + 3] + 1;
            }
            return messages;
        }

        private static WearableWorkout ReadWorkout(byte[] file)
        {
            WearableWorkout workout = new WearableWorkout();
            // Both years are stored as one byte offset from 2000.
            workout.startYear = 2000 + file[0];
            workout.startMonth = file[1];
            workout.startDay = file[2];
            workout.startHour = file[3];
            workout.startMinute = file[4];
            workout.startSecond = file[5];
            workout.endYear = 2000 + file[6];
            workout.endMonth = file[7];
            workout.endDay = file[8];
            workout.endHour = file[9];
            workout.endMinute = file[10];
            workout.endSecond = file[11];
            workout.totalSteps = ByteUtils.GetIntFromBytes(file, 12, 4);
            workout.totalDistance = ByteUtils.GetIntFromBytes(file, 16, 4);
            workout.totalCaloriesBurned = ByteUtils.GetIntFromBytes(file, 20, 2);
            // Speeds are sent in hundredths of a kph, so 1250 reads as 12.5.
            workout.averageSpeedKph = ByteUtils.GetIntFromBytes(file, 22, 2) / 100.0;
            workout.maxSpeedKph = ByteUtils.GetIntFromBytes(file, 24, 2) / 100.0;
            int minutes = ByteUtils.GetIntFromBytes(file, 26, 2);
            workout.kphByMinute = new List<double>();
            workout.bpmByMinute = new List<int>();
            // The per-minute entries start at byte 28 and take 3 bytes each, so minute i sits at
            // 28 + 3i. A speed of 85 reads as 8.5 kph.
            for (int i = 0, at = 28; i < minutes; i++, at += 3)
            {
                workout.kphByMinute.Add(ByteUtils.GetIntFromBytes(file, at, 2) / 10.0);
                workout.bpmByMinute.Add(file[at + 2]);
            }
            return workout;
        }

        private static WearableDailyDays ReadDays(byte[] file)
        {
            WearableDailyDays dailyDays = new WearableDailyDays { days = new List<WearableDay>() };
            // Each day takes 4 date bytes plus 37 totals bytes, 41 in all. A trailing partial day
            // is left out.
            for (int at = 0; at + 4 + TOTALS_SIZE <= file.Length; at += 4 + TOTALS_SIZE)
            {
                WearableDay day = new WearableDay { weekday = file[at], year = 2000 + file[at + 1], month = file[at + 2], day = file[at + 3] };
                ReadTotals(file, at + 4, day);
                dailyDays.days.Add(day);
            }
            return dailyDays;
        }

        private static List<WearableHours> ReadHours(byte[] file)
        {
            List<WearableHours> days = new List<WearableHours>();
            // Each day is a 5-byte head followed by count hours of 1 + 37 bytes. The weekday byte
            // at offset 0 is not kept.
            for (int at = 0; at + 5 <= file.Length; )
            {
                WearableHours hours = new WearableHours { year = 2000 + file[at + 1], month = file[at + 2], day = file[at + 3] };
                int count = file[at + 4];
                at += 5;
                // Unlike the outer loop, this one does not check the length, so an hour count
                // larger than the data throws and ends in Deliver's catch.
                for (int i = 0; i < count; i++, at += 1 + TOTALS_SIZE)
                {
                    WearableHour hour = new WearableHour { hourIndicator = file[at] };
                    ReadTotals(file, at + 1, hour);
                    hours.hours.Add(hour);
                }
                days.Add(hours);
            }
            return days;
        }

        private static WearableSleeps ReadSleeps(byte[] file)
        {
            WearableSleeps sleeps = new WearableSleeps { sleeps = new List<WearableSleeps.Sleep>() };
            // The entry count comes from the file's first two bytes rather than its length; each
            // entry takes 6 bytes from offset 2.
            int count = ByteUtils.GetIntFromBytes(file, 0, 2);
            for (int i = 0, at = 2; i < count; i++, at += 6)
            {
                sleeps.sleeps.Add(new WearableSleeps.Sleep { year = 2000 + file[at], month = file[at + 1], day = file[at + 2], hour = file[at + 3], minute = file[at + 4], sleepState = file[at + 5] });
            }
            return sleeps;
        }

        private static WearableHeartRate ReadHeartRate(byte[] file)
        {
            WearableHeartRate heartRate = new WearableHeartRate();
            for (int at = 0; at + 5 <= file.Length; )
            {
                // A single record gathers the groups of every day. Its date fields are rewritten
                // for each day, so they end up holding the last day's date.
                heartRate.year = 2000 + file[at + 1];
                heartRate.month = file[at + 2];
                heartRate.day = file[at + 3];
                int groups = file[at + 4];
                at += 5;
                for (int g = 0; g < groups; g++)
                {
                    // Each group is 6 head bytes plus one byte per reading, so a group with 10
                    // readings takes 16 bytes.
                    HeartRateGroup group = new HeartRateGroup(heartRate, (HeartRateOpCode)file[at]);
                    group.hour = file[at + 1];
                    group.minute = file[at + 2];
                    group.interval = ByteUtils.GetIntFromBytes(file, at + 3, 2);
                    int readings = file[at + 5];
                    for (int r = 0; r < readings; r++)
                    {
                        group.heartRates.Add(file[at + 6 + r]);
                    }
                    at += 6 + readings;
                    // The record's own time, interval and initial kind come from its first group.
                    if (heartRate.heartRateGroups.Count == 0)
                    {
                        heartRate.hour = group.hour;
                        heartRate.minute = group.minute;
                        heartRate.timeBetweenEntries = group.interval;
                        heartRate.initialOpCode = (int)group.opCode;
                    }
                    heartRate.heartRateGroups.Add(group);
                }
            }
            return heartRate;
        }

        #endregion

        #region bytes

        /// <summary>
        /// 2 + 2 bytes of calories, eight 4-byte counts and 1 bpm byte make 37.
        /// </summary>
        private const int TOTALS_SIZE = 37;

        /// <summary>
        /// Fills the given object and returns it, so a caller can decode into a new record or into
        /// an existing day or hour.
        /// </summary>
        private static T ReadTotals<T>(byte[] file, int at, T totals) where T : WearableTotals
        {
            totals.caloriesConsumed = ByteUtils.GetSignedIntFromBytes(file, at, 2);
            totals.caloriesBurned = ByteUtils.GetSignedIntFromBytes(file, at + 2, 2);
            totals.stepsTotal = ByteUtils.GetIntFromBytes(file, at + 4, 4);
            totals.stepsWalk = ByteUtils.GetIntFromBytes(file, at + 8, 4);
            totals.stepsRun = ByteUtils.GetIntFromBytes(file, at + 12, 4);
            totals.stepsCycle = ByteUtils.GetIntFromBytes(file, at + 16, 4);
            totals.stepsOther = ByteUtils.GetIntFromBytes(file, at + 20, 4);
            totals.distanceMetersTotal = ByteUtils.GetIntFromBytes(file, at + 24, 4);
            totals.distanceMetersWalk = ByteUtils.GetIntFromBytes(file, at + 28, 4);
            totals.distanceMetersRun = ByteUtils.GetIntFromBytes(file, at + 32, 4);
            totals.heartRateBpm = file[at + 36];
            return totals;
        }

        private static void PutTotals(List<byte> file, WearableTotals totals)
        {
            // Written in the exact order and widths ReadTotals reads, so written totals read back
            // field for field.
            Put(file, totals.caloriesConsumed, 2);
            Put(file, totals.caloriesBurned, 2);
            Put(file, totals.stepsTotal, 4);
            Put(file, totals.stepsWalk, 4);
            Put(file, totals.stepsRun, 4);
            Put(file, totals.stepsCycle, 4);
            Put(file, totals.stepsOther, 4);
            Put(file, totals.distanceMetersTotal, 4);
            Put(file, totals.distanceMetersWalk, 4);
            Put(file, totals.distanceMetersRun, 4);
            Put(file, totals.heartRateBpm, 1);
        }

        /// <summary>
        /// Appends the value's low bytes, little-endian (two's complement for negative values).
        /// </summary>
        private static void Put(List<byte> file, int value, int length)
        {
            for (int i = 0; i < length; i++)
            {
                // For example, -2 with length 2 gives 0xFE, 0xFF. Bytes beyond the value's 32 bits
                // would repeat its sign.
                file.Add((byte)(value >> (8 * i)));
            }
        }

        private static string ReadString(byte[] file, ref int at)
        {
            // Reads a length-prefixed ASCII string and advances at past the length byte and the
            // text.
            string text = Encoding.ASCII.GetString(file, at + 1, file[at]);
            at += 1 + file[at];
            return text;
        }

        private static int Key(byte op, byte fileType, byte arg)
        {
            // Op, file type and arg fill bits 16-23, 8-15 and 0-7. For example, op 1, file type 5
            // and arg 0xFF give 0x0105FF.
            return (op << 16) | (fileType << 8) | arg;
        }

        #endregion

        private int[] WorkoutIndexes()
        {
            // The field is copied once, so a disconnect that clears it partway through cannot
            // cause a null dereference here.
            WearableIndex current = index;
            if (current == null)
            {
                return new int[0];
            }
            // Entries equal to NO_INDEX are left out, so they are never requested or counted.
            return current.GetIndexesForFileType(WearableIndex.FileType.WORKOUT).Where(i => i != WearableIndex.NO_INDEX).ToArray();
        }

        private static BluetoothGattCharacteristic FindCharacteristic(BluetoothGatt gatt, string service, string characteristic)
        {
            BluetoothGattService gattService = gatt.GetService(Java.Util.UUID.FromString(service));
            // Null when the service is absent. Callers treat a null characteristic as that feature
            // not being present.
            return gattService != null ? gattService.GetCharacteristic(Java.Util.UUID.FromString(characteristic)) : null;
        }

        private void ForEachListener(Action<IWearableListener> call)
        {
            IWearableListener[] current;
            lock (listeners)
            {
                // Callbacks run on a copy, so a listener may add or remove listeners while being
                // called without disturbing the loop.
                current = listeners.ToArray();
            }
            foreach (IWearableListener listener in current)
            {
                call(listener);
            }
        }
    }
}
