/*
 * Lists four activity levels from low to veryhigh, implicitly valued 0 through 3.
 */
namespace bellalio
{
    public enum UserActivityLevel
    {
        low,
        moderate,
        high,
        veryhigh
    }
}
