/*
 * Error codes of the band link that ErrorHelper.LogError reports, in its numbering (500-599: the
 * device fails data validation). SetVibrationCommunication logs GEN_NO_PID when the band does not
 * answer 'OK' to the vibration setting, the case ErrorHelper numbers 508.
 */
namespace FitnessBandCore
{
    public static class BleErrorCodes
    {
        public const int GEN_NO_PID = 508;
    }
}
