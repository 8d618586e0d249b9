/*
 * The kind of a heart-rate group in the band's HEART_RATE file: a buffer of one reading per
 * interval, or one flat reading that holds for the whole interval while the band is active.
 */
namespace BleConnectionManager
{
	public enum HeartRateOpCode
	{
		HEART_RATE_BUFFER = 0,
		HEART_RATE_FLAT_ACTIVE_MODE_BUFFER = 1
	}
}
