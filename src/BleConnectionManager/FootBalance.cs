/*
 * Which foot carries more of the load, as the paired-shoe packets give it (one byte).
 */
namespace BleConnectionManager
{
    public enum FootBalance
    {
        Balanced = 0,
        Left = 1,
        Right = 2
    }
}
