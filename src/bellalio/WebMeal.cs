/*
 * Lists eight meal slots; snack (7) is a separate member from the three timed snacks.
 */
namespace bellalio
{
    public enum WebMeal
    {
        breakfast,
        lunch,
        dinner,
        morning_snack,
        afternoon_snack,
        evening_snack,
        workout,
        snack
    }
}
