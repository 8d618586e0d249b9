// The advanced settings lists of the Duo: DuoAdvancedSettingsListProvider for Settings > Advanced
// (AdvancedSettingsScreen) and StartupDuoAdvancedSettingsListProvider for the onboarding step
// (AdvancedStartupSettingsScreen). The Duo is a classic-protocol band (no calls and texts on the band):
// its rows are the Classic's.
namespace FitnessBandCore
{
    public class DuoAdvancedSettingsListProvider : ClassicAdvancedSettingsListProvider
    {
    }

    public class StartupDuoAdvancedSettingsListProvider : StartupClassicAdvancedSettingsListProvider
    {
    }
}
