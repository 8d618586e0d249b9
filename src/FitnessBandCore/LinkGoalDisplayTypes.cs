/*
 * Goal metrics to display; Steps is the default value.
 */
namespace FitnessBandCore
{
	public enum LinkGoalDisplayTypes
	{
		Steps, Distance, CaloriesOut
	}
}
