/*
 * Lists three fitness levels, beginner through advanced, implicitly valued 0 through 2.
 */
namespace bellalio
{
    public enum UserPreferenceFitnessLevels
    {
        beginner,
        intermediate,
        advanced
    }
}
