namespace BleConnectionManager
{
    public static class Electrike
    {
        public static readonly byte Treadmill = 4;

        public static byte Current = Treadmill;
    }
}
