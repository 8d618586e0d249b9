/*
 * What the wearer is doing, as the shoe's data packets give it (one byte).
 */
namespace BleConnectionManager
{
    public enum ActivityValue
    {
        Idle = 0,
        Walk = 1,
        Run = 2
    }
}
