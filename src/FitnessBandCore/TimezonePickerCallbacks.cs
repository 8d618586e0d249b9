/*
 * A single callback that receives the chosen FenrevioTimeZone.
 */
using bellalio;

namespace FitnessBandCore
{
	public interface TimeZonePickerCallbacks
	{
		void TimeZonePicked (FenrevioTimeZone timeZone);

	}
}
