/*
 * The sleep states of a sleep sample as SleepItem counts them (SleepItem.SetType reads the same
 * numbers back): deep 0, light 1, awake 2.
 */
namespace BleConnectionManager
{
    public enum SleepType
    {
        TYPE_DEEP,
        TYPE_LIGHT,
        TYPE_AWAKE,
    }
}
