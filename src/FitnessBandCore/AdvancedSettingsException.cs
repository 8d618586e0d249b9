// Thrown by BaseAdvancedSettingsListProvider.IsSwitchOn when a switch's value cannot be read (the
// user's details or band settings behind it have not arrived); AdvancedSettingsAdapter catches it,
// shows the switch off and tells the screen once (OnSettingNotFound).
using System;

namespace FitnessBandCore
{
    public class AdvancedSettingsException : Exception
    {
        public AdvancedSettingsException(string message) : base(message)
        {
        }

        public AdvancedSettingsException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
