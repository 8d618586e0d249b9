/*
 * Lists eleven equipment choices; all is an ordinary member valued 10, not a combination of flags.
 */
namespace bellalio
{
    public enum UserPreferenceEquipment
    {
        jumprope,
        dumbbells,
        exerciseball,
        resistancebands,
        kettlebell,
        pullupbar,
        treadmill,
        inclinetrainer,
        box,
        cablemachine,
        all
    }
}
