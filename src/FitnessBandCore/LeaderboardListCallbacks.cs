/*
 * Getters that hand a leaderboard list its provider, image cache and BusinessLayer.
 */
namespace FitnessBandCore
{
	public interface LeaderboardListCallbacks
	{
		LeaderboardListProvider GetProvider ();
		ProfileImageCache GetProfileImageCache ();
		BusinessLayer GetBusinessLayer ();
	}
}
