// Told by the Stats screen's horizontal scroll view when a scroll stops: it snaps the charts to the
// nearest column, and once they rest on one it redraws them so the values of the selected column show.
using bellalioandroid;

namespace FitnessBandCore
{
	public class StatsScrollDelegate : IOnScrollStoppedListener
	{
		readonly StatsScreen screen;

		public StatsScrollDelegate (StatsScreen screen)
		{
			this.screen = screen;
		}

		public void OnScrollStopped (StoppingHorizontalScrollView scrollView)
		{
			int column = screen.PIXELS_PER_COL;
			int snappedX = (int)System.Math.Round ((float)scrollView.ScrollX / column) * column;

			if (!screen.snapNextScrollAnimationEnded && snappedX != scrollView.ScrollX) {
				screen.snapNextScrollAnimationEnded = true;
				screen.RunOnMainThread (() => scrollView.SmoothScrollTo (snappedX, 0));
				return;
			}

			screen.snapNextScrollAnimationEnded = false;
			screen.RunOnMainThread (screen.RedrawCharts);
		}
	}
}
