/*
 * Names the current totals record; it adds nothing to WearableTotals.
 */
namespace BleConnectionManager
{
    public class WearableCurrentTotals : WearableTotals
    {
        public WearableCurrentTotals() : base()
        {

        }
    }
}
