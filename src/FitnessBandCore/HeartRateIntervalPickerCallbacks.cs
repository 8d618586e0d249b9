// Told the heart-rate measuring interval picked, in minutes (as MoveTimePickerCallbacks is told
// the move time); HeartRateIntervalPickerDialog implements it.
namespace FitnessBandCore
{
	public interface HeartRateIntervalPickerCallbacks
	{
		void HeartRateIntervalPicked(int interval);
	}
}
