/*
 * Time windows for syncing; SINCE_DAY is zero, hence the default.
 */
namespace FitnessBandCore
{
	public enum SyncTimeFrame
	{
		SINCE_DAY = 0,
		BY_DAY = 1,
		BY_WEEK = 2,
		BY_MONTH = 3
	}
}
