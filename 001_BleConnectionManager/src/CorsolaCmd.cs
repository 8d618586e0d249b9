using System;

namespace BleConnectionManager
{
    public class CorsolaCmd
    {
        public static implicit operator CorsolaCmd(Venumsaur venum)
        {
            return Gardevoir.Commands[venum];
        }

        public CorsolaCmd(Venumsaur id, bool canWrite, int length, Func<byte[], int, object> fromBytes, Func<object, byte[]> toBytes = null)
        {
            Gardevoir.Commands[id] = this;
            Id = id;
            CanWrite = canWrite;
            Length = length;
            FromBytes = fromBytes;
            ToBytes = toBytes;
            if (canWrite && toBytes == null)
                throw new ArgumentException("Error: You must provide a \"toBytes\" method if \"canWrite\" is true");
        }

        public Venumsaur Id { get; private set; }
        public bool CanWrite { get; private set; }
        public int Length { get; private set; }
        public Func<byte[], int, object> FromBytes { get; private set; }
        public Func<object, byte[]> ToBytes { get; private set; }
    }
}
