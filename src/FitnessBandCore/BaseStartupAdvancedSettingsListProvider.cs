// The advanced settings list of the onboarding flow (AdvancedStartupSettingsScreen, after the goal
// sliders): the same sections and rows as BaseAdvancedSettingsListProvider, picked per band by the
// Startup*AdvancedSettingsListProvider subclasses, with the rows where the user picks a value
// (times, move time, location) highlighted so the new user sees what to set.
using bellalio;

namespace FitnessBandCore
{
    public abstract class BaseStartupAdvancedSettingsListProvider : BaseAdvancedSettingsListProvider
    {
        protected BaseStartupAdvancedSettingsListProvider() : base()
        {
        }

        public override CrossColor GetTextColorForRow(int section, int row)
        {
            int rowId = GetRowAtIndex(section, row);
            switch (GetSectionAtIndex(section))
            {
                case MOVE_TIME:
                    if (rowId == MOVE_TIME_DURATION)
                    {
                        return CrossColor.MediumBlue;
                    }
                    break;
                case AUTO_SLEEP_MODE:
                    if (rowId == TIME_BED || rowId == TIME_WAKE_UP)
                    {
                        return CrossColor.MediumBlue;
                    }
                    break;
                case GENERAL:
                    if (rowId == GENERAL_LOCATION || rowId == GENERAL_WAKE_UP_ON_MOVEMENT)
                    {
                        return CrossColor.MediumBlue;
                    }
                    break;
                case HEART_RATE:
                    if (rowId == HEART_RATE_INTERVAL)
                    {
                        return CrossColor.MediumBlue;
                    }
                    break;
            }
            return base.GetTextColorForRow(section, row);
        }
    }
}
