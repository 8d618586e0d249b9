// Told by HeartRateDashboardScrollBar when the user drags it; HeartRateDashboardScreen implements it
// to move the shown part of the heart-rate chart.
using System.Drawing;

namespace FitnessBandCore
{
	public interface ChartScrollerDelegate
	{
		void UserTouchedScroller (HeartRateDashboardScrollBar scroller, PointF point);
	}
}
