/*
 * Filter list callbacks in which ChangeFilter is overloaded on LeaderboardFilter Category and
 * Window.
 */
namespace FitnessBandCore
{
	public interface LeaderboardFilterListCallbacks
	{
		LeaderboardFilterListProvider GetFilterProvider ();
		void ChangeFilter(LeaderboardFilter.Category category);
		void ChangeFilter(LeaderboardFilter.Window window);
	}
}
