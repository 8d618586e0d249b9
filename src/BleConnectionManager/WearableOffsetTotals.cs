/*
 * Names the offset totals record; it adds nothing to WearableTotals.
 */
namespace BleConnectionManager
{
    public class WearableOffsetTotals : WearableTotals
    {
        public WearableOffsetTotals() : base()
        {

        }
    }
}
