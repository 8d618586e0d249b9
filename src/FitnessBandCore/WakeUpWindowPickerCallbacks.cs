/*
 * Reports a picked wake-up window as a whole number of minutes.
 */
namespace FitnessBandCore
{
	public interface WakeUpWindowPickerCallbacks
	{
		void WakeUpWindowPicked(int minutes);
	}
}
