/*
 * Categories of heart rate; None is the default value.
 */
namespace FitnessBandCore
{
	public enum HeartRateType
	{
		None, Resting, Active, Sleep
	}
}
