/*
 * Lists four fitness goals, valued 0 through 3 in the order declared.
 */
namespace bellalio
{
    public enum UserPreferenceFitnessGoals
    {
        leanandtone,
        strengthandpower,
        weightloss,
        happyandhealthy
    }
}
