/*
 * Lists three diet choices, implicitly valued 0, 1 and 2 in declaration order.
 */
namespace bellalio
{
    public enum UserPreferenceDiet
    {
        paleo,
        vegan,
        vegetarian
    }
}
