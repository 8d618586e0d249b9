/*
 * Numbered stages of band and web syncing, starting at Scanning = 1. None is 16, so
 * default(SyncState) is 0 and matches no member.
 */
namespace FitnessBandCore
{
	public enum SyncState
	{
		Scanning = 1,
		Connecting = 2,
		DeviceConnected = 3,
		SyncStartingDailyData = 4,
		SyncSendingGetDailyData = 5,
		SyncDailyDataReturned = 6,
		SyncHourlyReceived1 = 7,
		SyncHourlyReceived2 = 8,
		SyncStartingNonDailyData = 9,
		SyncSendingGetCurrentCalories = 10,
		SyncCurrentCaloriesReturned = 11,
		SyncingFromWeb = 12,
		SyncingToWeb = 13,
		FinishedSyncingWeb = 14,
		UpdatingChartData = 15,
		None = 16
	}
}
