/*
 * Reports a picked time as separate integer hours and minutes.
 */
namespace FitnessBandCore
{
	public interface MoveTimePickerCallbacks
	{
		void MoveTimePicked(int hours, int minutes);
	}
}
