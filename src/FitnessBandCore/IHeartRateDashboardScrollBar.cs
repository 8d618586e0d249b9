// The scroll bar under the heart-rate chart as HeartRateDashboardScreen drives it; implemented by
// HeartRateDashboardScrollBar.
namespace FitnessBandCore
{
	public interface IHeartRateDashboardScrollBar
	{
		ChartScrollerDelegate ScrollerDelegate { get; set; }

		void ChangeScrollBarWidth (float width);

		void MoveBar (float change);

		float GetBarStartPercent ();

		float GetWidth ();
	}
}
