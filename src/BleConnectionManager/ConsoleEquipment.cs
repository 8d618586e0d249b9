/*
 * Current is the device id that console messages address; it starts as Treadmill.
 */
namespace BleConnectionManager
{
    public static class ConsoleEquipment
    {
        public static readonly byte Treadmill = 4;

        public static byte Current = Treadmill;
    }
}
