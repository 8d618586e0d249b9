/*
 * Lists ten target areas, from totalbody at 0 through back at 9.
 */
namespace bellalio
{
    public enum UserPreferenceTargetAreas
    {
        totalbody,
        abs,
        legs,
        butt,
        arms,
        chest,
        hamstrings,
        calves,
        shoulders,
        back
    }
}
