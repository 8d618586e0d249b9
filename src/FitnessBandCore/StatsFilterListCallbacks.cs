/*
 * Stats filter callbacks for the provider, a StatsDuration change and the current filter as a
 * string.
 */
namespace FitnessBandCore
{
	public interface StatsFilterListCallbacks
	{
		StatsFilterListProvider GetFilterProvider ();
		void ChangeFilter (StatsDuration window);
		string GetCurrentFilter ();
	}
}
