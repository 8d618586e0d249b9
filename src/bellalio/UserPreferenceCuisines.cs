/*
 * Names twelve cuisine choices, numbered implicitly from 0 (african) through 11 (thai) by
 * position.
 */
namespace bellalio
{
    public enum UserPreferenceCuisines
    {
        african,
        american,
        cajun,
        caribbean,
        french,
        greek,
        indian,
        italian,
        mexican,
        middleeastern,
        southamerican,
        thai
    }
}
