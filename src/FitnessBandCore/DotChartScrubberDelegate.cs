// Told by DotChartView when the user scrubs across the chart; DetailDashboardScreenBase (and the
// dashboards built on it) implements it to show the hour under the finger.
using System.Drawing;

namespace FitnessBandCore
{
	public interface DotChartScrubberDelegate
	{
		void UserTouchedChart (DotChartView chart, PointF point);

		void UserStoppedTouchingChart (DotChartView chart);
	}
}
