using bellalio;

namespace FitnessBandCore
{
	public interface TimeZonePickerCallbacks
	{
		void TimeZonePicked (IfitTimeZone timeZone);

	}
}
