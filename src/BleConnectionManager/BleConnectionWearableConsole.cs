/*
 * The band link's console and streaming side. A band can be linked to a treadmill console: the
 * app's console messages (ConsoleMessages' bytes) go through the band as op 0x04 of the band protocol,
 * [0x04, 0, message number, part, part count, console message]; the band passes the message to its
 * console and answers [0x04, 0, the same number, part, part count, the console's reply], or with
 * no data when no console is linked. GetConsole gives the RealConsole over this link, or a
 * MockTreadmillConsole when the device is a BleDeviceMockConsole (no equipment). With
 * ShowEquipmentInfo on, every basic info reaches the IWearableListeners as EquipmentInfo.
 * The accelerometer stream is the shoe's characteristic 31545801 (see BleConnectionShoe): its raw
 * packets reach the listeners' OnAccelerometerStream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Bluetooth;

namespace BleConnectionManager
{
    public partial class BleConnectionWearable : IFitProComm
    {
        private const byte OP_CONSOLE = 0x04;
        private const string SRVC_SHOE = "31545800-c481-43fa-956b-089d55c74453";
        private const string CHAR_ACCELEROMETER = "31545801-c481-43fa-956b-089d55c74453";

        private readonly Dictionary<byte, Action<MemoryStream>> consoleReplies = new Dictionary<byte, Action<MemoryStream>>();
        private byte consoleMessageNumber;
        private IConsole console;
        private bool basicInfoWanted;
        private DateTime basicInfoAskedAt;
        private WearableBaseData consoleExchange;

        /// <summary>
        /// When true, each basic info of the console reaches the listeners as OnEquipmentInfoReceived.
        /// </summary>
        public bool ShowEquipmentInfo { get; set; }

        /// <summary>
        /// Calls back (when not null) with the console; a console over the band starts initializing
        /// (GetConsoleInfo) when it is first made.
        /// </summary>
        public void GetConsole(Action<IConsole> callback)
        {
            IConsole current;
            bool made = false;
            lock (consoleReplies)
            {
                if (console == null)
                {
                    console = device is BleDeviceMockConsole ? (IConsole)new MockTreadmillConsole(MockConsoleValues()) : new RealConsole(this);
                    console.AddConsoleCallback(new ConsoleListener(this));
                    made = true;
                }
                current = console;
            }
            if (made && current is RealConsole)
            {
                current.GetConsoleInfo();
            }
            if (callback != null)
            {
                callback(current);
            }
        }

        /// <summary>
        /// Asks the console for its basic info; before the console is initialized, it is asked once it is.
        /// </summary>
        public void GetBasicInfo()
        {
            basicInfoAskedAt = DateTime.Now;
            GetConsole(c =>
            {
                if (!c.GetBasicInfo())
                {
                    basicInfoWanted = true;
                }
            });
        }

        public void GetValues(params ConsoleFieldCommand[] cmds)
        {
            GetConsole(c => c.GetValues(cmds));
        }

        public void SetValues(params Tuple<ConsoleFieldCommand, object>[] tuples)
        {
            GetConsole(c => c.SetValues(tuples));
        }

        public override void SetBasicInfoCmds(List<ConsoleFieldCommand> cmds)
        {
            GetConsole(c => c.SetBasicInfoCmds(cmds));
        }

        public override void SetBasicInfoCmds(params ConsoleFieldCommand[] cmds)
        {
            GetConsole(c => c.SetBasicInfoCmds(cmds));
        }

        /// <summary>
        /// Turns the accelerometer stream on or off; false when the device has no accelerometer
        /// characteristic (or its services are not discovered yet).
        /// </summary>
        public bool EnableAccelerometerStreaming(bool enable)
        {
            BluetoothGatt gatt = btGatt;
            BluetoothGattCharacteristic accelerometer = gatt != null ? FindCharacteristic(gatt, SRVC_SHOE, CHAR_ACCELEROMETER) : null;
            if (accelerometer == null)
            {
                return false;
            }
            if (enable)
            {
                TurnOnNotificationsForCharacteristic(accelerometer);
            }
            else
            {
                TurnOffNotificationsForCharacteristic(accelerometer);
            }
            return true;
        }

        /// <summary>
        /// Sends one console message through the band; the callback gets the console's reply.
        /// </summary>
        public void sendAndReceiveMsg(MemoryStream msg, Action<MemoryStream> callback)
        {
            if (msg == null)
            {
                return;
            }
            byte number;
            lock (consoleReplies)
            {
                number = consoleMessageNumber++;
                consoleReplies[number] = callback;
            }
            Send(OP_CONSOLE, WearableIndex.FileType.INDEX, number, msg.ToArray());
        }

        private void OnAccelerometerBytes(byte[] bytes, string characteristicUuid)
        {
            if (CHAR_ACCELEROMETER.Equals(characteristicUuid))
            {
                ForEachListener(l => l.OnAccelerometerStream(bytes));
            }
        }

        private void DeliverConsoleReply(byte number, byte[] reply, Request request, List<WearableBaseData.Comm> received, int numPacketsReturned)
        {
            Action<MemoryStream> callback;
            lock (consoleReplies)
            {
                consoleReplies.TryGetValue(number, out callback);
                consoleReplies.Remove(number);
            }
            if (reply.Length == 0)
            {
                ForEachListener(l => l.OnError("No console answers through the band."));
                return;
            }
            WearableBaseData exchange = new WearableBaseData();
            if (request != null)
            {
                exchange.comms.AddRange(request.comms);
                exchange.numPacketsSent = request.comms.Count;
            }
            exchange.comms.AddRange(received);
            exchange.numPacketsReturned = numPacketsReturned;
            consoleExchange = exchange;
            if (callback != null)
            {
                callback(new MemoryStream(reply));
            }
            consoleExchange = null;
        }

        /// <summary>
        /// A treadmill at rest, for the mock console: warm-up and cool-down of three minutes, and a
        /// weight until the app sets WeightKg.
        /// </summary>
        private static Dictionary<ConsoleField, object> MockConsoleValues()
        {
            return new Dictionary<ConsoleField, object>
            {
                { ConsoleField.SystemMode, ConsoleSystemMode.Idle },
                { ConsoleField.Kph, 0d },
                { ConsoleField.Grade, 0d },
                { ConsoleField.WeightKg, 70d },
                { ConsoleField.WarmupTimeout, 180 },
                { ConsoleField.CooldownTimeout, 180 }
            };
        }

        /// <summary>
        /// The link's own console callback: asks for a basic info that waited on initialization,
        /// and passes basic infos on as EquipmentInfo when ShowEquipmentInfo is on.
        /// </summary>
        private class ConsoleListener : IConsoleCallback
        {
            private readonly BleConnectionWearable connection;

            public ConsoleListener(BleConnectionWearable connection)
            {
                this.connection = connection;
            }

            public void OnConsoleInfoReceived(ConsoleInfo info)
            {
                if (connection.basicInfoWanted)
                {
                    connection.basicInfoWanted = false;
                    connection.console.GetBasicInfo();
                }
            }

            public void OnBasicInfoReceived(EquipmentBasicInfo info)
            {
                if (!connection.ShowEquipmentInfo)
                {
                    return;
                }
                TreadmillBasicInfo treadmill = info as TreadmillBasicInfo;
                EquipmentInfo equipment = new EquipmentInfo
                {
                    kph = treadmill != null ? treadmill.kph : 0,
                    runningTime = info.runningTimeSeconds,
                    distance = info.distanceMeters,
                    incline = info.grade,
                    calories = info.calories,
                    delay = (DateTime.Now - connection.basicInfoAskedAt).TotalSeconds
                };
                WearableBaseData exchange = connection.consoleExchange;
                if (exchange != null)
                {
                    equipment.comms.AddRange(exchange.comms);
                    equipment.numPacketsSent = exchange.numPacketsSent;
                    equipment.numPacketsReturned = exchange.numPacketsReturned;
                }
                connection.ForEachListener(l => l.OnEquipmentInfoReceived(equipment));
            }

            public void OnInfoReceived(Dictionary<ConsoleField, object> info)
            {
            }
        }
    }
}
