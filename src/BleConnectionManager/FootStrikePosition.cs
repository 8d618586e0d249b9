/*
 * Where the foot meets the ground, as the shoe's data packets give it (one byte).
 */
namespace BleConnectionManager
{
    public enum FootStrikePosition
    {
        Unknown = 0,
        Heel = 1,
        Midfoot = 2,
        Forefoot = 3
    }
}
