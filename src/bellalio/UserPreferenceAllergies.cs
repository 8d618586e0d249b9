/*
 * Names nine allergy choices; reordering members would change their implicit integer values.
 */
namespace bellalio
{
    public enum UserPreferenceAllergies
    {
        dairy,
        egg,
        gluten,
        peanut,
        seafood,
        sesame,
        soy,
        treenut,
        wheat
    }
}
