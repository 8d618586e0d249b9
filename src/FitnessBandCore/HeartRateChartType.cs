// The time span the heart-rate dashboard chart shows; chosen by HeartRateDashboardScreen's tab buttons
// (HeartRateDashboardTabButton.ChartType) and read by HeartRateData.
namespace FitnessBandCore
{
	public enum HeartRateChartType
	{
		Hour8,
		Hour12,
		Hour24
	}
}
