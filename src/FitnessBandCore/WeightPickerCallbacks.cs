/*
 * Reports a picked weight as a double, which the method name marks as kilograms.
 */
namespace FitnessBandCore
{
	public interface WeightPickerCallbacks
	{
		void WeightPickedKg(double weightKg);
	}
}
