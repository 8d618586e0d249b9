/*
 * Callback contract that receives a new battery level as an integer.
 */
namespace FitnessBandCore
{
    public interface BatteryLevelListener
    {
        void BatteryLevelChange(int newLevel);
    }
}
