/*
 * Lists six meat choices; each member's value is its position, starting at 0.
 */
namespace bellalio
{
    public enum UserPreferenceMeat
    {
        beef,
        chicken,
        fish,
        pork,
        shellfish,
        turkey
    }
}
