/*
 * Lists eight workout types, implicitly valued 0 through 7 in declaration order.
 */
namespace bellalio
{
    public enum UserPreferenceWorkoutTypes
    {
        walk,
        run,
        cycle,
        strengthtraning,
        crosstraining,
        intervaltraining,
        pilates,
        yoga
    }
}
