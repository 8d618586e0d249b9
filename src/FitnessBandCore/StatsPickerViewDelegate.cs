/*
 * Parallel arrays: each chart data key in CHART_DATA pairs with the localized label at the same
 * index in VALUES, and each array has five entries.
 */
namespace FitnessBandCore
{
    public class StatsPickerViewDelegate
	{
		public static readonly string[] CHART_DATA = new[] { "CALORIES_BURNED", "CALORIES_CONSUMED", "SLEEP", "STEPS", "DISTANCE" };
		public static readonly string[] VALUES = new[] { Vernacular.Catalog.GetString("Cal. Burned", "Calories burned"), Vernacular.Catalog.GetString("Cal. Consumed", "Calories consumed"), Vernacular.Catalog.GetString("Sleep"), Vernacular.Catalog.GetString("Steps"), Vernacular.Catalog.GetString("Distance") };
    }
}
