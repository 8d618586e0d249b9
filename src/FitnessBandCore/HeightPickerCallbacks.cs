// Told the height picked, in meters (as WeightPickerCallbacks is told the weight).
namespace FitnessBandCore
{
	public interface HeightPickerCallbacks
	{
		void HeightPickedMeters(double heightMeters);
	}
}
