/*
 * How the foot rolls on landing, as the shoe's data packets give it (one byte).
 */
namespace BleConnectionManager
{
    public enum PronationValue
    {
        Unknown = 0,
        Neutral = 1,
        Overpronation = 2,
        Underpronation = 3
    }
}
