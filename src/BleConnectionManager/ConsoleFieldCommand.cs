/*
 * Describes one console field's wire form: its number, byte length, decoder and optional encoder,
 * each registered by number in ConsoleMessages.Commands.
 */
using System;

namespace BleConnectionManager
{
    public class ConsoleFieldCommand
    {
        /// <summary>
        /// Lets a ConsoleField stand for its command by looking it up in the table; first use runs
        /// ConsoleMessages' static initializers, which fill that table.
        /// </summary>
        public static implicit operator ConsoleFieldCommand(ConsoleField venum)
        {
            return ConsoleMessages.Commands[venum];
        }

        public ConsoleFieldCommand(ConsoleField id, bool canWrite, int length, Func<byte[], int, object> fromBytes, Func<object, byte[]> toBytes = null)
        {
            ConsoleMessages.Commands[id] = this;
            Id = id;
            CanWrite = canWrite;
            Length = length;
            FromBytes = fromBytes;
            ToBytes = toBytes;
            // A writable field needs an encoder because FieldsMessage calls ToBytes on every write
            // it keeps.
            if (canWrite && toBytes == null)
                throw new ArgumentException("Error: You must provide a \"toBytes\" method if \"canWrite\" is true");
        }

        public ConsoleField Id { get; private set; }
        public bool CanWrite { get; private set; }
        public int Length { get; private set; }
        public Func<byte[], int, object> FromBytes { get; private set; }
        public Func<object, byte[]> ToBytes { get; private set; }
    }
}
